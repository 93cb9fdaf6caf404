/*
 * Low-level frame transport. SendAsync writes one byte frame and ReceiveAsync returns one.
 * TryConnectAsync reports its outcome as a ConnectResult, while ConnectAsync returns no result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationClient : IDisposable {
    bool IsConnected { get; }
    Task ConnectAsync(CancellationToken token);
    Task<ConnectResult> TryConnectAsync(CancellationToken token);
    void Disconnect();
    Task SendAsync(byte[] frame, CancellationToken token);
    Task<byte[]> ReceiveAsync(CancellationToken token);
  }
}
