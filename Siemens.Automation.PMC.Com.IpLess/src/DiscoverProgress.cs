/*
 * Holds one IBasicDeviceInfo, set in the constructor and read-only afterwards.
 */
namespace Siemens.Automation.PMC.Com.IpLess
{
    public class DiscoverProgress
    {
        public IBasicDeviceInfo DeviceInfo { get; }

        public DiscoverProgress(IBasicDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }
    }
}
