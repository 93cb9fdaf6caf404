/*
 * Resolves a DNS name to a single IP address.
 */
using System.Net;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDnsResolver {
    IPAddress Resolve(string dnsName);
  }
}
