/*
 * Adds firmware and bootloader versions, and the role the device reports as active, to the basic
 * device view.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IDetailedDeviceInfo : IBasicDeviceInfo
    {
        DeviceVersion FirmwareVersion { get; }
        DeviceVersion BootloaderVersion { get; }
        ActiveRole ActiveRole { get; }
    }
}
