using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Ethernet com interface
    /// </summary>
    public class EthernetComInterface : ModbusTcpComInterface
    {
        /// <summary>
        /// Provided device interface id
        /// </summary>
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        /// <summary>
        /// Intializes new communication instance for Siemens.Automation.PMC.Com.Modbus protocol
        /// </summary>
        /// <param name="provider">Com interface data provider for interface's configuration</param>
        /// <param name="communicationFactory">Creates communication instance for a given device</param>
        /// <param name="dnsResolver">Dns resolver</param>
        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver) : base(provider, communicationFactory, dnsResolver)
        {
        }

        /// <summary>
        /// Gets the configured gateway
        /// </summary>
        protected override Task<IPAddress> GetGatewayAsync()
        {
            // "Gateway", "SubnetMask" and "MACAddress" are parameter names and must match the
            // parameter set.
            return GetIpAddressAsync("Gateway");
        }

        /// <summary>
        /// Gets the configured subnet mask
        /// </summary>
        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return GetIpAddressAsync("SubnetMask");
        }

        /// <summary>
        /// Gets the configured mac address
        /// </summary>
        protected override Task<MacAddress> GetMacAddressAsync()
        {
            return GetMacAddressAsync("MACAddress");
        }
    }
}
