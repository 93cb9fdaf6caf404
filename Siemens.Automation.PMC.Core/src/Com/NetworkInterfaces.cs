/*
 * Keeps a lazily filled, lock-guarded snapshot of the machine's network adapters and answers
 * lookups by index, IP address, MAC address, name or network address from it, wrapping each hit in
 * a NetworkInterface. A subscription to NetworkChange.NetworkAddressChanged clears the snapshot,
 * so the next lookup reads the adapters again. Dispose ends that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using Siemens.Automation.PMC.Core.Logging;
#pragma warning disable CAC001 

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// Represent a collection of network interfaces.
  /// </summary>
  public class NetworkInterfaces : INetworkInterfaces
  {
    /// <summary>
    /// Subscription to the address-change event; disposing it detaches the handler from the static
    /// event.
    /// </summary>
    private readonly IDisposable _registration;
    private readonly object _lock = new object();
    /// <summary>
    /// Cached adapter array, where null means it must be read again. It is only written while _lock
    /// is held.
    /// </summary>
    private System.Net.NetworkInformation.NetworkInterface[] _allNetworkInterfaces;
    private static readonly ILog _logger = Log.GetLogger(typeof(NetworkInterfaces));

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkInterfaces"/> class.
    /// </summary>
    public NetworkInterfaces()
    {
      // subscribe to network address change events to clear the network interface cache
      _registration = Observable
        .FromEventPattern<NetworkAddressChangedEventHandler, EventArgs>(h => { NetworkChange.NetworkAddressChanged += h; }, h => { NetworkChange.NetworkAddressChanged -= h; })
        .Retry()
        .Subscribe(
          x =>
          {
            // Takes the same lock as GetAllNetworkInterfaces, so a reset cannot interleave with
            // the lazy fill and be lost.
            lock (_lock)
            {
              _logger.Info("Received network changed event - resetting ...");
              _allNetworkInterfaces = null;
            }
          },
          ex =>
          {
          }
          );
    }

    /// <summary>
    /// Dispose managed resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Dispose managed resources.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        _registration?.Dispose();
      }
    }

    /// <summary>
    /// Each lookup takes the first match from the snapshot. With no match, the wrapper receives
    /// null, and its Name and Description then read as empty and its IP address as IPAddress.None.
    /// </summary>
    INetworkInterface INetworkInterfaces.GetByIndex(int index)
    {
      // GetIPv4Properties can return null for an adapter without IPv4; such an adapter is skipped.
      return new NetworkInterface(GetAllNetworkInterfaces().FirstOrDefault(x => x.GetIPProperties().GetIPv4Properties()?.Index == index));
    }

    INetworkInterface INetworkInterfaces.GetByIpAddress(IPAddress ipAddress)
    {
      return new NetworkInterface(GetAllNetworkInterfaces().FirstOrDefault(x => x.GetIPProperties().UnicastAddresses.Any(a => a.Address.Equals(ipAddress))));
    }

    INetworkInterface INetworkInterfaces.GetByMacAddress(MacAddress macAddress)
    {
      return new NetworkInterface(GetAllNetworkInterfaces().FirstOrDefault(x => macAddress.Equals((ReadOnlySpan<byte>)x.GetPhysicalAddress().GetAddressBytes())));
    }

    INetworkInterface INetworkInterfaces.GetByName(string name)
    {
      return new NetworkInterface(GetAllNetworkInterfaces().FirstOrDefault(x => x.Name == name));
    }

    /// <summary>
    /// The snapshot is fetched lazily, on the first iteration, and an iteration in progress keeps
    /// its array even if a reset replaces the cached one. Only Ethernet or Gigabit Ethernet
    /// adapters that are up qualify, and a unicast address matches when GetNetworkAddress with that
    /// address's own mask equals networkAddress.
    /// </summary>
    IEnumerable<INetworkInterface> INetworkInterfaces.GetByNetworkAddress(IPAddress networkAddress)
    {
      foreach (var networkInterface in GetAllNetworkInterfaces()
        .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet || x.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
        .Where(x => x.OperationalStatus == OperationalStatus.Up)
        .Where(x => x.GetIPProperties().UnicastAddresses.Any(a => a.Address.GetNetworkAddress(a.IPv4Mask).Equals(networkAddress))))
      {
        yield return new NetworkInterface(networkInterface);
      }
    }

    IEnumerable<INetworkInterface> INetworkInterfaces.GetNetworkInterfaces()
    {
      foreach (var networkInterface in GetAllNetworkInterfaces()
        .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet || x.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
        .Where(x => x.OperationalStatus == OperationalStatus.Up))
      {
        yield return new NetworkInterface(networkInterface);
      }
    }

    private System.Net.NetworkInformation.NetworkInterface[] GetAllNetworkInterfaces()
    {
      lock (_lock)
      {
        // The array is rebuilt only after construction or a network change event, so repeated
        // lookups between events reuse one array.
        if (_allNetworkInterfaces == null)
        {
          _logger.Info("Initializing network interface cache ...");
          _allNetworkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        }

        return _allNetworkInterfaces;
      }
    }
  }
}
