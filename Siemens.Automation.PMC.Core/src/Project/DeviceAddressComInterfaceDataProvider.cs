/*
 * Holds a device address and an external identifier, both fixed at construction, for a
 * communication interface to read through IDeviceAddressComInterfaceDataProvider.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Project {
  public class DeviceAddressComInterfaceDataProvider : IDeviceAddressComInterfaceDataProvider {
    private readonly int _externalIdentifier;
    private readonly IDeviceAddress _deviceAddress;

    IDeviceAddress IDeviceAddressComInterfaceDataProvider.DeviceAddress => _deviceAddress;

    int IDeviceAddressComInterfaceDataProvider.ExternalIdentifier => _externalIdentifier;

    /// <summary>
    /// The external identifier defaults to 0 when it is omitted.
    /// </summary>
    public DeviceAddressComInterfaceDataProvider(IDeviceAddress deviceAddress, int externalIdentifier = 0) {
      _externalIdentifier = externalIdentifier;
      _deviceAddress = deviceAddress;
    }
  }
}
