/*
 * A device action that resets the energy counters. It gets the data-points feature, looks up the
 * CMD_RESET_ENERGY_COUNTER command in the device's command set, writes that command's value over
 * the context's communication and then continues the action queue.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.AfddEm
{
    [DeviceAction("ResetEnergyCounters")]
    public class ResetEnergyCounters : AfddEmDeviceAction, IDeviceActionInit
    {
        public ResetEnergyCounters(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            // The cast throws InvalidCastException if context.Device does not implement
            // IParameterSetContainer.
            var command = (await ((Core.ParameterSet.IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false)).Get<Core.ParameterSet.ICommand>(ParameterSet.CommandName.CMD_RESET_ENERGY_COUNTER);

            await dataPointsFeature.WriteDataPointAsync(context.Communication,
                                                        command,
                                                        command.GetCommandValue(),
                                                        context.CancellationToken).ConfigureAwait(false);

            // This line is reached only after the write completes. If the write throws or is
            // cancelled, the queue is not continued here.
            context.Queue.Continue();
        }
    }
}
