/*
 * Runs the IP-less protocol over one UDP client: discovery broadcasts, plus identify, query,
 * address configuration and reset requests sent to one MAC. Each operation puts its whole exchange
 * into a single task on the shared task queue. That task sends a frame built by the packet classes
 * and reads the replies with ReceiveAsync, checking each reply's opcode before parsing it.
 * ConfigdataAsync chains query, config and reset, and uses the query reply as the template for the
 * config frame. Operations given a default token fall back to DefaultTimeout, and Dispose releases
 * the queue first and then the UDP client.
 */
using System;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.IpLess
{
    /// <summary>
    /// Runs each request as one send/receive exchange through a task queue, so replies on the
    /// shared UDP client are not interleaved between requests.
    /// </summary>
    public class IpLessClient : IIpLessClient
    {
        /// <summary>
        /// Created once in the constructor and shared by every operation; Dispose disposes it and
        /// sets it to null.
        /// </summary>
        private IUdpClient _udpClient;

        /// <summary>
        /// Every operation is added here with its label and the caller's token; Dispose disposes it
        /// and sets it to null.
        /// </summary>
        private ITaskQueue _taskQueue;

        /// <summary>
        /// Interface address that the UDP client is bound to; NicAddress returns it.
        /// </summary>
        private readonly IPAddress _networkInterfaceIpAddress;

        /// <summary>
        /// Read by GetToken when a queued task starts running and by WhenDiscovered when an
        /// observer subscribes, so a change through DefaultTimeout affects only requests that have
        /// not yet reached those points.
        /// </summary>
        private TimeSpan _defaultTimeout;

        /// <summary>
        /// Binds to every interface through IPAddress.Any, with a two-second default timeout.
        /// </summary>
        public IpLessClient(Func<IPAddress, UdpPort, IUdpClient> udpClientFactory, ITaskQueue taskQueue)
            : this(IPAddress.Any, TimeSpan.FromSeconds(2), udpClientFactory, taskQueue)
        {
        }

        /// <summary>
        /// Both dependencies are optional; a null factory or a null queue leads to the default
        /// implementations.
        /// </summary>
        public IpLessClient(IPAddress networkInterfaceIpAddress, TimeSpan defaultTimeout, Func<IPAddress, UdpPort, IUdpClient> udpClientFactory = null, ITaskQueue taskQueue = null)
        {
            _networkInterfaceIpAddress = networkInterfaceIpAddress;
            _defaultTimeout = defaultTimeout;
            // Without a factory a UdpClientImpl is bound to the given interface on the client
            // port.
            _udpClient = udpClientFactory?.Invoke(networkInterfaceIpAddress, UdpPort.IpLessClient) ?? new UdpClientImpl(networkInterfaceIpAddress, UdpPort.IpLessClient);
            _taskQueue = taskQueue ?? new TaskQueueTask();
            _taskQueue.Owner = nameof(IpLessClient);
        }

        TimeSpan IIpLessClient.DefaultTimeout
        {
            get => _defaultTimeout;
            set => _defaultTimeout = value;
        }

        IPAddress IIpLessClient.NicAddress => _networkInterfaceIpAddress;

        /// <summary>
        /// The queue is disposed before the UDP client it uses.
        /// </summary>
        public void Dispose()
        {
            _taskQueue?.Dispose();
            _taskQueue = null;

            _udpClient?.Dispose();
            _udpClient = null;
        }

        /// <summary>
        /// All three exchanges run inside one queued task: a query for the current data, then the
        /// config frame built from that data, then a reset after an acknowledgment. A null
        /// ipAddress, netmask or gateway leaves that field as the device reported it; for COM35
        /// devices it stays zero.
        /// </summary>
        Task<bool> IIpLessClient.ConfigdataAsync(MacAddress macAddressOfRecipient, IPAddress ipAddress, IPAddress netmask, IPAddress gateway, CancellationToken token)
        {
            return _taskQueue.AddAsync(nameof(IIpLessClient.ConfigdataAsync), async (token2) =>
            {
                // A default token is replaced by one that times out after DefaultTimeout.
                var tokenTmp = GetToken(token2);

                // If the token is already cancelled, the exchange is skipped and the result is
                // false.
                if (!tokenTmp.IsCancellationRequested)
                {
                    // query:
                    var queryPacket = new QueryPacket(macAddressOfRecipient);
                    await _udpClient.SendIpLessToServerAsync(queryPacket.ToBytes(), tokenTmp).ConfigureAwait(false);

                    // A null result counts as no reply. One token covers every step, so the
                    // timeout spans the whole exchange: with the default 2 s, the query, the
                    // config frame and the reset must all finish within 2 s of the task starting.
                    var responseData = await _udpClient.ReceiveAsync(tokenTmp).ConfigureAwait(false);
                    if (responseData != null)
                    {
                        // Reply data is used as the template for the config frame, keeping device
                        // fields that are not changed.
                        var queryDataPacket = new QueryDataPacket(responseData);
                        // A reply with any other opcode ends the operation with false; nothing is
                        // read again.
                        if (queryDataPacket.Header.Opcode == Packet.OpcodeQueryData)
                        {
                            // configuredata:
                            var configdataPacket = new ConfigdataPacket(
                                ConfigdataPacket.GetOpcodeVersionFromQueryData(queryDataPacket),
                                macAddressOfRecipient,
                                responseData,
                                ipAddress,
                                netmask,
                                gateway);

                            // The frame length follows the template: non-COM35 frames reuse the
                            // whole query reply, and COM35 frames are 24 bytes.
                            await _udpClient.SendIpLessToServerAsync(configdataPacket.ToBytes(), tokenTmp).ConfigureAwait(false);
                            var responseConfigureData = await _udpClient.ReceiveAsync(tokenTmp).ConfigureAwait(false);

                            if (responseConfigureData != null)
                            {
                                var packetHeader = new PacketHeader(responseConfigureData);
                                // A missing reply, another opcode or a Nack all return false
                                // without a reset.
                                if (packetHeader.Opcode == Packet.OpcodeConfigured)
                                {
                                    var configuredPacket = new ConfiguredPacket(responseConfigureData);
                                    if (configuredPacket.Payload.IsAck)
                                    {
                                        // reset:
                                        var resetPacket = new ResetPacket(macAddressOfRecipient);
                                        // The reset is only sent; no reply is awaited, and true
                                        // follows once the send completes.
                                        await _udpClient.SendIpLessToServerAsync(resetPacket.ToBytes(), tokenTmp).ConfigureAwait(false);

                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }

                return false;
            }, token);
        }

        /// <summary>
        /// Returns the device's Ack; a Nack, another opcode, no reply or an already cancelled token
        /// gives false.
        /// </summary>
        Task<bool> IIpLessClient.IdentifyAsync(MacAddress macAddressOfRecipient, CancellationToken token)
        {
            return _taskQueue.AddAsync(nameof(IIpLessClient.IdentifyAsync), async (token2) =>
            {
                var tokenTmp = GetToken(token2);

                if (!tokenTmp.IsCancellationRequested)
                {
                    var packet = new IdentifyPacket(macAddressOfRecipient);

                    await _udpClient.SendIpLessToServerAsync(packet.ToBytes(), tokenTmp).ConfigureAwait(false);

                    var responseData = await _udpClient.ReceiveAsync(tokenTmp).ConfigureAwait(false);

                    if (responseData != null && new PacketHeader(responseData).Opcode == Packet.OpcodeIdentifying)
                    {
                        var identifyingPacket = new IdentifyingPacket(responseData);
                        return identifyingPacket.Payload.IsAck;
                    }
                }

                return false;
            }, token);
        }

        /// <summary>
        /// Returns null when the token is already cancelled, when no reply arrives or when the
        /// reply is not query data.
        /// </summary>
        Task<IDetailedDeviceInfo> IIpLessClient.QueryAsync(MacAddress macAddressOfRecipient, CancellationToken token)
        {
            return _taskQueue.AddAsync<IDetailedDeviceInfo>(nameof(IIpLessClient.QueryAsync), async (token2) =>
            {
                var tokenTmp = GetToken(token2);

                if (!tokenTmp.IsCancellationRequested)
                {
                    var queryPacket = new QueryPacket(macAddressOfRecipient);
                    await _udpClient.SendIpLessToServerAsync(queryPacket.ToBytes(), tokenTmp).ConfigureAwait(false);

                    var responseData = await _udpClient.ReceiveAsync(tokenTmp).ConfigureAwait(false);

                    if (responseData != null && new PacketHeader(responseData).Opcode == Packet.OpcodeQueryData)
                    {
                        return await QueryDataDeviceInfo.CreateAsync(new QueryDataPacket(responseData)).ConfigureAwait(false);
                    }
                }

                return null;
            }, token);
        }

        Task<bool> IIpLessClient.ResetAsync(MacAddress macAddressOfRecipient, CancellationToken token)
        {
            return _taskQueue.AddAsync(nameof(IIpLessClient.IdentifyAsync), async (token2) =>
            {
                // Unlike the other operations, no default timeout token is made here, since
                // nothing is received.
                if (!token2.IsCancellationRequested)
                {
                    var resetPacket = new ResetPacket(macAddressOfRecipient);

                    // True here means only that the send completed; the device does not confirm
                    // the reset.
                    await _udpClient.SendIpLessToServerAsync(resetPacket.ToBytes(), token).ConfigureAwait(false);
                    return true;
                }

                return false;
            }, token);
        }

        /// <summary>
        /// Each subscription runs Create again, so each one queues its own discover broadcast and
        /// receive loop. Completion comes when that loop ends, which with no caller cancellation is
        /// at the latest DefaultTimeout after subscribing.
        /// </summary>
        IObservable<IBasicDeviceInfo> IIpLessClient.WhenDiscovered(CancellationToken token)
        {
            return Observable.Create<IBasicDeviceInfo>(observer =>
            {
                // Returned from Create, so unsubscribing disposes it and cancels the default
                // timeout source.
                var cc = new ChainedCancellation(token, _defaultTimeout);
                // Queued under the caller's token; cc combines that token with the default
                // timeout, and the loop checks cc.
                _taskQueue.AddAsync(nameof(IIpLessClient.WhenDiscovered), async (token2) =>
                {
                    if (!cc.IsCancellationRequested)
                    {
                        try
                        {
                            var discoverPacket = new DiscoverPacket();
                            await _udpClient.SendIpLessToServerAsync(discoverPacket.ToBytes(), cc.Token).ConfigureAwait(false);

                            byte[] bytes;
                            // Collects offers until a receive returns null or the token is
                            // cancelled; packets with other opcodes are skipped.
                            do
                            {
                                // Every receive waits on cc.Token, so the loop ends at the latest
                                // when the timeout fires.
                                bytes = await _udpClient.ReceiveAsync(cc.Token).ConfigureAwait(false);
                                if (bytes != null)
                                {
                                    var packetHeader = new PacketHeader(bytes);
                                    if (packetHeader.Opcode == Packet.OpcodeOffer)
                                    {
                                        // Each offer reaches the observer as soon as it is parsed,
                                        // so subscribers see devices one at a time; repeated
                                        // offers from the same device are passed on each time.
                                        var di = await OfferDeviceInfo.CreateAsync(new OfferPacket(bytes)).ConfigureAwait(false);
                                        observer.OnNext(di);
                                    }
                                }
                            }
                            while (bytes != null && !cc.IsCancellationRequested);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the send, the receives or the parsing end the loop
                            // and go to the subscriber.
                            observer.OnError(ex);
                        }
                    }

                    // Runs even after OnError, since the catch does not return.
                    observer.OnCompleted();
                }, token).ErrorIfFailed(observer);

                return cc;
            });
        }

        /// <summary>
        /// A caller's token is passed through unchanged and gets no timeout of its own; only
        /// default(CancellationToken) gets one. Example: with DefaultTimeout at 2 s and no token,
        /// cancellation comes 2 s after the queued task starts running, not 2 s after it was
        /// queued.
        /// </summary>
        private CancellationToken GetToken(CancellationToken token)
        {
            // The created source is never disposed; its timer remains until it fires.
            return token != default(CancellationToken) ? token : new CancellationTokenSource(_defaultTimeout).Token;
        }
    }
}
