/*
 * One network adapter with its name, description, MAC address, IP address, netmask and gateway.
 */
using System.Net;

namespace Siemens.Automation.PMC.Core.Com {
  public interface INetworkInterface {
    string Name { get; }
    string Description { get; }
    MacAddress MacAddress { get; }
    IPAddress IpAddress { get; }
    IPAddress Netmask { get; }
    IPAddress Gateway { get; }
  }
}
