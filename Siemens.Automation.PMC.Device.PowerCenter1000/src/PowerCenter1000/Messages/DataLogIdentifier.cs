/*
 * Two shared DataLogId constants, numbered 1 and 5, of the type WhenMessageRead takes.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public static class DataLogIdentifier
    {
        public static readonly DataLogId DeviceEventLog = new DataLogId(1);

        public static readonly DataLogId TripLog = new DataLogId(5);
    }
}
