using System.Linq;
using System.Net;
using System.Net.Sockets;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Com
{
	/// <summary>
	/// Resolves host names to IPv4 addresses only.
	/// </summary>
	public class DnsResolver : IDnsResolver
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(DnsResolver));

		IPAddress IDnsResolver.Resolve(string dnsName)
		{
			try
			{
				var hostEntry = Dns.GetHostEntry(dnsName);
				// First throws InvalidOperationException when the name has only IPv6 addresses;
				// that is not caught here.
				return hostEntry.AddressList.First(x => x.AddressFamily == AddressFamily.InterNetwork);
			}
			catch (SocketException ex)
			{
				_logger.Warn("Unknown DNS name \"" + dnsName + "\", error: " + ex.Message);
				// IPAddress.None stands for an unresolved name, matching what HostAddress.IsValid
				// rejects.
				return IPAddress.None;
			}
		}
	}
}
