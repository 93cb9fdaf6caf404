/*
 * Defines a status event whose text names the breaker by plant and location identifier when the
 * entry carries them, and otherwise shows a generic localized message.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerImageAdded : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerImageAdded;
        internal override string        Mnemonic => "BREAKER_IMAGE_ADDED";

        internal override int[] GetSizesOfParameter()
        {
            // There are four parameters; indices 2 and 3 are the plant and location identifiers
            // passed to GetTextBreakerId below.
            return new[] { 20, 16, 32, 22 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // If both identifiers trim to empty, the EventBreakerImageAdded default text is
            // returned.
            return Task.FromResult(GetTextBreakerId(parameter.Entry,
                                          plantIdIndex: 2,
                          locationIdIndex: 3,
                                          defaultMessage: "EventBreakerImageAdded",
                                          idMessage: "EventBreakerImageAddedWithId",
                                          culture: parameter.Culture));
        }
    }
}
