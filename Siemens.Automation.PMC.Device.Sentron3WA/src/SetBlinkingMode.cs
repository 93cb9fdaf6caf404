/*
 * Sends a blink command to the device about once a second until a stop token or the action's own
 * cancellation fires. ExecuteAsync resolves the data point feature and the command, then queues
 * the send step. Each send re-queues itself from a delayed continuation, and FinalizeAsync
 * disposes the fallback token source. A stop token set through the init interface before
 * ExecuteAsync replaces the one-second fallback.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    using Siemens.Automation.PMC.Core;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.ParameterSet;
    using Siemens.Automation.PMC.Core.Project;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : Sentron3WADeviceAction, ISetBlinkingModeDeviceActionInit
    {
        private CancellationToken _token = CancellationToken.None;
        private ICommand _command;
        private IDataPointAddress _commandAddress;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            if (_token == CancellationToken.None)
            {
                // When no token was injected, this source cancels itself after one second, so
                // blinking ends without outside help. It is created only on this path and disposed
                // in FinalizeAsync.
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }

            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            IParameterSetItemInstances commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>(nameof(SetBlinkingMode));
            _commandAddress = _command;

            context.Queue.Insert(this.SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set => _token = value; }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _commandAddress, _command.GetCommandValue(true), context.CancellationToken).ConfigureAwait(false);
                // This continuation runs whether or not cancellation has occurred. The method
                // returns without calling Continue, so the queue waits for the next step to be
                // inserted, and only the checks at the top end the loop.
                Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t =>
                {
                    context.Queue.Insert(this.SendBlinkingCommandAsync);
                    context.Queue.Continue();
                });
                return;
            }

            // A cancelled run still lets the queue proceed.
            context.Queue.Continue();
        }
    }
}
