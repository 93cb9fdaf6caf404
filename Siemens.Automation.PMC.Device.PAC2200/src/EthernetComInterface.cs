/*
 * Describes the PAC2200 Ethernet interface as a Modbus TCP interface that reports the Ethernet
 * interface id and reads its gateway, subnet mask and MAC address through base helpers keyed by
 * parameter name.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    public class EthernetComInterface : ModbusTcpComInterface
    {
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory,
            IDnsResolver dnsResolver) 
            : base(provider, communicationFactory, dnsResolver)
        {
        }

        /// <summary>
        /// Each getter only names the parameter to read; the base helpers return it already
        /// converted to an IPAddress or MacAddress.
        /// </summary>
        protected override Task<IPAddress> GetGatewayAsync()
        {
            return GetIpAddressAsync("Gateway");
        }

        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return GetIpAddressAsync("SubnetMask");
        }

        protected override Task<MacAddress> GetMacAddressAsync()
        {
            return GetMacAddressAsync("MACAddress");
        }
    }
}
