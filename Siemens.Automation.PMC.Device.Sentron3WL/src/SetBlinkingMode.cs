/*
 * Writes the SetBlinkingMode command with value true to the device about once a second, until
 * either the action's token or a stop token is cancelled. ExecuteAsync stores the data point
 * feature and the command in fields and queues the first send. Each send then queues the next one
 * after a one-second delay. A caller can supply the stop token through the init interface; without
 * one, a source that cancels itself after one second is created, and FinalizeAsync disposes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : Sentron3WLDeviceAction, ISetBlinkingModeDeviceActionInit
    {
        /// <summary>
        /// Stop signal checked before every send; it stays CancellationToken.None until the init
        /// setter or ExecuteAsync assigns it.
        /// </summary>
        private CancellationToken _token;
        private ICommand _command;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // With no token supplied, blinking stops once the one-second source has cancelled.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1d));
                _token = _cts.Token;
            }

            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var commands = await(( IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>(nameof(ParameterSet.Commands.SetBlinkingMode));
            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }


        /// <summary>
        /// Must be set before ExecuteAsync runs for it to replace the one-second default.
        /// </summary>
        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken
        {
            set => _token = value;
        }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            // Once either token is cancelled, no further send is queued and the queue moves on
            // normally.
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, 
                    _command, _command.GetCommandValue(true), context.CancellationToken)
                    .ConfigureAwait(false);
                // The delay is not awaited: the next send is inserted about one second later, and
                // Continue runs then.
                Task.Delay(TimeSpan.FromSeconds(1d)).ContinueWith(t =>
                {
                    context.Queue.Insert(SendBlinkingCommandAsync);
                    context.Queue.Continue();
                });
                return;
            }

            context.Queue.Continue();
        }
    }
}
