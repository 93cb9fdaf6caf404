/*
 * Accepts Modbus TCP clients on one or more listening endpoints and forwards each request PDU to
 * the device mapped to the frame's unit identifier, writing the device's answer back in a frame
 * with the same header identifiers. ConnectAsync stores the parameter object, and with it the
 * mapping table and connection check that every connection handler reads later. It then starts one
 * accept loop per endpoint, and each accepted client is served on its own task. When the device
 * can't be reached, the client still gets an answer, as a Modbus exception response PDU built by
 * the gateway itself.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Represents a modbus gateway service which redirects modbus ip requests to automation systems modbus requests.
    /// </summary>
    public class ModbusGatewayService : IModbusGatewayService, IDisposable
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ModbusGatewayService));

        private IModbusGatewayServiceParameter _parameter;
        
        /// <inheritdoc/>
        public System.Collections.Generic.IEnumerable<TcpPort> Ports => _endPoints.Ports;

        private readonly ModbusGatewayServiceEndPoints _endPoints = new ModbusGatewayServiceEndPoints();

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Called when disposing an instance of this class.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            Close();
        }

        async Task IModbusGatewayService.ConnectAsync(IModbusGatewayServiceParameter parameter, CancellationToken token)
        {
            // Awaiting a zero delay with the token throws at once if the token is already
            // cancelled, before any listener is touched.
            await Task.Delay(0, token).ConfigureAwait(false);

            if (parameter.MappingTable == null || parameter.MappingTable.Count == 0)
            {
                throw new ArgumentException("Empty mapping table");
            }

            // Closes existing endpoints with the same interface ids before new ones are opened, so
            // reconnecting replaces listeners; an id of zero or less closes every endpoint in the
            // collection.
            Close(parameter.EndPoints.Select(x => x.Item3).ToArray());
            _parameter = parameter;
            
            foreach (var tuple in parameter.EndPoints)
            {
                _logger.Info($"Listening on {tuple.Item1}:{tuple.Item2} (interfaceId={tuple.Item3})");

                // Adding creates and starts the listener; the accept loop is not awaited, so this
                // method returns once all listeners are started.
                var endPoint = _endPoints.Add(tuple.Item1, tuple.Item2, tuple.Item3, parameter.NumberOfConnections);
                HandleConnectAsync(endPoint).ConfigureAwait(false);
            }
        }
        
        async Task IModbusGatewayService.DisconnectAsync(params int[] interfaceIds)
        {
            await Task.Delay(0).ConfigureAwait(false);

            Close(interfaceIds);
        }
        
        /// <summary>
        /// When implemented sends a protocol data unit to the specified <see cref="Core.Project.IDevice"/>.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        protected virtual async Task<byte[]> SendModbusPduAsync(Core.Project.IDevice device, byte[] bytes)
        {
            // Runs the "SendModbusPdu" device action with confirmation, device validation and
            // password validation turned off, and returns the PDU the action received as the
            // device's reply.
            return (await device.Runtime.ExecuteDeviceActionAsync<ISendModbusPduDeviceActionInit, ISendModbusPduDeviceAction>(
                "SendModbusPdu", init =>
                {
                    init.IsConfirmationEnabled = false;
                    init.IsDeviceValidationEnabled = false;
                    init.IsPasswordValidationEnabled = false;

                    init.SendPdu = bytes;
                }).ConfigureAwait(false))
                .ReceivedPdu;
        }

        // ReSharper disable UnusedParameter.Local
        private void Close(params int[] interfaceIds)
        {
            _endPoints.Close(interfaceIds);
        }
        
        private async Task HandleConnectAsync(ModbusGatewayServiceEndPoint endPoint)
        {
            try
            {
                // Ends when the endpoint is closed; an accept that is pending at that moment
                // fails, and the failure is logged below.
                while (endPoint.IsOpen)
                {
                    var tcpClient = await endPoint.AcceptTcpClientAsync().ConfigureAwait(false);

                    _logger.Info($"Connected to {tcpClient.Client.RemoteEndPoint}");
                    // Each client is served on a thread-pool task so the loop can go back to
                    // accepting at once.
                    Task.Run(() => HandleConnection(endPoint, tcpClient));
                }
            }
            catch (Exception e)
            {
                _logger.Warn($"Closing service: {e}");
            }
        }

        private void HandleConnection(ModbusGatewayServiceEndPoint endPoint, TcpClient tcpClient)
        {
            try
            {
                // A frame longer than this buffer makes the read throw, which ends the connection
                // through the outer catch.
                var buffer = new byte[tcpClient.ReceiveBufferSize];

                using (var networkStream = tcpClient.GetStream())
                {
                    // Reads one complete frame per pass; a return of 0 (peer closed or frame cut
                    // short) ends the loop and the connection.
                    for (int length; (length = ReadFrame(networkStream, buffer)) > 0;)
                    {
                        if (ModbusIpFrame.IsModbusIpFrame(buffer, length))
                        {
                            // The header identifiers are kept so the response echoes them and the
                            // client can match it to its request.
                            var req = new ModbusIpFrame(buffer);
                            var transactionIdentifier = req.TransactionIdentifier;
                            var protocolIdentifier = req.ProtocolIdentifier;
                            var unitIdentifier = req.UnitIdentifier;

                            byte[] pdu;

                            // An unmapped unit identifier leaves device null, so the client gets
                            // GATEWAY PATH UNAVAILABLE, for example {0x83, 0x0A} for function code
                            // 3.
                            _parameter.MappingTable.TryGetValue(unitIdentifier, out var device);
                            
                            if (device != null)
                            {
                                try
                                {
                                    if (_parameter.IsConnectionFailed(device))
                                    {
                                        _logger.Warn($"Device not connected '{device}': {req.Pdu.ToHexString(";", true)}");
                                        pdu = ModbusExceptionCode.ServerDeviceFailure.CreateResponsePdu(req.FunctionCode);
                                    }
                                    else
                                    {
                                        // Blocks this connection's task until the device replies;
                                        // requests on one connection are therefore handled
                                        // strictly one after another.
                                        pdu = SendModbusPduAsync(device, req.Pdu).Result;
                                    }
                                }
                                catch (Exception caught)
                                {
                                    _logger.Error($"Error sending modbus pdu to '{device}': {req.Pdu.ToHexString(";", true)}", caught);
                                    // Any failure, including one wrapped by Result, becomes SERVER
                                    // DEVICE FAILURE, for example {0x90, 0x04} for function code
                                    // 16.
                                    pdu = ModbusExceptionCode.ServerDeviceFailure.CreateResponsePdu(req.FunctionCode);
                                }
                            }
                            else
                            {
                                _logger.Warn($"Destination device not found for unit identifier {unitIdentifier}");
                                if (_logger.IsDebugEnabled)
                                {
                                    _logger.Debug("Mapping table:");
                                    foreach (var item in _parameter.MappingTable)
                                    {
                                        _logger.Debug($"  {item.Key} -> {item.Value.Name}");
                                    }
                                }

                                pdu = ModbusExceptionCode.GatewayPathUnavaiable.CreateResponsePdu(req.FunctionCode);
                            }

                            var resp = new ModbusIpFrame(transactionIdentifier, protocolIdentifier, unitIdentifier, pdu);
                            networkStream.Write(resp.Frame, 0, resp.Frame.Length);
                        }
                        else if (_logger.IsDebugEnabled)
                        {
                            // Frames that fail the check get no response, and the loop goes on to
                            // read the next frame.
                            _logger.Debug($"Invalid modbus ip frame detected: {buffer.Take(length).ToHexString("", false)}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a socket closed by the endpoint, ends only this
                // connection; the finally block still removes the client from the endpoint.
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"Closing connection: {e}");
                }
            }
            finally
            {
                endPoint.Close(tcpClient);
            }
        }
        private static int ReadFrame(NetworkStream stream, byte[] buffer)
        {
            // MBAP header: transaction id (2), protocol id (2), length (2); length counts the bytes that follow.
            if (!ReadExactly(stream, buffer, 0, 6))
            {
                return 0;
            }

            // The MBAP length field is big-endian and counts the bytes after it; bytes 0x00 0x06
            // give 6 + 6 = 12, the header plus unit id and a 5-byte PDU.
            var length = 6 + ((buffer[4] << 8) | buffer[5]);
            return ReadExactly(stream, buffer, 6, length - 6) ? length : 0;
        }

        /// <summary>
        /// Loops because a single Read may return fewer bytes than asked; a return of 0 means the
        /// peer closed. A count of 0 returns true at once.
        /// </summary>
        private static bool ReadExactly(NetworkStream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var read = stream.Read(buffer, offset, count);
                if (read <= 0)
                {
                    return false;
                }

                offset += read;
                count -= read;
            }

            return true;
        }
        // ReSharper restore UnusedParameter.Local
    }
}
