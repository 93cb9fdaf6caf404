/*
 * Makes the PAC2200 blink by writing the SetBlinkingMode command value true about once a second
 * until a stop token or the action's token is cancelled, then writes false. ExecuteAsync resolves
 * the data-point feature and the command and queues the first send; each send step queues the next
 * after a delay, and only the final step calls Continue.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PAC2200
{
	[DeviceAction("SetBlinkingMode")]
	public class SetBlinkingMode: PAC2200DeviceAction, ISetBlinkingModeDeviceActionInit
	{
        /// <summary>
        /// Stays CancellationToken.None unless the caller sets StopBlinkingToken through the init
        /// interface.
        /// </summary>
        private CancellationToken _token = CancellationToken.None;
        private ICommand _command;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // With no caller token, a one-second timeout source is created, so blinking stops
            // after about a second.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }

            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>("SetBlinkingMode");

            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // Disposes the timeout source if one was made; with a caller token _cts stays null.
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set { _token = value; } }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            // Both tokens are checked on each pass: with the one-second default, the first pass
            // writes true and the pass about a second later finds the token cancelled and writes
            // false.
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync<ICommandValue>(context.Communication, _command, _command.GetCommandValue(true), context.CancellationToken).ConfigureAwait(false);
                // Not awaited: the next send is inserted into the queue about 1 second later,
                // and the queue continues then.
                Task.Delay(TimeSpan.FromSeconds(1))
                    .ContinueWith(t =>
                    {
                        context.Queue.Insert(SendBlinkingCommandAsync);
                        context.Queue.Continue();
                    });
                return;
            }
            else
            {
                await _dataPointsFeature.WriteDataPointAsync<ICommandValue>(context.Communication, _command, _command.GetCommandValue(false), context.CancellationToken).ConfigureAwait(false);
            }
            context.Queue.Continue();
        }
    }
}
