/*
 * Finds adapters by index, IP, MAC or name, each of which returns a single adapter. The lookup by
 * network address and the full listing return sequences.
 */
using System.Collections.Generic;
using System.Net;

namespace Siemens.Automation.PMC.Core.Com {
  public interface INetworkInterfaces {
    INetworkInterface GetByIndex(int index);
    INetworkInterface GetByIpAddress(IPAddress ipAddress);
    INetworkInterface GetByMacAddress(MacAddress macAddress);
    INetworkInterface GetByName(string name);
    IEnumerable<INetworkInterface> GetByNetworkAddress(IPAddress networkAddress);
    IEnumerable<INetworkInterface> GetNetworkInterfaces();
  }
}
