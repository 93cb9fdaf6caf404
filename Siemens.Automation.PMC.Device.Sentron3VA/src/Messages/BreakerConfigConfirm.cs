/*
 * Defines a debug-category event that declares one parameter of size one. Its text is the fixed
 * localized EventBreakerConfigConfirm string, or the key itself when no string exists for the
 * culture.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerConfigConfirm : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.BreakerConfigConfirm;
        internal override string        Mnemonic => "BREAKERCONFIG_CONFIRM";
        
        internal override int[] GetSizesOfParameter()
        {
            return new [] {1};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventBreakerConfigConfirm", parameter.Culture));
        }
    }
}
