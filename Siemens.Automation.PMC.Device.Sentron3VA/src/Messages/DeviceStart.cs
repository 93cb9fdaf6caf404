/*
 * Defines an alert-category event with no parameters. Its text is the fixed localized
 * EventDeviceStart string, or the key itself when no string exists for the culture.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class DeviceStart : Event
    {
        internal override EventCategory Category => EventCategory.Alert;
        internal override EventId       Id       => EventIds.DeviceStart;
        internal override string        Mnemonic => "DEVICE_START";
     
        internal override int[] GetSizesOfParameter()
        {
            return new int[0];
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventDeviceStart", parameter.Culture));
        }
    }
}
