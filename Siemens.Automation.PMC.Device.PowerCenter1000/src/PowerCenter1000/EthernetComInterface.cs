/*
 * Ethernet interface for the POWERCENTER 1000 built on the generic Modbus TCP interface: the
 * gateway, subnet mask and MAC address are read from the named device parameters, and a TCP
 * connection provider handed to the constructor is rebuilt before the base class sees it.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class EthernetComInterface : ModbusTcpComInterface
    {
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver)
            : base(GetProvider(provider), communicationFactory, dnsResolver)
        {
        }

        protected override Task<IPAddress> GetGatewayAsync()
        {
            return GetIpAddressAsync("PARAM_GATEWAY");
        }

        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return GetIpAddressAsync("PARAM_SUBNETMASK");
        }

        protected override Task<MacAddress> GetMacAddressAsync()
        {
            return GetMacAddressAsync("PARAM_MAC_ADDRESS");
        }

        private static IComInterfaceDataProvider GetProvider(IComInterfaceDataProvider provider)
        {
            if (provider is ITcpComInterfaceDataProvider tcpProvider)
            {
                // Keeps host, port and external identifier but fixes the Modbus unit address at
                // 255 and uses the default protocol id and second port; any other provider type is
                // passed on unchanged.
                return new TcpComInterfaceDataProvider(
                    tcpProvider.HostAddress,
                    tcpProvider.HostAddress.TcpPort,
                    new ModbusAddress(255),
                    default(ProtocolId),
                    default(TcpPort),
                    tcpProvider.ExternalIdentifier
                );
            }

            return provider;
        }
    }
}
