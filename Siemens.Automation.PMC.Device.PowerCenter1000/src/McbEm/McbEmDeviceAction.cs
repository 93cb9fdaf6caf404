/*
 * Actions for McbEm devices. The default action validates by queuing a connection check and then a
 * configuration check. ResetEnergyCounters inherits that validation and, when it runs, writes one
 * command data point to clear the device's energy counters.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.McbEm
{
    [DeviceAction("Default")]
    public class McbEmDeviceAction : EndDeviceDeviceAction
    {
        public McbEmDeviceAction(IDeviceActionEnvironment environment) : base(environment) { }

        protected override Task DeviceValidationAsync(DeviceActionContext context)
        {
            // Both checks are placed on the action queue in this order and are not awaited here,
            // so this method finishes at once and the checks run as later queue steps.
            context.Queue.Insert(
                ValidateCanConnect,
                ValidateConfiguration
                );
            context.Queue.Continue();
            return Task.CompletedTask;
        }
    }

    [DeviceAction("ResetEnergyCounters")]
    public class ResetEnergyCounters : McbEmDeviceAction, IDeviceActionInit
    {
        public ResetEnergyCounters(IDeviceActionEnvironment environment) : base(environment) { }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var commands = await ((IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
            // The command definition comes from the device's parameter set, and its write value
            // comes from GetCommandValue with no argument.
            var commandReset = commands.Get<ICommand>("CMD_RESET_ENERGY_COUNTER");

            await dataPointsFeature.WriteDataPointAsync(context.Communication, commandReset, commandReset.GetCommandValue(), context.CancellationToken).ConfigureAwait(false);
            // The queue moves on only after the write has completed, so an exception from the
            // write stops the action here.
            context.Queue.Continue();
        }
    }
}
