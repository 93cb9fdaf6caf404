/*
 * Represents a network host given as an IP address or a DNS name, plus one port number served as
 * both TCP and UDP ports. It parses "host:port/..." text, checks validity, compares by value and
 * formats for storage. The name "localhost" becomes the loopback address. Turning a name into an
 * address is left to an IDnsResolver in GetIpAddress.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC.Core.Com
{
	[DebuggerDisplay("IP={" + nameof(IpAddress) + "},Dns={" + nameof(DnsName) + "},Port={" + nameof(TcpPort) + "}")]
	public class HostAddress
	{
		public static readonly HostAddress Empty = new HostAddress(IPAddress.None, TcpPort.Empty);

		private readonly IPAddress _ipAddress = IPAddress.None;
		private readonly string _dnsName = "";
		private readonly int _port;

		public string DnsName => _dnsName;

		public IPAddress IpAddress => _ipAddress;

		public TcpPort TcpPort => TcpPort.FromInt(_port, 0);

		public UdpPort UdpPort => UdpPort.FromInt(_port);

		public bool IsValid
		{
			get
			{
				// if DNS Name is not empty it should be valid address
				if (_dnsName.IsNotNullOrEmpty())
				{
					// A non-empty name counts as valid without being resolved.
					return true;
				}

				// Without a name, the address is valid only when the IP is neither None nor Any.
				return !_ipAddress.IsEqualTo(IPAddress.None) && !_ipAddress.IsEqualTo(IPAddress.Any);
			}
		}

		public HostAddress(IPAddress ipAddress, TcpPort tcpPort = default)
		{
			_ipAddress = ipAddress;
			_port = tcpPort.ToInt();
		}

		public HostAddress(IPAddress ipAddress, UdpPort udpPort = default)
		{
			_ipAddress = ipAddress;
			_port = udpPort.ToInt();
		}

		public HostAddress(string dnsName, TcpPort tcpPort)
		{
			// Non-empty names must match IsValidAddress, and the error message clips the name to
			// 50 characters. An empty name passes and yields an address with no host.
			if (dnsName.IsNotNullOrEmpty() && !IsValidAddress(dnsName))
			{
				throw new ArgumentException("Invalid address '" + dnsName.Clip(50, "...") + "'");
			}

			// "localhost" in any letter case becomes the loopback IP, and no name is stored.
			if (String.Compare(dnsName, "localhost", StringComparison.OrdinalIgnoreCase) == 0)
			{
				_ipAddress = IPAddress.Loopback;
			}
			else
			{
				_dnsName = dnsName;
			}

			_port = tcpPort.ToInt();
		}

		/// <summary>
		/// The host parts are copied, but the port always comes from the argument, so the default
		/// replaces the old port rather than keeping it.
		/// </summary>
		public HostAddress(HostAddress hostAddress, TcpPort tcpPort = default)
		{
			_ipAddress = hostAddress._ipAddress;
			_port = tcpPort.ToInt();
			_dnsName = hostAddress._dnsName;
		}
		public static HostAddress Parse(string s)
		{
			if (s.IsNullOrEmpty())
				return Empty;

			// Text after the colon is cut at the first slash, so "plc1:102/x" yields host "plc1"
			// and port text "102".
			var (addressString, portString) = s.Split2(":");
			portString = portString?.Split2("/").Item1;
			// Text that parses as an IP becomes an IP address. Anything else goes through the name
			// constructor, which can throw ArgumentException.
			return IPAddress.TryParse(addressString, out var address)
				? new HostAddress(address, TcpPort.Parse(portString))
				: new HostAddress(addressString, TcpPort.Parse(portString));
		}

		public static HostAddress Parse(string s, TcpPort port) => new HostAddress(Parse(s), port);

		public static bool IsValidAddress(string address)
		{
			// Accepts dot-separated labels of letters, digits and inner hyphens. A label may not
			// start or end with a hyphen, and empty labels or underscores fail. Dotted IPv4 text
			// also matches.
			var regex = new Regex("^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\\-]*[a-zA-Z0-9])\\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\\-]*[A-Za-z0-9])$");
			return regex.IsMatch(address);
		}

		public static bool operator ==(HostAddress left, HostAddress right) => Equals(left, right);
		public static bool operator !=(HostAddress left, HostAddress right) => !Equals(left, right);

		/// <summary>
		/// IP, port and name are all compared, so the same host given once by name and once by IP
		/// is unequal.
		/// </summary>
		protected bool Equals(HostAddress other)
		{
			return Equals(_ipAddress, other._ipAddress) && _port.Equals(other._port) && string.Equals(_dnsName, other._dnsName);
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact type check makes a derived instance unequal to a base one.
			if (obj.GetType() != GetType())
				return false;
			return Equals((HostAddress)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = _ipAddress != null ? _ipAddress.GetHashCode() : 0;
				hashCode = (hashCode * 397) ^ _port.GetHashCode();
				hashCode = (hashCode * 397) ^ (_dnsName != null ? _dnsName.GetHashCode() : 0);
				return hashCode;
			}
		}

		public override string ToString()
		{
			return ToStorageString();
		}

		public IPAddress GetIpAddress(IDnsResolver resolver)
		{
			// With a name, a given resolver decides. Without one, a name that is IP text is
			// parsed. Otherwise the stored IP is returned, which stays None for addresses built
			// from a name.
			if (_dnsName.IsNotNullOrEmpty())
			{
				if (resolver != null)
				{
					return resolver.Resolve(_dnsName);
				}

				if (IPAddress.TryParse(_dnsName, out var dnsAddress))
				{
					return dnsAddress;
				}
			}

			return _ipAddress;
		}

		public HostAddress SetPortIfEmpty(TcpPort port)
		{
			// The port is replaced only when it equals TcpPort.Empty; otherwise the same instance
			// is returned.
			return TcpPort == TcpPort.Empty ? new HostAddress(this, port) : this;
		}

		public string ToAddressString(IDeviceAddress deviceAddress)
		{
			if (deviceAddress is null)
				return ToString();

			// For example "plc1:102/" followed by the device address string.
			return ToString() + "/" + deviceAddress.ToAddressString();
		}

		/// <summary>
		/// Presents actual address of device
		/// </summary>
		/// <returns>address in format x.x.x.x</returns>
		public string ToHostString()
		{
			return _dnsName.IsNotNullOrEmpty()
				? _dnsName
				: _ipAddress.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets string representation for storing purpose
		/// </summary>
		/// <returns>address in format x.x.x.x:xxx</returns>
		public string ToStorageString()
		{
			var sb = new StringBuilder();
			sb.Append(ToHostString());

			// Add port if it is not 0
			if (_port != 0)
			{
				sb.Append($":{_port}");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets string representation for storing purpose
		/// </summary>
		/// <returns>address in format x.x.x.x:xxx</returns>
		public string ToStringWithoutDefaultPort(int defaultPort)
		{
			var sb = new StringBuilder();
			sb.Append(ToHostString());

			// Add port, default port has to be removed
			if (_port != 0 && _port != defaultPort)
			{
				sb.Append($":{_port}");
			}
			return sb.ToString();
		}
	}

	public static class HostAddressExtensions
	{
		public static string ToHostStringOrEmpty(this HostAddress address)
		{
			return address != null && address.IsValid ? address.ToHostString() : "";
		}
	}
}
