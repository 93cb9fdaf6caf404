/*
 * Receives single UDP datagrams on a fixed local endpoint, together with the network interface
 * each arrived on, and sends datagrams from a chosen source endpoint. Receiving uses one lazily
 * created socket and one reused SocketAsyncEventArgs, whose completion ends the task handed out by
 * a TaskCompletionSource. Sending first closes that socket and then sends through a short-lived
 * UdpClient, so the next receive binds a fresh socket. Because the event args and buffer are
 * shared, only one receive can be pending at a time.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class UdpListenerSocket : IUdpListener
    {

        #region ILog

        private static readonly ILog _logger = Log.GetLogger(typeof(UdpListenerSocket), "");

        #endregion

        #region Constructor

        public UdpListenerSocket(IPAddress ipAddress, UdpPort port, INetworkInterfaces networkInterfaces)
        {
            _networkInterfaces = networkInterfaces;
            _sourceIpAddress = ipAddress;
            _sourcePort = port;
            // Attached once for the object's whole lifetime; each re-created socket reuses the
            // same event args and handler.
            _eventArgs.Completed += OnReceiveCompleted;
        }

        #endregion


        #region Properties

        /// <summary>
        /// The socket is created lazily and is created again after Close. The Completed handler stays
        /// attached from the constructor on, so a receive aborted by Close still completes its task.
        /// </summary>
        private Socket Socket {
            get
            {
                if (_socket is null)
                {
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp)
                    {
                        EnableBroadcast = true
                    };
                    // ReuseAddress lets another socket, such as the UdpClient in SendAsync, bind
                    // the same local endpoint.
                    Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    Socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true); // return information about the packets received via the ReceiveMessageFromPacketInfo property of the SocketAsyncEventArgs object instance.

                    Socket.Bind(new IPEndPoint(_sourceIpAddress, _sourcePort.ToInt()));
                    _eventArgs.SetBuffer(_buffer, 0, _buffer.Length);
                }
                return _socket;
            }
        }

        #endregion


        #region IUdpListener

        /// <summary>
        /// The token is checked only before the receive starts and when it completes. It does not
        /// abort a pending receive, which ends only when a datagram arrives or when Close runs from
        /// SendAsync or Dispose.
        /// </summary>
        Task<(byte[], INetworkInterface)> IUdpListener.ReceiveMessageFromAsync(IPAddress ipAddress, UdpPort port, CancellationToken token)
        {
            var tcs = new TaskCompletionSource<(byte[], INetworkInterface)>();

            if (token.IsCancellationRequested)
                tcs.SetCanceled();
            else
            {
                // Errors from creating or binding the socket, or from a receive already pending on
                // the shared event args, end up in the task instead of being thrown. A false
                // return from ReceiveMessageFromAsync means it finished synchronously and
                // Completed will not fire, so the result is processed here.
                try
                {
                    _eventArgs.RemoteEndPoint = new IPEndPoint(ipAddress, port.ToInt());
                    // The task source and token travel with the event args so that ProcessReceived
                    // can finish the right task.
                    _eventArgs.UserToken = (tcs, token);
                    // async socket Receive 
                    if (!Socket.ReceiveMessageFromAsync(_eventArgs))
                        ProcessReceived(_eventArgs);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            }
            return tcs.Task;
        }


        async Task IUdpListener.SendAsync(IPAddress sourceAddress, UdpPort sourcePort, byte[] datagram, IPAddress destinationAddress, UdpPort destinationPort, CancellationToken token)
        {
            // Closes the receiving socket, aborting any pending receive; the next receive creates
            // and binds a new socket.
            Close();
            var sourceEndPoint = new IPEndPoint(sourceAddress, sourcePort.ToInt());
            var destinationEndPoint = new IPEndPoint(destinationAddress, destinationPort.ToInt());
            await _logger.InfoAsync(
                $"Sent UDP from {sourceEndPoint} to {destinationEndPoint}: 0x:{datagram.ToString(",", "x2")}"
                , async () =>
                {
                    // A new UdpClient is used for each send, bound to the source endpoint so the
                    // datagram leaves from that address and port, and disposed right afterwards.
                    using (var udpClient = new UdpClient
                                            {
                                                EnableBroadcast = true
                                            })
                    {
                        udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                        udpClient.Client.Bind(sourceEndPoint);
                        await udpClient.SendAsync(datagram, datagram.Length, destinationEndPoint).ConfigureAwait(false);
                    }
                });
        }

        #endregion


        public void Dispose()
        {
            Close();
        }


        private readonly INetworkInterfaces _networkInterfaces;
        private readonly IPAddress _sourceIpAddress;
        private readonly UdpPort _sourcePort;


        private readonly byte[] _buffer = new byte[MaxUdpPacketSize];
        /// <summary>
        /// 65507 is the largest UDP payload over IPv4: 65535 minus 20 bytes of IP header and 8
        /// bytes of UDP header.
        /// </summary>
        private const int MaxUdpPacketSize = 65507;
        private Socket _socket;
        private readonly SocketAsyncEventArgs _eventArgs = new SocketAsyncEventArgs();


        private void OnReceiveCompleted(object sender, SocketAsyncEventArgs e) 
            => ProcessReceived(e);


        private void ProcessReceived(SocketAsyncEventArgs e)
        {
            // Cancellation is checked before the socket error, so a receive aborted by Close after
            // its token was cancelled ends as cancelled, not faulted.
            var (tcs, token) = ((TaskCompletionSource<(byte[], INetworkInterface)> tcs, CancellationToken token))e.UserToken;
            if (token.IsCancellationRequested)
            {
                tcs.SetCanceled();
                return;
            }


            if (e.SocketError != SocketError.Success)
            {
                tcs.SetException(new SocketException((int)e.SocketError));
                return;
            }

            // A receive of zero bytes completes with an empty array and no interface.
            if (e.BytesTransferred <= 0)
            {
                tcs.SetResult((new byte[0], null));
                return;
            }

            var packetInfo = e.ReceiveMessageFromPacketInfo;
            var networkInterface = _networkInterfaces.GetByIndex(packetInfo.Interface);

            _logger.Info($"Received UDP packet at {packetInfo.Address}, interface {packetInfo.Interface}"
                         + $", {networkInterface?.Name ?? "<unknown interface name>"}" 
                         + $" - {networkInterface?.Description ?? "<unknown interface description>"}");

            // Copied out because _buffer is overwritten by the next receive.
            var bytes = new byte[e.BytesTransferred];
            Array.Copy(e.Buffer, bytes, e.BytesTransferred);
            _logger.Info("  0x:" + bytes.ToString(",", "x2"));
            
            tcs.SetResult((bytes, networkInterface));
        }


        /// <summary>
        /// Clearing the field makes the Socket property create and bind a new socket on the next
        /// receive.
        /// </summary>
        private void Close()
        {
            _socket?.Close();
            _socket?.Dispose();
            _socket = null;
        }
    }
}
