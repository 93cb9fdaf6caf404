/*
 * Sends one Modbus request over a TCP client inside an IP frame that carries a transaction
 * identifier, and returns the reply trimmed by ModbusIpFrame.Trim. There are up to two send
 * rounds, and each round takes a fresh identifier. Within a round, up to eleven reads are taken
 * until a non-empty reply carries the matching identifier. Cancellation is checked before each
 * send and each read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationModbusTcp : CommunicationModbus
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(CommunicationModbusTcp));

        /// <summary>
        /// This may be null at run time, and the request path then uses identifier 1 for every
        /// frame.
        /// </summary>
        private readonly IModbusTcpTransactionIdFactory _transactionIdFactory;

        protected override ProtocolId ProtocolId => ModbusTcp.ProtocolId;

        public CommunicationModbusTcp(IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ICommunicationClient communicationClient, Action<bool>? onDispose = null)
            : base(featureFactory, communicationClient, onDispose)
        {
            _transactionIdFactory = transactionIdFactory;
        }

        protected override async Task<IEnumerable<byte>> ProcessRequestAsync(byte modbusAddress, IModbusRequest request, CancellationToken token)
        {
            // Counts down from 1 to 0, which gives two full send/receive rounds before the final
            // exception.
            int retry = 1;
            do
            {
                token.ThrowIfCancellationRequested();

                // A missing client is reported as cancellation rather than as a connection error.
                var cc = CommunicationClient ?? throw new OperationCanceledException();
                var transactionIdFactory = _transactionIdFactory;
                var transactionId = transactionIdFactory != null ? transactionIdFactory.GetNext() : (ushort)1;
                var ipFrame = new ModbusIpFrame(transactionId, modbusAddress, request);
                try
                {
                    await cc.SendAsync(ipFrame.Frame, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200), token).ConfigureAwait(false);
                    await cc.SendAsync(ipFrame.Frame, token).ConfigureAwait(false);
                }

                // Replies with a different identifier are skipped. Counting down from 10 to 0
                // allows eleven reads in each round.
                int retryReceive = 10;
                do
                {
                    token.ThrowIfCancellationRequested();

                    var result = await cc.ReceiveAsync(token).ConfigureAwait(false);

                    // An empty reply is logged with identifier 1. It never matches, because the
                    // length check comes first.
                    var resultTransactionIdentifier = result.Length > 0 ? new ModbusIpFrame(result).TransactionIdentifier : (ushort)1;
                    if (result.Length > 0 && transactionId == resultTransactionIdentifier)
                    {
                        return ModbusIpFrame.Trim(result);
                    }

                    _logger.Warn($"Ignoring invalid transaction identifier, expected {transactionId}, " +
                       $"received {resultTransactionIdentifier}, result length {result.Length}");
                    retryReceive--;
                } 
                while (retryReceive >= 0);

                _logger.Warn($"Retrying send/receive {retry}");
                // This pause also runs after the last round, just before the exception is thrown.
                await Task.Delay(TimeSpan.FromMilliseconds(500), token).ConfigureAwait(false);
                retry--;
            } 
            while (retry >= 0);

            throw new Exception("Could not send/receive Modbus TCP request");
        }
    }
}
