using System.Linq;
using System.Net.NetworkInformation;
using Siemens.Automation.PMC.Core.Logging;
#pragma warning disable CAC001 // ConfigureAwaitChecker

namespace Siemens.Automation.PMC.Core.Com
{
  // ReSharper disable once ClassNeverInstantiated.Global
  /// <summary>
  /// Represents a network interface.
  /// </summary>
    public class NetworkInterface : INetworkInterface
    {
    /// <summary>
    /// May be null when a lookup found nothing; every member below checks for null so a missing
    /// adapter yields empty or placeholder values instead of throwing.
    /// </summary>
    private readonly System.Net.NetworkInformation.NetworkInterface _networkInterface;
    private static readonly ILog _logger = Log.GetLogger(typeof(NetworkInterface));

        /// <summary>
        ///   Initializes a new instance of the <see cref = "NetworkInterface" /> class.
        /// </summary>
        /// <param name="networkInterface">The <see cref="System.Net.NetworkInformation.NetworkInterface"/> being wrapped.</param>
        public NetworkInterface(System.Net.NetworkInformation.NetworkInterface networkInterface)
        {
            _networkInterface = networkInterface;
        }

    string INetworkInterface.Name
    {
      get { return _networkInterface?.Name ?? ""; }
    }

    string INetworkInterface.Description
    {
      get { return _networkInterface?.Description ?? ""; }
    }

    MacAddress INetworkInterface.MacAddress
    {
      // With no adapter the bytes argument is null; the MacAddress constructor gets null with
      // offset 0 and length 6.
      get { return new MacAddress(_networkInterface?.GetPhysicalAddress().GetAddressBytes(), 0, 6); }
    }

    System.Net.IPAddress INetworkInterface.IpAddress
    {
      get
      {
        // Only the first IPv4 unicast address is reported; IPv6 addresses are skipped, and
        // IPAddress.None is the fallback when no IPv4 address exists.
        return (GetIpV4Address() as IPAddressInformation)?.Address ?? System.Net.IPAddress.None;
      }
    }

    System.Net.IPAddress INetworkInterface.Netmask
    {
      get
      {
        return GetIpV4Address()?.IPv4Mask ?? System.Net.IPAddress.None;
      }
    }

    System.Net.IPAddress INetworkInterface.Gateway
    {
      get
      {
             return GetIpProperties()?.GatewayAddresses.FirstOrDefault(x => !x.Address.Equals(System.Net.IPAddress.Any))?.Address ?? System.Net.IPAddress.Any;
      }
    }

        /// <summary>
        ///   Returns the name of this network interface as a string.
        /// </summary>
        /// <returns>
        ///   A <see cref="string" /> that contains the device name, IP address and other useful information.
        /// </returns>
        public override string ToString()
        {
            // The cast is needed because the properties are implemented explicitly and are only
            // reachable through the interface.
            var i = (INetworkInterface) this;
            return $"{i.Name} {i.MacAddress} {i.IpAddress}/{i.Netmask}";
        }

    private IPInterfaceProperties GetIpProperties()
    {
      return _networkInterface?.GetIPProperties();
    }

    private UnicastIPAddressInformation GetIpV4Address()
    {
      return (GetIpProperties()?.UnicastAddresses.FirstOrDefault(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)) as UnicastIPAddressInformation;
    }
  }
}
