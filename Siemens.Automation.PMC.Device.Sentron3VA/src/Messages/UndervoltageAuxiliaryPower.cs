/*
 * Defines an alert-category event that declares two parameters of size four. Its text is the fixed
 * localized EventUndervoltageAuxiliaryPower string, or that key itself when the culture has no
 * string for it.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class UndervoltageAuxiliaryPower : Event
    {
        internal override EventCategory Category => EventCategory.Alert;
        internal override EventId       Id       => EventIds.UndervoltageAuxiliaryPower;
        internal override string        Mnemonic => "UNDERVOLTAGE_AUXILIARY_POWER";

        internal override int[] GetSizesOfParameter()
        {
            return new[] {4, 4};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventUndervoltageAuxiliaryPower", parameter.Culture));
        }
    }
}
