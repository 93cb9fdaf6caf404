using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System.Net;
using System.Threading.Tasks;
using System;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Profinet module com interface
    /// </summary>
    public class ProfinetModuleComInterface : ModbusTcpComInterface
    {
        /// <summary>
        /// Provided device interface id
        /// </summary>
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.ProfinetModule;

        /// <summary>
        /// Intializes new communication instance for Siemens.Automation.PMC.Com.Modbus protocol
        /// </summary>
        /// <param name="provider">Com interface data provider for interface's configuration</param>
        /// <param name="communicationFactory">Creates communication instance for a given device</param>
        /// <param name="dnsResolver">Dns resolver</param>
        public ProfinetModuleComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver) : base(provider, communicationFactory, dnsResolver)
        {
        }

        /// <summary>
        /// Gets the configured gateway
        /// </summary>
        protected override async Task<IPAddress> GetGatewayAsync()
        {
            // The key names must match the PROFINET scratchpad parameters in the parameter set
            // exactly.
            return await GetIpAddressAsync("SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_IP_ADDRESS_IPV4_ADDR").ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the configured subnet mask
        /// </summary>
        protected override async Task<IPAddress> GetSubnetMaskAsync()
        {
            // The key names must match the PROFINET scratchpad parameters in the parameter set
            // exactly.
            return await GetIpAddressAsync("SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_SUBNET_IPV4_ADDR").ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the configured mac address
        /// </summary>
        protected override async Task<MacAddress> GetMacAddressAsync()
        {
            // The MAC is read from the first PROFINET MAC address entry.
            return await GetMacAddressAsync("SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_MAC_ADDRESS_1_MAC_ADDR").ConfigureAwait(false);
        }
    }
}
