/*
 * Resolves a host name through system DNS to its first IPv4 address. It gives IPAddress.None when
 * the lookup fails with a socket error or yields no IPv4 address.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Com
{
	public class DnsResolver : IDnsResolver
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(DnsResolver));

		IPAddress IDnsResolver.Resolve(string dnsName)
		{
			try
			{
				var hostEntry = Dns.GetHostEntry(dnsName);
				// A name with only IPv6 addresses yields IPAddress.None as well.
				return hostEntry.AddressList.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.None;
			}
			catch (SocketException ex)
			{
				// Only SocketException is caught and logged as a warning; other exceptions
				// propagate to the caller.
				_logger.Warn("Unknown DNS name \"" + dnsName + "\", error: " + ex.Message);
				return IPAddress.None;
			}
		}
	}
}
