/*
 * Holds the fixed ids of the device's event, switching and tripping data logs.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public static class DataLogIdentifier
    {
        public static readonly DataLogId DeviceEventLog = new DataLogId(1);
        public static readonly DataLogId DeviceSwitchingLog = new DataLogId(4);
        public static readonly DataLogId DeviceTrippingLog = new DataLogId(5);
    }
}
