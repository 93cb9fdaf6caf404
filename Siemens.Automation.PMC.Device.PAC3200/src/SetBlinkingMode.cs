using System;
using System.Threading;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents SetBlinkingMode device action.
    /// </summary>
    [DeviceAction(DeviceActionName.SetBlinkingMode)]
    public class SetBlinkingMode : PAC3200DeviceAction, ISetBlinkingModeDeviceActionInit
    {
        private CancellationToken _token;
        private ICommand? _command;
        private ICommunicationFeatureDataPoints? _dataPointsFeature ;
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Initializes a new instance of the <see cref="SetBlinkingMode"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public SetBlinkingMode(IDeviceActionEnvironment environment)
            : base(environment)
        { }

        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // With no stop token supplied, blinking stops by itself after one second through a
            // timeout source owned by this action.
            if (_token == CancellationToken.None)
            {
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
                _token = _cts.Token;
            }

            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            _dataPointsFeature = dataPointsFeature;
            var commands = await ((IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
            _command = commands.Get<ICommand>("SetBlinkingMode");

            context.Queue.Insert(SendBlinkingCommandAsync);
            context.Queue.Continue();
        }

        /// <summary>
        /// Releases all allocated resources associated with this instance of the device action.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // The source is disposed only if this action created it; a caller-supplied token is
            // left to its owner.
            _cts?.Dispose();
            return base.FinalizeAsync(context);
        }

        #region ISetBlinkingModeDeviceActionInit

        /// <summary>
        /// A caller-supplied token replaces the default. It must be set before execution, or the
        /// one-second default is created.
        /// </summary>
        CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken { set => _token = value; }
        #endregion ISetBlinkingModeDeviceActionInit

        private async Task SendBlinkingCommandAsync(DeviceActionContext context)
        {
            // Once cancelled, a single "off" value is written and no further step is scheduled,
            // which ends the loop.
            if (context.CancellationToken.IsCancellationRequested || _token.IsCancellationRequested)
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(false), context.CancellationToken).ConfigureAwait(false);
            }
            else
            {
                await _dataPointsFeature.WriteDataPointAsync(context.Communication, _command, _command.GetCommandValue(true), context.CancellationToken).ConfigureAwait(false);
                // The delay is not awaited. The next write is queued one second later, and
                // Continue runs then.
                Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith((t) =>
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
