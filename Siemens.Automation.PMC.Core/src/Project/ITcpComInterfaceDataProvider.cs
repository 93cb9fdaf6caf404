/*
 * Address-based data provider that also supplies a host address, a gateway port and a protocol id.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface ITcpComInterfaceDataProvider: IDeviceAddressComInterfaceDataProvider
    {
        HostAddress HostAddress { get; }
        TcpPort GatewayPort { get; }
        ProtocolId ProtocolId { get; }
    }
}
