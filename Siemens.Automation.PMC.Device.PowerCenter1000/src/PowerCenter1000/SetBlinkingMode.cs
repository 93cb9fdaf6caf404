/*
 * Makes the device blink by writing SetBlinkingMode with true, waiting one second, and queuing the
 * next write until a stop is seen, then writing false once. The stop comes from a token supplied
 * through ISetBlinkingModeDeviceActionInit. If none was supplied, it comes from a one-second
 * timeout the action creates. ExecuteAsync stores the feature and command in fields for the
 * repeated send steps, and FinalizeAsync disposes the self-created token source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : PowerCenter1000DeviceAction, ISetBlinkingModeDeviceActionInit
    {
        private CancellationToken _token;
        private ICommand _command;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // An unset token still equals CancellationToken.None. The timeout starts here, so
            // usually one true write happens before the next step, about a second later, sees the
            // cancellation and writes false.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }

            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var commands = await ((IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>("SetBlinkingMode");

            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        /// <summary>
        /// This must be assigned before ExecuteAsync runs for the external token to replace the
        /// one-second timeout.
        /// </summary>
        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set => _token = value; }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            // Both tokens are checked only when a send step runs, so a stop takes effect at the
            // next step, up to about one second later.
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(true), context.CancellationToken).ConfigureAwait(false);
                // The delay is not awaited, so the step finishes now and the next send is queued
                // later from another thread, which then continues the queue.
                Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t =>
                {
                    context.Queue.Insert(SendBlinkingCommandAsync);
                    context.Queue.Continue();
                });
                return;
            }
            else
            {
                // Writing false switches blinking off before the queue moves on.
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(false), context.CancellationToken).ConfigureAwait(false);
            }
            context.Queue.Continue();
        }
    }
}
