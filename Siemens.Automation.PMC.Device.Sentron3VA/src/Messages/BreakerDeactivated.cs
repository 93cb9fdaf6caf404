/*
 * Defines a status event whose text names the breaker by plant and location identifier when they
 * are present, and otherwise shows a generic localized message.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerDeactivated : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerDeactivated;
        internal override string        Mnemonic => "BREAKER_DEACTIVATED";

        internal override int[] GetSizesOfParameter()
        {
            // There are four parameters; indices 2 and 3 are the plant and location identifiers
            // read in GetTextAsync.
            return new[] { 20, 16, 32, 22 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // If both identifiers trim to empty, the EventBreakerDeactivated default text is
            // returned.
            return Task.FromResult(GetTextBreakerId(parameter.Entry,
                                          plantIdIndex: 2,
                 locationIdIndex: 3,
                         defaultMessage: "EventBreakerDeactivated",
                         idMessage: "EventBreakerDeactivatedWithId",
                                          culture: parameter.Culture));
        }
    }
}
