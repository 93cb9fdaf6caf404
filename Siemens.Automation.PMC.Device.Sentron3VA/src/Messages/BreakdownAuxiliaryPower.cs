/*
 * Defines an alert-category event with no parameters. Its text is the fixed localized
 * EventBreakdownAuxiliaryPower string, or that key itself when the culture has no string for it.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakdownAuxiliaryPower  : Event
    {
        internal override EventCategory Category => EventCategory.Alert;
        internal override EventId       Id       => EventIds.BreakdownAuxiliaryPower;
        internal override string        Mnemonic => "BREAKDOWN_AUXILIARY_POWER";

        internal override int[] GetSizesOfParameter()
        {
            // An empty array declares that this event carries no parameters.
            return new int[0];
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventBreakdownAuxiliaryPower", parameter.Culture));
        }
    }
}
