/*
 * Sends one Modbus request over a TCP client as an RTU frame holding the address, the PDU and a
 * CRC, and returns the validated reply trimmed by ModbusRtuFrame.Trim. The frame is built once and
 * resent unchanged in each of up to two rounds. Each reply is checked in order for CRC, unit
 * address and function code. A bad CRC or an empty reply ends the round and forces a resend, while
 * a wrong address or function code only uses up one of up to eleven reads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationModbusTcpRtu : CommunicationModbus
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(CommunicationModbusTcpRtu));

        protected override ProtocolId ProtocolId => ModbusTcpRtu.ProtocolId;

        public CommunicationModbusTcpRtu(ICommunicationFeatureFactory featureFactory, ICommunicationClient communicationClient, ITaskQueue taskQueue, Action<bool>? onDispose = null) 
            : base(featureFactory, communicationClient, onDispose)
        {
        }

        protected override async Task<IEnumerable<byte>> ProcessRequestAsync(byte modbusAddress, IModbusRequest request, CancellationToken token)
        {
            // The frame is built outside the loop, so both rounds send identical bytes; there is
            // no identifier to renew.
            var rtuFrame = new ModbusRtuFrame(modbusAddress, request);
            int retry = 1;
            do
            {
                token.ThrowIfCancellationRequested();

                var cc = CommunicationClient ?? throw new OperationCanceledException();
                try
                {
                    await cc.SendAsync(rtuFrame.Frame, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200), token).ConfigureAwait(false);
                    await cc.SendAsync(rtuFrame.Frame, token).ConfigureAwait(false);
                }
                int retryReceive = 10;
                do
                {
                    token.ThrowIfCancellationRequested();

                    var result = await cc.ReceiveAsync(token).ConfigureAwait(false);
                    if (result.Length > 0)
                    {
                        // The CRC covers every byte except the last two. crc16[0] is compared with
                        // the second-to-last reply byte and crc16[1] with the last.
                        var crc16 = Crc16.Calculate(result, 0, result.Length - 2);
                        if (crc16[0] == result[result.Length - 2] && crc16[1] == result[result.Length - 1])
                        {
                            if (modbusAddress == result[0])
                            {
                                // Byte 1 of the request frame is the function code. A reply whose
                                // function code marks an exception for that request is also
                                // returned.
                                if (rtuFrame.Frame[1] == result[1] || ModbusRequest.IsExceptionResponse(rtuFrame.Frame[1], result[1]))
                                {
                                    return ModbusRtuFrame.Trim(result);
                                }
                                else
                                    _logger.Warn("Invalid modbus command received - retrying receive - " +
                                        $"expected {rtuFrame.Frame[1]}, " +
                                        $"received {result[1]}, " +
                                        $"of result {result.ToHexString(";", true)}");
                            }
                            else
                                _logger.Warn("Invalid modbus address received - retrying receive - " +
                                    $"expected {modbusAddress}, " +
                                    $"received {result[0]}, " +
                                    $"of result {result.ToHexString(";", true)}");
                        }
                        else
                        {
                            _logger.Warn($"Invalid result crc16 received - retrying send/receive - " +
                                $"expected {crc16.ToHexString(";", true)}, " +
                                $"received {result.Skip(result.Length - 2).ToHexString(";", true)}, " +
                                $"of result {result.ToHexString(";", true)}");
                            // Set to 0 so that the decrement below drops it to -1, which ends the
                            // read loop and moves on to the next send round.
                            retryReceive = 0;
                        }
                    }
                    else
                    {
                        _logger.Warn($"Invalid result received - retrying send/receive -  Result.Length={result.Length}");
                        // An empty reply waits 200 ms and then, like a CRC failure, ends the read
                        // loop so the frame is resent.
                        await Task.Delay(TimeSpan.FromMilliseconds(200), token).ConfigureAwait(false);
                        retryReceive = 0;
                    }
                    // Only address and function-code mismatches reach here with the counter
                    // intact, so each one uses up a single read; starting from 10, that allows
                    // eleven reads before a resend.
                    retryReceive--;
                } 
                while (retryReceive >= 0);

                _logger.Warn($"Retrying send/receive {retry}");
                // This pause also runs after the second round, before the exception is thrown.
                await Task.Delay(TimeSpan.FromMilliseconds(500), token).ConfigureAwait(false);
                retry--;
            } 
            while (retry >= 0);

            throw new Exception("Could not send/receive Modbus TCP/RTU request");
        }
    }
}
