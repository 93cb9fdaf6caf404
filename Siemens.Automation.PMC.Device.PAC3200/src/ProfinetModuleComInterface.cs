using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Com interface settings for device directly connected via PN1 module.
    /// </summary>
    /// <seealso cref="ModbusTcpComInterface" />
    public class ProfinetModuleComInterface : ModbusTcpComInterface
    {
        /// <summary>
        /// Gets the com interface identifier that is used to determine whether the interface is supported for the device.
        /// </summary>
        /// <value>The device interface identifier associated with this com interface.</value>
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.ProfinetModule;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModuleComInterface"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="communicationFactory">The communication factory.</param>
        /// <param name="dnsResolver">The DNS resolver.</param>
        public ProfinetModuleComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver) 
            : base(provider, communicationFactory, dnsResolver)
        {
        }

        /// <summary>
        /// Gets the default gateway.
        /// </summary>
        /// <returns></returns>
        protected override async Task<IPAddress> GetGatewayAsync()
        {
            // These parameter names select the PROFINET module in slot 1, not the device's own
            // Ethernet port.
            return await GetIpAddressAsync("Slot1_PROFINET_Gateway").ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the net mask.
        /// </summary>
        /// <returns></returns>
        protected override async Task<IPAddress> GetSubnetMaskAsync()
        {
            return await GetIpAddressAsync("Slot1_PROFINET_Subnet").ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the MAC address asynchronously. Return <c>null</c> if not possible to determine by string representation.
        /// </summary>
        /// <returns></returns>
        protected override async Task<MacAddress> GetMacAddressAsync()
        {
            // The trailing "_1" is part of the parameter name as defined in the parameter set.
            return await GetMacAddressAsync("Slot1_PROFINET_MACAddress_1").ConfigureAwait(false);
        }
    }

}
