/*
 * The init interface for end-device message-log reading. It adds a write-only LogType, whose zero
 * value is None.
 */
using Siemens.Automation.PMC.Core.Com;
using NodaTime;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public interface IReadMessageLogEndDeviceDeviceActionInit : IReadMessageLogDeviceActionInit, IDeviceActionInit
    {
        LogType LogType { set; }
    }

    public enum LogType
    {
        None = 0,

        MessageLog = 1,

        TripLog = 2
    }
}
