/*
 * Extends Modbus TCP communication with the data-log reading of the POWERCENTER 1000.
 * ReadDataLogAsync sends a read-data-log request and repeats it while the device reports busy. A
 * normal reply is cut to the requested record count, while an Acknowledge exception switches to a
 * delayed path. That path polls a status register until it reports success or failure, reads a
 * result register, decodes it like a direct reply, and afterwards writes zeros back to the status
 * register in every case. Both register locations are looked up once from the device type's
 * parameter set and cached in instance fields.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class CommunicationModbusTcpPowerCenter1000 : CommunicationModbusTcp
    {
        /// <summary>
        /// Cached status and result register locations; null until the matching getter first loads
        /// them from the parameter set, then reused for every later call on this instance.
        /// </summary>
        private DataPoint _logDelayedAcknowledgeStatusDataPointAddress;
        private DataPoint _logDelayedAcknowledgeResultDataPointAddress;

        public CommunicationModbusTcpPowerCenter1000(IModbusTcpTransactionIdFactory transactionIdFactory, ICommunicationFeatureFactory featureFactory, ICommunicationClient communicationClient, Action<bool> onDispose = null)
            : base(transactionIdFactory, featureFactory, communicationClient, onDispose)
        {
        }

        /// <summary>
        /// Returns the OID to request next and the raw record payloads, or null records when
        /// nothing new arrived.
        /// </summary>
        protected override async Task<(uint oid, byte[][] Records)> ReadDataLogAsync(byte modbusAddress, DataLogId dataLogIdentifier, uint startOid, byte numberOfRecords, CancellationToken token)
        {
            var request = new ReadDataLogRequest(dataLogIdentifier, startOid, numberOfRecords);
            var response = await SendReadDataLogRequestAsync(modbusAddress, token, request).ConfigureAwait(false);

            if (response.IsException)
            {
                // Any exception code other than Acknowledge, including a ServerDeviceBusy still
                // present after all retries, is raised to the caller.
                if (response.ExceptionCode != ModbusExceptionCode.Acknowledge)
                {
                    throw new ModbusException(modbusAddress, response, request);
                }
                return await DelayedAcknowledgeExceptionIsReceived(startOid, numberOfRecords, modbusAddress, token, response, request).ConfigureAwait(false);
            }

            return CreateLogEntries(startOid, numberOfRecords, response);
        }

        private async Task<ReadDataLogRequest.Return> SendReadDataLogRequestAsync(byte modbusAddress, CancellationToken token, ReadDataLogRequest request)
        {
            // Up to 10 attempts with a one-second pause after each busy reply, so a device that
            // stays busy gets about ten seconds; the last busy reply is then returned for the
            // caller to reject.
            const int retryCount = 10;
            ReadDataLogRequest.Return returnValue = default(ReadDataLogRequest.Return);
            for (var i = 0; i < retryCount; ++i)
            {
                var returnValueData = await ProcessAsync(modbusAddress, request, token).ConfigureAwait(false);
                returnValue = ReadDataLogRequest.Parse(returnValueData);

                if (returnValue.IsException)
                {
                    if (returnValue.ExceptionCode == ModbusExceptionCode.ServerDeviceBusy)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1), token).ConfigureAwait(false);
                        continue;
                    }

                    // Other exception codes, such as Acknowledge, go straight back for
                    // ReadDataLogAsync to handle.
                    return returnValue;
                }

                return returnValue;
            }

            return returnValue;
        }

        private async Task<(uint OidOfNextLogRecordOnDevice, byte[][] LogEntries)> DelayedAcknowledgeExceptionIsReceived(uint startOid,
            byte numberOfRecords,
            byte modbusAddress,
            CancellationToken token,
            ReadDataLogRequest.Return responseForOriginalRequest,
            ReadDataLogRequest request)
        {
            try
            {
                // False means the device reported Idle or Failure, or never finished in time, so
                // the original Acknowledge reply is raised as the error.
                if (!await WaitForAcknowledgeFinishAsync(modbusAddress, token).ConfigureAwait(false))
                {
                    throw new ModbusException(modbusAddress, responseForOriginalRequest, request);
                }

                var logDelayedAcknowledgeResultDataPointAddress = await GetDelayedAcknowledgeResultDataPointAddressAsync().ConfigureAwait(false);

                // The result register holds the same layout as a direct data-log reply, so it is
                // wrapped in ReadDataLogRequest.Return and goes through the same trimming.
                var response = await ((ICommunicationModbus)this).ReadHoldingRegistersAsync(modbusAddress, logDelayedAcknowledgeResultDataPointAddress.RegisterAddress, logDelayedAcknowledgeResultDataPointAddress.RegisterCount, token).ConfigureAwait(false);
                return CreateLogEntries(startOid, numberOfRecords, new ReadDataLogRequest.Return(response.Bytes));
            }
            finally
            {
                // Runs on success and on every exception; CancellationToken.None keeps the reset
                // from being skipped when the caller's token is already cancelled.
                await ResetAcknowledgeRegisterAsync(modbusAddress, CancellationToken.None).ConfigureAwait(false);
            }
        }

        private static (uint OidOfNextLogRecordOnDevice, byte[][] LogEntries) CreateLogEntries(uint startOid, byte numberOfRecords, ReadDataLogRequest.Return returnValue)
        {
            // No records, or a first OID below the one asked for, leaves the position unchanged so
            // the same start OID is requested again.
            if (returnValue.NumberOfRecords == 0 || returnValue.OidOfFirstRecord < startOid)
            {
                return (startOid, null);
            }

            // Example: startOid 50, 10 wanted, device returns 20 records from OID 50, so ten are
            // kept and 60 is returned; with 3 records from OID 55 the result is 58, following the
            // device's first OID rather than startOid.
            var newRecords = Math.Min((int)returnValue.NumberOfRecords, numberOfRecords);

            var logEntries = returnValue.Records
                .Take(newRecords)
                .Select(x => x.RecordData)
                .ToArray();

            // Take yields fewer than newRecords if Records is shorter than NumberOfRecords claims;
            // an empty result is treated like no data.
            if (logEntries.Length == 0)
            {
                return (startOid, null);
            }

            return (returnValue.OidOfFirstRecord + (uint)newRecords, logEntries);
        }

        private async Task<bool> WaitForAcknowledgeFinishAsync(byte modbusAddress, CancellationToken token)
        {
            // The loop makes at most 100 polls; with a 300 ms pause after each InProgress reply,
            // that is roughly 30 seconds of waiting before giving up with false.
            var retryCount = 100;
            do
            {
                var statusAddress = await GetDelayedAcknowledgeStatusDataPointAddressAsync().ConfigureAwait(false);
                var request = new ReadHoldingRegistersRequest(statusAddress.RegisterAddress, statusAddress.RegisterCount);
                var responseData = await ProcessAsync(modbusAddress, request, token).ConfigureAwait(false);
                var returnValue = ReadHoldingRegistersRequest.Parse(responseData);
                // A Modbus exception while polling propagates, and the caller's finally block
                // still resets the register.
                returnValue.ThrowIfException(modbusAddress, request);

                // The first register, read big-endian, is the status code.
                var responseStatus = (DelayedAcknowledgeStatus)new BigEndianByteArray(returnValue.Bytes).ToUShort(0);

                switch (responseStatus)
                {
                    case DelayedAcknowledgeStatus.Idle:
                    case DelayedAcknowledgeStatus.Failure:
                        return false;
                    case DelayedAcknowledgeStatus.InProgress:
                        await Task.Delay(TimeSpan.FromMilliseconds(300), token).ConfigureAwait(false);
                        break;
                    case DelayedAcknowledgeStatus.Success:
                        return true;
                    default:
                        // A status value outside 0 to 3 is an error rather than a reason to keep
                        // polling.
                        throw new ArgumentOutOfRangeException();
                }
            }
            while (--retryCount > 0);
            return false;
        }

        /// <summary>
        /// Two zero bytes, the same value the polling loop decodes as Idle.
        /// </summary>
        private static readonly byte[] _resetAcknowledgeCommand = new byte[2]; // Attention: Initialized with zero!

        private async Task ResetAcknowledgeRegisterAsync(byte modbusAddress, CancellationToken token)
        {
            var acknowledgeResetAddress = await GetDelayedAcknowledgeStatusDataPointAddressAsync().ConfigureAwait(false);

            await ((ICommunicationModbus)this).WriteMultipleRegistersAsync(modbusAddress, acknowledgeResetAddress.RegisterAddress, acknowledgeResetAddress.RegisterCount, _resetAcknowledgeCommand, token).ConfigureAwait(false);
        }

        private async Task<DataPoint> GetDelayedAcknowledgeStatusDataPointAddressAsync()
        {
            if (_logDelayedAcknowledgeStatusDataPointAddress == null)
            {
                // Looked up through the static device type, so the location is the same for every
                // instance.
                var parameterSet = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
                _logDelayedAcknowledgeStatusDataPointAddress = parameterSet.PropertyTree.Get<DataPoint>("PARAM_DELAYED_ACKNOWLEDGE_READ_LOG_STATUS");
            }

            return _logDelayedAcknowledgeStatusDataPointAddress;
        }

        private async Task<DataPoint> GetDelayedAcknowledgeResultDataPointAddressAsync()
        {
            if (_logDelayedAcknowledgeResultDataPointAddress == null)
            {
                var parameterSet = await PowerCenter1000.TypeId.GetParameterSetAsync().ConfigureAwait(false);
                _logDelayedAcknowledgeResultDataPointAddress = parameterSet.PropertyTree.Get<DataPoint>("PARAM_DELAYED_ACKNOWLEDGE_RESPONSE_LOG");
            }

            return _logDelayedAcknowledgeResultDataPointAddress;
        }

        private enum DelayedAcknowledgeStatus
        {
            Idle = 0,
            InProgress = 1,
            Success = 2,
            Failure = 3,
        }
    }
}
