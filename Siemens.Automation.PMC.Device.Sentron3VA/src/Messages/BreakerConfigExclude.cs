/*
 * Defines a debug-category event whose text names the breaker by plant and location identifier
 * when they are present, and otherwise shows a generic localized message.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerConfigExclude : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.BreakerConfigExclude;
        internal override string        Mnemonic => "BREAKERCONFIG_EXCLUDE";

        internal override int[] GetSizesOfParameter()
        {
            // There are six parameters, and indices 4 and 5 hold the plant and location
            // identifiers, so the indices below must follow this layout.
            return new [] { 2, 2, 20, 16, 32, 22 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // For example, plant "A" with a blank location gives the WithId text filled with "A"
            // and the UnknownBreakerId text.
            return Task.FromResult(GetTextBreakerId(parameter.Entry,
                                          plantIdIndex: 4,
                                          locationIdIndex: 5,
                                          defaultMessage: "EventBreakerConfigExclude",
                                          idMessage: "EventBreakerConfigExcludeWithId",
                                          culture: parameter.Culture));
        }
    }
}
