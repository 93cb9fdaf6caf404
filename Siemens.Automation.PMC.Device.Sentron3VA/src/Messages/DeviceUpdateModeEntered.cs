/*
 * Defines a debug-category event with no parameters. Its text is the fixed localized
 * EventDeviceUpdateModeEntered string, or the key itself when no string exists for the culture.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class DeviceUpdateModeEntered : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.DeviceUpdateModeEntered;
        internal override string        Mnemonic => "DEVICE_UPDATE_MODE_ENTERED";
        
        internal override int[] GetSizesOfParameter()
        {
            return new int[0];
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventDeviceUpdateModeEntered", parameter.Culture));
        }
    }
}
