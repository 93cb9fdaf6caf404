/*
 * Defines a status event with no parameters. Its text is the fixed localized
 * EventBreakerConfigInvalid string, or the key itself when the culture has no string for it.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerConfigInvalid : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerConfigInvalid;
        internal override string        Mnemonic => "BREAKERCONFIG_INVALID";

        internal override int[] GetSizesOfParameter()
        {
            return new int[0];
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventBreakerConfigInvalid", parameter.Culture));
        }
    }
}
