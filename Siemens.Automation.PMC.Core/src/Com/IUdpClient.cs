/*
 * A disposable UDP sender and receiver. SendAsync returns a bool for each datagram sent to a given
 * address and port.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IUdpClient : IDisposable {
    Task<bool> SendAsync(IPAddress destinationAddress, UdpPort destinationPort, byte[] datagram, CancellationToken token);
    Task<byte[]> ReceiveAsync(CancellationToken token);
  }
}
