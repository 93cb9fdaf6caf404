using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Com interface settings for device directly connected to communication network.
    /// </summary>
    /// <seealso cref="ModbusTcpComInterface" />
    public class EthernetComInterface : ModbusTcpComInterface
    {
        /// <summary>
        /// Gets the com interface identifier that is used to determine whether the interface is supported for the device.
        /// </summary>
        /// <value>The device interface identifier associated with this com interface.</value>
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetComInterface" /> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="communicationFactory">The communication factory.</param>
        /// <param name="dnsResolver">The DNS resolver.</param>
        public EthernetComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver) : base(provider, communicationFactory, dnsResolver)
        {
        }

        /// <summary>
        /// Gets the default gateway.
        /// </summary>
        /// <returns></returns>
        protected override Task<IPAddress> GetGatewayAsync()
        {
            // "Gateway", "SubnetMask" and "MACAddress" are parameter names from the device's
            // parameter set and must match it exactly.
            return GetIpAddressAsync("Gateway");
        }

        /// <summary>
        /// Gets the net mask.
        /// </summary>
        /// <returns></returns>
        protected override Task<IPAddress> GetSubnetMaskAsync()
        {
            return GetIpAddressAsync("SubnetMask");
        }

        /// <summary>
        /// Gets the MAC address asynchronously. Return <c>null</c> if not possible to determine by string representation.
        /// </summary>
        /// <returns></returns>
        protected override Task<MacAddress> GetMacAddressAsync()
        {
            // This calls the overload that takes a parameter name. It is not a recursive call to
            // this method, which takes no arguments.
            return GetMacAddressAsync("MACAddress");
        }
    }
}
