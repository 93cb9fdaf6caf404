/*
 * Writes data-point registers on devices that can answer a write with a busy or a
 * pending-acknowledge exception. WriteRegisterAsync first resends while the device reports busy.
 * If the last response is still an exception, it either rethrows it or, when the device is waiting
 * for an acknowledge, polls the acknowledge data point until it leaves the Running state. In that
 * case the acknowledge data point is reset afterwards. Subclasses choose which data point that is
 * through GetDelayedAcknowledgeDataPointAddressAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public abstract class CommunicationFeatureDataPointsDelayedAcknowledge : CommunicationFeatureDataPoints
    {
        /// <summary>
        /// Payload written by ResetAcknowledgeRegisterAsync to the acknowledge data point; one
        /// static array is shared by every instance.
        /// </summary>
        private static readonly byte[] _resetAcknowledgeCommand = new byte[4];

        public CommunicationFeatureDataPointsDelayedAcknowledge(IDevice device, IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone) : base(device, structureFactory, systemTimeZone) { }

        /// <summary>
        /// Busy budget: 10 s spent in 200 ms steps gives at most 50 sends, because the loop ends
        /// once the 50th delay brings retryTime to zero. The last response may therefore still be a
        /// busy one.
        /// </summary>
        protected override async Task WriteRegisterAsync(ICommunicationModbus modbus, IDataPointAddress dataPointAddress, byte[] bytes, CancellationToken token)
        {
            var retryTime = TimeSpan.FromSeconds(10);
            var retryInterval = TimeSpan.FromMilliseconds(200);

            ModbusResponse response;

            do
            {
                response = await SendModbusRequestAsync(dataPointAddress, modbus, bytes, token).ConfigureAwait(false);
                // Any response other than busy, whether success or exception, ends the resend loop
                // at once.
                if (!response.SlaveIsBusy) { break; }
                // The delay observes the caller's token, so cancelling stops the resends by
                // throwing out of this method.
                await Task.Delay(retryInterval, token).ConfigureAwait(false);

                retryTime -= retryInterval;
            } while (retryTime > TimeSpan.Zero);

            // A response that is not an exception means the write is complete and nothing more is
            // done.
            if (response.IsException)
            {
                // Only the waiting-for-acknowledge exception leads to polling; any other exception
                // is rethrown as received.
                if (!response.WaitingForAcknowledge) { throw response.ModbusException; }

                var deviceAddress = await dataPointAddress.GetDeviceAddressAsync().ConfigureAwait(false);

                try
                {
                    // If polling ends without Success, the original write exception is rethrown
                    // rather than the acknowledge status.
                    if (!await WaitForAcknowledgeFinishAsync(modbus, deviceAddress, token).ConfigureAwait(false)) { throw response.ModbusException; }
                }
                finally
                {
                    // Runs in finally with CancellationToken.None, so the reset is still sent when
                    // waiting failed, timed out or was cancelled.
                    await ResetAcknowledgeRegisterAsync(modbus, deviceAddress, CancellationToken.None).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Overridable send step; the default uses the try-variant write, whose ModbusResponse
        /// WriteRegisterAsync inspects for busy and exception flags.
        /// </summary>
        protected virtual async Task<ModbusResponse> SendModbusRequestAsync(IDataPointAddress dataPointAddress, ICommunicationModbus modbus, byte[] bytes, CancellationToken token)
        {
            return await modbus.TryWriteMultipleRegistersAsync((await dataPointAddress.GetModbusAddressAsync().ConfigureAwait(false)), dataPointAddress.RegisterAddress, dataPointAddress.RegisterCount, bytes, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Looks the acknowledge data point up again and writes the shared reset payload to it,
        /// using the register count of that address.
        /// </summary>
        private async Task ResetAcknowledgeRegisterAsync(ICommunicationModbus modbus, IDeviceAddress deviceAddress, CancellationToken token)
        {
            var address = await GetDelayedAcknowledgeDataPointAddressAsync().ConfigureAwait(false);
            await modbus.WriteMultipleRegistersAsync(deviceAddress.ToModbusAddress(), address.RegisterAddress, address.RegisterCount, _resetAcknowledgeCommand, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns true only on Success. Running waits 200 ms and polls again within a 25 s budget,
        /// which allows up to 125 polls. Any other status returns false at once, and an exhausted
        /// budget also returns false.
        /// </summary>
        private async Task<bool> WaitForAcknowledgeFinishAsync(ICommunicationModbus modbus, IDeviceAddress deviceAddress, CancellationToken token)
        {
            var retryTime = TimeSpan.FromSeconds(25);
            var retryInterval = TimeSpan.FromMilliseconds(200);

            do
            {
                // The address is fetched again from the subclass on every poll.
                var address = await GetDelayedAcknowledgeDataPointAddressAsync().ConfigureAwait(false);
                var commandBytes =
                    await modbus.ReadHoldingRegistersAsync(deviceAddress.ToModbusAddress(), address.RegisterAddress, address.RegisterCount, token).ConfigureAwait(false);
                var structure = StructureFactory.Create<DelayedAcknowledgeCommandStatus>(commandBytes);

                switch (structure.Status)
                {
                    case DelayedAcknowledgeStatus.Running:
                        await Task.Delay(retryInterval, token).ConfigureAwait(false);
                        retryTime -= retryInterval; break;
                    case DelayedAcknowledgeStatus.Success:
                        return true;
                    default: return false;
                }
            } while (retryTime > TimeSpan.Zero);

            return false;
        }

        /// <summary>
        /// Subclasses supply the data point that holds the delayed-acknowledge status; it is both
        /// polled and reset.
        /// </summary>
        protected abstract Task<IDataPointAddress> GetDelayedAcknowledgeDataPointAddressAsync();
    }
}
