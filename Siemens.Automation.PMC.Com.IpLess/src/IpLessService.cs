/*
 * Answers IP-less configuration broadcasts for locally registered network interfaces. ConnectAsync
 * stores a parameter object per MAC address in the shared endpoint table and, while no listener
 * exists, opens one UDP listener and starts a receive loop. DisconnectAsync and Dispose remove
 * entries, and once the table is empty Close cancels that loop and disposes the listener. Each
 * ProcessAsync call handles one packet: the first packet kind that validates decides which
 * parameter calls are made and which reply is broadcast.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class IpLessService : IIpLessService, IDisposable
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(IpLessService));

        /// <summary>
        /// Registered MAC addresses mapped to their parameter objects; whether this table is empty
        /// decides if the listener and loop stay alive.
        /// </summary>
        private readonly IpLessServiceEndPoints _endPoints = new IpLessServiceEndPoints();
        /// <summary>
        /// Creates a listener bound to a local address and port; it is called with IPAddress.Any
        /// and the server port whenever ConnectAsync finds no open listener.
        /// </summary>
        private readonly Func<IPAddress, UdpPort, IUdpListener> _udpListenerFactory;
        private readonly INetworkInterfaces _networkInterfaces;
        /// <summary>
        /// Null whenever no endpoint is registered; the next ConnectAsync sets it again.
        /// </summary>
        private IUdpListener _udpListener;
        /// <summary>
        /// Replaced by Close each time the endpoint table becomes empty; cancelling the old one
        /// stops the receive loop started with its token. It is null until the first Close runs.
        /// </summary>
        private CancellationTokenSource _cts;

        public IpLessService(
            Func<IPAddress, UdpPort, IUdpListener> udpListenerFactory,
            INetworkInterfaces networkInterfaces)
        {
            _udpListenerFactory = udpListenerFactory;
            _networkInterfaces = networkInterfaces;
        }

        /// <summary>
        /// Replaces any earlier registration for the same MAC addresses, then registers the
        /// parameter and starts listening if no listener is open.
        /// </summary>
        async Task IIpLessService.ConnectAsync(IIpLessServiceParameter parameter, CancellationToken token)
        {
            // Completes at once, but a token that is already cancelled makes this await throw
            // before any state is touched.
            await Task.Delay(0, token).ConfigureAwait(false);

            // Removing these MACs first means a re-registration can drop the table to empty here,
            // which cancels the old loop. It also creates _cts on the very first call, since the
            // table starts empty, so _cts exists when ProcessLoop is started below.
            Close(parameter.MacAddresses.ToArray());

            _endPoints.Add(parameter);

            // A cancellation that arrives after the Delay still leaves the parameter registered,
            // but no listener is opened.
            if (_udpListener == null && !token.IsCancellationRequested)
            {
                _udpListener = _udpListenerFactory.Invoke(IPAddress.Any, UdpPort.IpLessServer);
                // The loop is started without awaiting it; it runs until this _cts is cancelled by
                // a later Close.
                ProcessLoop(_cts.Token);
            }
        }

        /// <summary>
        /// Unregisters the given MACs; passing MacAddress.Empty removes every endpoint.
        /// </summary>
        async Task IIpLessService.DisconnectAsync(params MacAddress[] macAddresses)
        {
            await Task.Delay(0).ConfigureAwait(false);

            Close(macAddresses);
        }

        /// <summary>
        /// Stops the loop only when removal leaves no endpoints. For example, after registering
        /// MACs A and B, closing A keeps listening, while closing B as well cancels the loop and
        /// disposes the listener.
        /// </summary>
        private void Close(params MacAddress[] macAddresses)
        {
            _endPoints.Close(macAddresses);

            if (_endPoints.IsEmpty)
            {
                _cts?.Cancel();
                // A fresh source is made right away so the next ConnectAsync starts its loop with
                // an uncancelled token.
                _cts = new CancellationTokenSource();

                _udpListener?.Dispose();
                _udpListener = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The empty MAC clears the whole endpoint table, so Close takes its shutdown
                // branch.
                Close(MacAddress.Empty);
            }
        }

        /// <summary>
        /// Chains ProcessAsync calls: each continuation starts the next receive after the previous
        /// one finished, whatever its outcome. Because the token is passed to ContinueWith, a
        /// cancelled token keeps the next step from running even if the receive completes.
        /// </summary>
        private void ProcessLoop(CancellationToken token)
        {
            if (!token.IsCancellationRequested)
            {
                ProcessAsync(token).ContinueWith(t =>
                {
                    ProcessLoop(token);
                }, token);
            }
        }

        /// <summary>
        /// Receives one datagram sent to the client port and answers it. The checks run in order
        /// and only the first matching packet kind is handled; a packet that matches none is
        /// ignored.
        /// </summary>
        private async Task ProcessAsync(CancellationToken token)
        {
            try
            {
                var (receivedPacket, receivingInterface) = await _udpListener.ReceiveMessageFromAsync(IPAddress.Any, UdpPort.IpLessClient, token).ConfigureAwait(false);

                if (DiscoverPacket.IsValid(receivedPacket))
                {
                    _logger.Info("Received valid discover packet");
                    // A discover packet is answered on every registered interface in the receiving
                    // interface's subnet, each with an offer built from that interface's own
                    // addresses.
                    var itfs = GetResponseInterfaces(receivingInterface);
                    foreach (var response in itfs)
                    {
                        var offerPacket = await CreateOfferPacketAsync(response.sending, response.data).ConfigureAwait(false);
                        await SendToClientAsync(response.sending.IpAddress, offerPacket, token).ConfigureAwait(false);
                    }
                }
                else if (QueryPacket.IsValid(receivedPacket, receivingInterface.MacAddress))
                {
                    _logger.Info("Received valid query packet");
                    var itfs = GetResponseInterfaces(receivingInterface);
                    foreach (var response in itfs)
                    {
                        // Same fan-out as discover, but the reply carries device identification
                        // data instead of addresses.
                        var offerPacket = await CreateQueryDataPacketAsync(response.sending, response.data).ConfigureAwait(false);
                        await SendToClientAsync(response.sending.IpAddress, offerPacket, token).ConfigureAwait(false);
                    }
                }
                else if (IdentifyPacket.IsValid(receivedPacket, receivingInterface.MacAddress))
                {
                    _logger.Info("Received valid identify packet");
                    // Get falls back to the wildcard endpoint when this MAC is not registered;
                    // null means neither exists, and nothing is sent.
                    var parameter = _endPoints.Get(receivingInterface.MacAddress);
                    if (parameter != null)
                    {
                        // The device action completes before the acknowledgement is sent.
                        await parameter.IdentifyAsync().ConfigureAwait(false);
                        var identifyingPacket = CreateIdentifyingPacket(receivingInterface);
                        await SendToClientAsync(receivingInterface.IpAddress, identifyingPacket, token).ConfigureAwait(false);
                    }
                }
                else if (ConfigdataPacket.IsValid(receivedPacket, ConfigdataPacket.OpcodeVersion.COM35, receivingInterface.MacAddress))
                {
                    _logger.Info("Received valid configdata packet");
                    var parameter = _endPoints.Get(receivingInterface.MacAddress);
                    if (parameter != null)
                    {
                        var receivePacket = new ConfigdataPacket(receivedPacket);
                        // Null means success; any other value becomes the Nack reason in the
                        // reply.
                        var nackReason = await parameter.ChangeConnectionAsync(
                            receivingInterface.MacAddress,
                            receivePacket.PayloadCOM35.IPv4HostAddress,
                            receivePacket.PayloadCOM35.IPv4Netmask,
                            receivePacket.PayloadCOM35.IPv4DefaultGateway).ConfigureAwait(false);
                        var configuredPacket = CreateConfiguredPacket(receivingInterface, nackReason);
                        // The interface is looked up again after the change instead of reusing
                        // receivingInterface, and its address is used as the reply's source.
                        var sendInterface = _networkInterfaces.GetByMacAddress(receivingInterface.MacAddress);
                        await SendToClientAsync(sendInterface.IpAddress, configuredPacket, token).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in one round is logged and followed by a half-second pause before the
                // loop receives again; if the token is cancelled during that pause, the Delay
                // throws out of this method.
                _logger.Warn("Caught exception: " + e);
                await Task.Delay(500, token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A null nackReason gives an Ack with reason 0; any other value gives a Nack carrying that
        /// reason.
        /// </summary>
        private Packet CreateConfiguredPacket(INetworkInterface receivingInterface, NackReason? nackReason)
        {
            return new ConfiguredPacket
            {
                Header = {MacAddressOfRecipient = receivingInterface.MacAddress},
                Payload =
                {
                    AckNack = nackReason == null ? AckNack.Ack : AckNack.Nack,
                    NackReason = nackReason ?? 0,
                },
            };
        }

        /// <summary>
        /// Returns null when no endpoint or wildcard exists for the MAC, which SendToClientAsync
        /// treats as nothing to send.
        /// </summary>
        private Packet CreateIdentifyingPacket(INetworkInterface sending)
        {
            var macAddress = sending.MacAddress;
            var parameter = _endPoints.Get(macAddress);
            if (parameter == null)
            {
                return null;
            }

            return new IdentifyingPacket(macAddress)
            {
                Payload =
                {
                    IsAck = true,
                },
            };
        }

        /// <summary>
        /// Fills the offer with the data interface's address, netmask and gateway plus the device's
        /// order number and plant identifier. The pairs from GetResponseInterfaces always hold the
        /// same interface twice.
        /// </summary>
        private async Task<Packet> CreateOfferPacketAsync(INetworkInterface sending, INetworkInterface data)
        {
            var macAddress = sending.MacAddress;
            var parameter = _endPoints.Get(macAddress);
            if (parameter == null)
            {
                _logger.Warn($"Could not find endpoint for mac address {macAddress} in {_endPoints.Get().ToString(",")}");
                return null;
            }

            var offerPacket = new OfferPacket();
            offerPacket.Header.MacAddressOfRecipient = macAddress;
            offerPacket.Payload.HostIpv4Address = data.IpAddress;
            offerPacket.Payload.HostIpv4Netmask = data.Netmask;
            offerPacket.Payload.DefaultGatewayIpv4Address = data.Gateway;
            offerPacket.Payload.OrderId = await parameter.GetOrderNumberAsync().ConfigureAwait(false);
            offerPacket.Payload.Akz = await parameter.GetPlantIdentifierAsync().ConfigureAwait(false);
            return offerPacket;
        }

        /// <summary>
        /// Reads the order number, serial number, firmware version, and the primary protocol port
        /// and type for the data interface's MAC. The bootloader version is sent as
        /// VersionDesignator.Null and the configuration status as Default.
        /// </summary>
        private async Task<Packet> CreateQueryDataPacketAsync(INetworkInterface sending, INetworkInterface data)
        {
            var macAddress = sending.MacAddress;
            var parameter = _endPoints.Get(macAddress);
            if (parameter == null)
            {
                return null;
            }

            var packet = new QueryDataPacket(QueryDataPacket.OpcodeVersion.COM35)
            {
                Header = {MacAddressOfRecipient = macAddress}
            };

            // Fields are filled only when the payload is the COM35 variant requested above.
            if (packet.Payload is QueryDataPacketPayloadCOM35 payload)
            {
                payload.InterfaceOrderID = await parameter.GetOrderNumberAsync().ConfigureAwait(false);
                payload.InterfaceSerialNumber = await parameter.GetSerialNumberAsync().ConfigureAwait(false);
                payload.InterfaceApplicationVersion = await parameter.GetApplicationFirmwareAsync().ConfigureAwait(false);
                payload.InterfaceBootloaderVersion = VersionDesignator.Null;
                payload.PrimaryApplicationProtocolPort = (await parameter.GetPrimaryApplicationProtocolPortAsync(data.MacAddress).ConfigureAwait(false)).ToUShort();
                payload.PrimaryApplicationProtocolType = await parameter.GetPrimaryApplicationProtocolTypeAsync(data.MacAddress).ConfigureAwait(false);
                payload.DeviceConfigurationStatus = DeviceConfigurationStatus.Default;
            }

            return packet;
        }

        private IEnumerable<(INetworkInterface sending, INetworkInterface data)> GetResponseInterfaces(INetworkInterface receivingInterface)
        {
            var receivingNetworkAddress = receivingInterface.IpAddress.GetNetworkAddress(receivingInterface.Netmask);
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug($"Receiving network address {receivingNetworkAddress}/{receivingInterface.Netmask}");
            }

            foreach (var endPoint in _endPoints.Get())
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"Searching endpoint {endPoint}...");
                }

                var respondingInterface = _networkInterfaces.GetByMacAddress(endPoint);
                // The wildcard endpoint answers on the receiving interface itself; the empty-MAC
                // lookup above is still made but its result is not used here.
                if (endPoint.IsEmpty)
                {
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.Debug($"Found local response interface {(receivingInterface, receivingInterface)}");
                    }

                    yield return (receivingInterface, receivingInterface);
                }
                else if (respondingInterface.IpAddress.GetNetworkAddress(respondingInterface.Netmask).Equals(receivingNetworkAddress))
                {
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.Debug($"Found response interface {(respondingInterface, respondingInterface)}");
                    }

                    yield return (respondingInterface, respondingInterface);
                }
            }
        }

        /// <summary>
        /// Replies are always broadcast from the server port to the client port; sendFromAddress
        /// only chooses the local source address. A null packet is skipped.
        /// </summary>
        private async Task SendToClientAsync(IPAddress sendFromAddress, Packet packet, CancellationToken token)
        {
            if (packet != null)
            {
                var response = packet.ToBytes();
                await _udpListener.SendAsync(
                    sendFromAddress,
                    UdpPort.IpLessServer,
                    response,
                    IPAddress.Broadcast,
                    UdpPort.IpLessClient,
                    token).ConfigureAwait(false);
            }
        }
    }
}
