/*
 * Read-only holder of a gateway device, its address and an external identifier. Communication code
 * reads them through IGatewayComInterfaceDataProvider and its device-address base interface.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
  /// <summary>
  /// Implementation of data provider.
  /// </summary>
  public class GatewayComInterfaceDataProvider : IGatewayComInterfaceDataProvider
  {
    private readonly IDevice _gateway;
    private readonly IDeviceAddress _deviceAddress;
    private readonly int _externalIdentifier;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="gateway">Gateway device.</param>
    /// <param name="deviceAddress">Gateway device address.</param>
    /// <param name="externalIdentifier">External identifier.</param>
    public GatewayComInterfaceDataProvider(IDevice gateway, IDeviceAddress deviceAddress, int externalIdentifier = 0)
    {
      _gateway = gateway;
      _deviceAddress = deviceAddress;
      _externalIdentifier = externalIdentifier;
    }

    /// <summary>
    /// These are explicit interface implementations, so the values can be read only through the
    /// interfaces, not through the class.
    /// </summary>
    IDeviceAddress IDeviceAddressComInterfaceDataProvider.DeviceAddress => _deviceAddress;

    int IDeviceAddressComInterfaceDataProvider.ExternalIdentifier => _externalIdentifier;

    IDevice IGatewayComInterfaceDataProvider.Gateway => _gateway;
  }
}
