/*
 * Makes the device blink by writing its SetBlinkingMode command about once a second until a stop
 * token or the action's own token is cancelled. Validation first checks whether the device answers
 * only at ModbusAddress.Device, which is treated as bootloader mode. In that mode base validation
 * is skipped and the command is sent to that address. ExecuteAsync resolves the command and its
 * address, then queues SendBlinkingCommandAsync, which reschedules itself after each write.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : COMx00DeviceAction
                                 , ISetBlinkingModeDeviceActionInit
    {
        /// <summary>
        /// This flag is set only in DeviceValidationAsync and read in ExecuteAsync, so validation
        /// must run first for a bootloader device to be addressed correctly.
        /// </summary>
        private bool _isInBootloaderMode;
        private CancellationToken _token;
        private ICommand _command;
        private IDataPointAddress _commandAddress;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override async Task DeviceValidationAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var channels = await context.Device.GetChannelsAsync().ConfigureAwait(false);

            var globalState = channels.Get<IDataPointAddress>("BDS_GLOBAL_STATE");
            var values = await dataPointsFeature.ReadDataPointsAsync(context.Communication, new[] { globalState }, context.CancellationToken).ConfigureAwait(false);
            if (!values.HasValue("BDS_GLOBAL_STATE"))
            {
                // If the global state has no value at its usual address, the same data point is
                // read again at ModbusAddress.Device, and a value there marks bootloader mode.
                globalState = new DataPointAddress(globalState, ModbusAddress.Device);
                values = await dataPointsFeature.ReadDataPointsAsync(context.Communication, new[] { globalState }, context.CancellationToken).ConfigureAwait(false);
                if (values.HasValue("BDS_GLOBAL_STATE"))
                {
                    _isInBootloaderMode = true;
                }
            }

            if (_isInBootloaderMode)
            {
                // In bootloader mode the base device validation is skipped, and the queue simply
                // continues.
                context.Queue.Continue();
            }
            else
            {
                await base.DeviceValidationAsync(context);
            }
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // No stop token was supplied, so _token still holds its default, which equals
            // CancellationToken.None. A source that cancels itself after one second then bounds
            // the loop. Example: the first write goes out at once, the next check comes a second
            // later, and by then the token is normally cancelled.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }

            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            var commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>("SetBlinkingMode");
            _commandAddress = _command;
            if (_isInBootloaderMode)
            {
                _commandAddress = new DataPointAddress(_command, ModbusAddress.Device);
            }

            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // Only the source created here is disposed; a token supplied from outside is left
            // alone.
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set { _token = value; } }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            if (!context.CancellationToken.IsCancellationRequested
                && !_token.IsCancellationRequested)
            {
                // Both tokens are checked before writing, but the write itself is cancelled only
                // by the action's token.
                await _dataPointsFeature.WriteDataPointAsync(
                    context.Communication, _commandAddress, _command.GetCommandValue(), context.CancellationToken).ConfigureAwait(false);

                // The delay is not awaited; the next send is inserted later from another thread,
                // and the queue continues then.
                Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t =>
                {
                    context.Queue.Insert(SendBlinkingCommandAsync);
                    context.Queue.Continue();
                });
                return;
            }

            // Once either token is cancelled, no further send is inserted and the queue moves on,
            // which ends the loop.
            context.Queue.Continue();
        }
    }
}
