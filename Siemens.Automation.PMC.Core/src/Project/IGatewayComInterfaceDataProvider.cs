/*
 * Address-based data provider that also supplies a gateway device.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IGatewayComInterfaceDataProvider: IDeviceAddressComInterfaceDataProvider
    {
        IDevice Gateway { get; }
    }
}
