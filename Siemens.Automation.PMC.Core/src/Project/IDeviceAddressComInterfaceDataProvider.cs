/*
 * Data provider that adds a device address and an external identifier.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDeviceAddressComInterfaceDataProvider: IComInterfaceDataProvider
    {
        IDeviceAddress DeviceAddress { get; }
        int ExternalIdentifier { get; }
    }
}
