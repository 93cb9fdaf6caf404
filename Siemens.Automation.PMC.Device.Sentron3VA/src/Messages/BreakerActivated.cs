/*
 * Defines a status event whose text names the breaker by plant and location identifier when the
 * log entry carries them, and falls back to a generic localized message otherwise.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerActivated : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerActivated;
        internal override string        Mnemonic => "BREAKER_ACTIVATED";

        internal override int[] GetSizesOfParameter()
        {
            // There are four parameters; indices 2 and 3 are the plant and location identifiers
            // that GetTextAsync passes below.
            return new[] { 20, 16, 32, 22};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // If both identifiers are blank after trimming, the plain EventBreakerActivated text
            // is used instead of the WithId format.
            return Task.FromResult(GetTextBreakerId(parameter.Entry,
                                                    plantIdIndex: 2,
                                                    locationIdIndex: 3,
                                                    defaultMessage: "EventBreakerActivated",
                                                    idMessage: "EventBreakerActivatedWithId",
                                                    culture: parameter.Culture));
        }
    }
}
