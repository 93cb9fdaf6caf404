/*
 * Keeps settable network interface values in memory. Each explicit INetworkInterface member
 * returns the matching public property, so values changed after creation show through the
 * interface.
 */
using System.Net;

namespace Siemens.Automation.PMC.Core.Com
{
	public class InMemoryNetworkInterface : INetworkInterface
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public MacAddress MacAddress { get; set; }

		public IPAddress IpAddress { get; set; }

		public IPAddress Netmask { get; set; }

		public IPAddress Gateway { get; set; }

		string INetworkInterface.Name => Name;

		string INetworkInterface.Description => Description;

		MacAddress INetworkInterface.MacAddress => MacAddress;

		IPAddress INetworkInterface.IpAddress => IpAddress;

		IPAddress INetworkInterface.Netmask => Netmask;

		IPAddress INetworkInterface.Gateway => Gateway;
	}
}
