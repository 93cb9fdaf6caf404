/*
 * A device action that makes the device blink by writing the SetBlinkingMode command with true
 * about once per second. It keeps going until either the context token or the stop token is
 * cancelled, then writes false once. ExecuteAsync resolves the data point feature and the command
 * and queues the first step; each step re-queues itself from a delayed continuation. Without a
 * caller-supplied StopBlinkingToken, a one-second timeout token is used.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    [DeviceAction("SetBlinkingMode")]
    public class SetBlinkingMode : EndDeviceDeviceAction, ISetBlinkingModeDeviceActionInit
    {
        private CancellationToken _token;
        private ICommand _command;
        private ICommunicationFeatureDataPoints _dataPointsFeature;
        private CancellationTokenSource _cts;

        public SetBlinkingMode(IDeviceActionEnvironment environment)
            : base(environment)
        {

        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // CancellationToken.None means no StopBlinkingToken was set. The fallback cancels
            // after one second, so the first step writes true, and the step queued about a second
            // later usually finds the token cancelled and writes false.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1.0d));
                _token = _cts.Token;
            }
            
            _dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var commands = await ((IParameterSetContainer) context.Device).GetCommandsAsync().ConfigureAwait(false);
            // The feature and command are resolved once here and reused by every step.
            _command = commands.Get<ICommand>("SetBlinkingMode");

            
            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // _cts exists only when the one-second fallback was created.
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            // Cancelling either the context or the stop token ends the blinking.
            if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(true), context.CancellationToken).ConfigureAwait(false);
                // The delay is not awaited; the next blink step is inserted into the queue about
                // one second later from another thread, and Continue runs then.
                Task.Delay(TimeSpan.FromSeconds(1.0d)).ContinueWith((t =>
                { 
                    context.Queue.Insert(SendBlinkingCommandAsync);
                    context.Queue.Continue();
                }));
                return;
            }
            else
            {
                // The final write of false switches blinking off before the queue continues.
                await _dataPointsFeature .WriteDataPointAsync(context.Communication, _command, 
                    _command.GetCommandValue(false), context.CancellationToken).ConfigureAwait(false);

            }
            context.Queue.Continue();
        }

        /// <summary>
        /// Setting this before ExecuteAsync runs replaces the one-second fallback with the caller's
        /// token.
        /// </summary>
        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set => _token = value; }
    }
}
