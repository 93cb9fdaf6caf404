using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Represents a single modbus gateway service endpoint.
    /// </summary>
    public class ModbusGatewayServiceEndPoint : IDisposable
    {
        /// <summary>
        /// Used as a concurrent set: each client is both key and value.
        /// </summary>
        private readonly ConcurrentDictionary<TcpClient, TcpClient> _tcpClients =
            new ConcurrentDictionary<TcpClient, TcpClient>();

        private readonly TcpListener _tcpListener;

        private CancellationTokenSource _cts;

        /// <summary>
        /// Gets true if this endpoint is still listening.
        /// </summary>
        public bool IsOpen => _cts != null && !_cts.IsCancellationRequested;

        /// <summary>
        /// Gets the ip address the service is listening on.
        /// </summary>
        public IPAddress IpAddress => ((IPEndPoint)_tcpListener.LocalEndpoint).Address;

        /// <summary>
        /// Gets the port the service is listening on.
        /// </summary>
        public TcpPort Port => TcpPort.FromInt(((IPEndPoint)_tcpListener.LocalEndpoint).Port, 0);

        /// <summary>
        /// Gets the interface id associated with this endpoint.
        /// </summary>
        public int InterfaceId { get; }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="interfaceId"></param>
        /// <param name="numberOfConnections"></param>
        public ModbusGatewayServiceEndPoint(IPAddress ipAddress, TcpPort port, int interfaceId, int numberOfConnections)
        {
            InterfaceId = interfaceId;
            // The listener binds and starts listening during construction, so a port that is
            // already in use fails here.
            _tcpListener = new TcpListener(ipAddress, port.ToInt());
            _tcpListener.Start();
            _cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Accepts a connection.
        /// </summary>
        /// <returns></returns>
        public async Task<TcpClient> AcceptTcpClientAsync()
        {
            var tcpClient = await _tcpListener.AcceptTcpClientAsync().ConfigureAwait(false);
            // Registers the client so that Close() can shut it down. Adding the same client again
            // keeps the existing entry.
            _tcpClients.AddOrUpdate(tcpClient, x => x, (x, y) => x);
            return tcpClient;
        }

        /// <summary>
        /// Close this endpoint.
        /// </summary>
        public void Close()
        {
            // Cancel before dropping the source so that IsOpen turns false. The null check lets
            // Close and Dispose run more than once.
            _cts?.Cancel();
            _cts = null;

            _tcpListener.Stop();

            // A snapshot is taken because Close(tcpClient) removes entries from the dictionary
            // while this loop runs.
            foreach (var tcpClient in _tcpClients.Values.ToArray())
            {
                Close(tcpClient);
            }
        }

        /// <summary>
        /// Close the specified client.
        /// </summary>
        /// <param name="tcpClient"></param>
        public void Close(TcpClient tcpClient)
        {
            tcpClient.Close();
            
            // Removing a client that is not registered does nothing, so closing a client twice is
            // harmless.
            _tcpClients.TryRemove(tcpClient, out var _);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Close();
        }
    }
}
