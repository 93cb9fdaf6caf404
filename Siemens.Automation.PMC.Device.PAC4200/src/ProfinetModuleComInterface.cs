/*
 * Serves the PAC4200 PROFINET module as a Modbus TCP interface. It reads gateway, subnet mask and
 * MAC address from properties of whichever slot the lookup chooses for a PROFINET IO module.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class ProfinetModuleComInterface : ModbusTcpComInterface
    {
        protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.ProfinetModule;

        public ProfinetModuleComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory, IDnsResolver dnsResolver) :
            base(provider, communicationFactory, dnsResolver) { }

        protected override async Task<IPAddress> GetGatewayAsync()
        {
            // The arguments pair each slot's plugged-module property with that slot's PROFINET
            // setting. The chosen name then goes to the inherited IP address reader.
            var propertyName = await GetSlotPropertyNameAsync(ModuleType.ProfinetIO, "Slot1_PluggedModule", "Slot1_PROFINET_Gateway", "Slot2_PluggedModule", "Slot2_PROFINET_Gateway").ConfigureAwait(false);
            return await GetIpAddressAsync(propertyName).ConfigureAwait(false);
        }

        protected override async Task<IPAddress> GetSubnetMaskAsync()
        {
            // Uses the same slot lookup as the gateway, with the subnet property names.
            var propertyName = await GetSlotPropertyNameAsync(ModuleType.ProfinetIO, "Slot1_PluggedModule", "Slot1_PROFINET_Subnet", "Slot2_PluggedModule", "Slot2_PROFINET_Subnet").ConfigureAwait(false);
            return await GetIpAddressAsync(propertyName).ConfigureAwait(false);
        }

        protected override async Task<MacAddress> GetMacAddressAsync()
        {
            // Only the first PROFINET MAC address property of each slot is used.
            var propertyName = await GetSlotPropertyNameAsync(ModuleType.ProfinetIO, "Slot1_PluggedModule", "Slot1_PROFINET_MACAddress_1", "Slot2_PluggedModule", "Slot2_PROFINET_MACAddress_1").ConfigureAwait(false);
            return await GetMacAddressAsync(propertyName).ConfigureAwait(false);
        }
    }
}
