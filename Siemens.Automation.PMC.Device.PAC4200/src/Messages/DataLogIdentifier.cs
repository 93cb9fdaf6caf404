/*
 * Fixed data log identifiers for device reads: the load profile is log 0 and the device event log
 * is log 1.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    public static class DataLogIdentifier
    {
        public static readonly DataLogId LoadProfile = new DataLogId(0);
        public static readonly DataLogId DeviceEventLog = new DataLogId(1);
    }
}
