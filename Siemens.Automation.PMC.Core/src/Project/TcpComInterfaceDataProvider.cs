/*
 * Immutable set of TCP connection data, readable only through explicit interface members. The
 * constructor builds the stored host address from the given one plus a port, using the Modbus port
 * when none is given; the IP-address constructor runs through the same path.
 */
using System.Net;
using Siemens.Automation.PMC.Core.Com;
using Newtonsoft.Json;

namespace Siemens.Automation.PMC.Core.Project
{
    public class TcpComInterfaceDataProvider : ITcpComInterfaceDataProvider
    {
        private readonly int _externalIdentifier;
        private readonly HostAddress _hostAddress;
        private readonly IDeviceAddress? _deviceAddress;
        private readonly ProtocolId _protocolId;
        private readonly TcpPort _gatewayPort;

        IDeviceAddress? IDeviceAddressComInterfaceDataProvider.DeviceAddress => _deviceAddress;

        int IDeviceAddressComInterfaceDataProvider.ExternalIdentifier => _externalIdentifier;

        HostAddress ITcpComInterfaceDataProvider.HostAddress => _hostAddress;

        TcpPort ITcpComInterfaceDataProvider.GatewayPort => _gatewayPort;

        ProtocolId ITcpComInterfaceDataProvider.ProtocolId => _protocolId;

        public TcpComInterfaceDataProvider(
            HostAddress hostAddress, 
            TcpPort port = default, 
            IDeviceAddress? deviceAddress = null, 
            ProtocolId protocolId = default, 
            TcpPort gatewayPort = default,
            int externalIdentifier = 0)
        {
            _externalIdentifier = externalIdentifier;
            _hostAddress = hostAddress;
            // default(TcpPort) means no port was given; e.g. passing only a host stores that host
            // combined with TcpPort.Modbus, while a given port is combined with the host instead.
            if (port == default)
            {
                _hostAddress = new HostAddress(_hostAddress, TcpPort.Modbus);
            }
            else
            {
                _hostAddress = new HostAddress(_hostAddress, port);
            }
            _deviceAddress = deviceAddress;
            _protocolId = protocolId;
            _gatewayPort = gatewayPort;
        }

        /// <summary>
        /// The port goes into the host address and is also passed on as the port argument, so the
        /// Modbus default never applies here.
        /// </summary>
        public TcpComInterfaceDataProvider(IPAddress ipAddress, TcpPort port)
            : this(new HostAddress(ipAddress, port), port)
        {
        }
    }
}
