/*
 * Defines a debug-category event whose single parameter of size eight is a timestamp; the text
 * shows that time in the caller's zone and culture.
 */
using System.Threading.Tasks;
using NodaTime.Extensions;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class DeviceTimeChanged : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.DeviceTimeChanged;
        internal override string        Mnemonic => "DEVICE_TIME_CHANGED";
        
        internal override int[] GetSizesOfParameter()
        {
            return new [] { 8 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The escort value is converted to a NodaTime Instant and placed in the caller's time
            // zone. It is then formatted with the "G" pattern in the caller's culture to fill the
            // resource placeholder.
            return Task.FromResult(
                string.Format(
                    GetResource("EventDeviceTimeChanged", parameter.Culture),
                    parameter.Entry.EscortValues[0]
                                .ToInstant()
                                .InZone(parameter.TimeZone)
                                .ToString("G", parameter.Culture))
                );
        }
    }
}
