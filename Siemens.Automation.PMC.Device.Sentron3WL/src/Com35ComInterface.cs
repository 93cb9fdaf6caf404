/*
 * Modbus TCP communication interface for the breaker that identifies itself as an Ethernet device
 * interface and supplies its network settings. It reads the gateway, subnet mask and MAC address
 * by handing fixed key names to the lookup helpers, so each value comes from the entry stored
 * under that key.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
	// ReSharper disable once InconsistentNaming
	public class Com35ComInterface : ModbusTcpComInterface
	{
		protected override DeviceInterfaceId DeviceInterfaceId => DeviceInterfaceId.Ethernet;

		#region constructors

		public Com35ComInterface(IComInterfaceDataProvider provider, IModbusTcpCommunicationFactory communicationFactory,
			IDnsResolver dnsResolver) : base(provider,
			communicationFactory, dnsResolver)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// The key strings must match the names the values are stored under; changing one makes the
		/// lookup read a different entry.
		/// </summary>
		protected override Task<IPAddress> GetGatewayAsync()
		{
			return GetIpAddressAsync(@"Gateway");
		}

		protected override Task<IPAddress> GetSubnetMaskAsync()
		{
			return GetIpAddressAsync(@"SubnetMask");
		}

		protected override Task<MacAddress> GetMacAddressAsync()
		{
			return GetMacAddressAsync(@"MACAddress");
		}

		#endregion
	}
}
