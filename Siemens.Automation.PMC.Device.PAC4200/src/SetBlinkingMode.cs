/*
 * Makes the device blink by writing the SetBlinkingMode command as true about once per second
 * until either a stop token or the context token is cancelled, and then writes false once.
 * ExecuteAsync resolves the data-point feature and the command, keeps them in fields for the
 * repeating step, and queues the first send. Each send re-inserts itself into the action queue
 * from a timer continuation, so the queue waits between writes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC4200 {
    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : PAC4200DeviceAction, ISetBlinkingModeDeviceActionInit {
        #region Private definitions
        private CancellationToken _token;
        private ICommand _command;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;
        #endregion

        #region Construction and Destruction
        public SetBlinkingMode(IDeviceActionEnvironment environment) : base(environment) { }
        #endregion

        protected override async Task ExecuteAsync(DeviceActionContext context) {
            // Without a caller token, a source that cancels itself after one second is used. The
            // first write then sends true, and the re-run after the one-second delay usually finds
            // the token cancelled and writes false.
            if (_token == CancellationToken.None) {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }
            
            var dataPointsFeature =
                await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            _dataPointsFeature = dataPointsFeature;
            
            var commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>("SetBlinkingMode");
            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context) {
            // Only the self-created timeout source is disposed; a token passed in by the caller
            // belongs to its own source.
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        #region ISetBlinkingModeDeviceActionInit
        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken {
            set {
                _token = value;
            }
        }
        #endregion

        private async Task SendBlinkingCommandAsync(DeviceActionContext context) {
            // Either cancellation, the caller's stop token or the context's token, ends the loop
            // on the next pass.
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested) {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command,
                        _command.GetCommandValue(true), context.CancellationToken)
                    .ConfigureAwait(false);
                // The delay is not awaited; the repeat is queued later from a timer continuation,
                // which then lets the queue go on.
                Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith((t) => {
                    context.Queue.Insert(SendBlinkingCommandAsync);
                    context.Queue.Continue();
                });
                return;
            } else {
                // Writing false switches blinking off before the queue is allowed to move on.
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(false),
                    context.CancellationToken)
                  .ConfigureAwait(false);
            }
            context.Queue.Continue();
        }
    }
}
