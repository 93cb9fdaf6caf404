/*
 * Device action that writes a set of data point values and, if that write changed any network
 * setting, sends the command that activates the new IP settings. The values are captured when the
 * data points are added. During execution, the network data points are read before and after the
 * write and compared by raw value. Progress for each point from the write is passed to an optional
 * callback through the IProgress implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;


namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("WriteParameters")]
    public class WriteParameters : PowerCenter1000DeviceAction,
        IWriteParametersDeviceActionInit,
        IProgress<IDataPointAddress>
    {
        /// <summary>
        /// Names of the network data points compared before and after the write; only a change to
        /// one of these sends PARAM_ACTIVATE_IP_SETTINGS.
        /// </summary>
        private static readonly string[] COMMUNICATON_PARAMETERS =
        {
            "PARAM_DHCP",
            "PARAM_IP_ADDRESS",
            "PARAM_SUBNETMASK",
            "PARAM_GATEWAY",
            "PARAM_STATIC_IP_ADDRESS",
            "PARAM_STATIC_SUBNETMASK",
            "PARAM_STATIC_GATEWAY",
            "PARAM_IP_PORT_NUMBER"
        };

        private (IDataPointAddress address, object value)[] _dataPoints;
        private Action<IDataPointAddress> _progressCallback;

        public WriteParameters(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// ToArray takes the values at the moment AddRange is called, so later edits are not
        /// written unless AddRange runs again, and each call replaces the previous set.
        /// </summary>
        void IWriteParametersDeviceActionInit.AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints) =>
            _dataPoints = (this as IWriteParametersDeviceActionInit)
                .GetPropertyValues(dataPoints)
                .ToArray();

        void IWriteParametersDeviceActionInit.SetCallback(Action<IDataPointAddress> callback) =>
            _progressCallback = callback;

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            ICommunicationFeatureDataPoints dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            // Passing this as the progress object sends each written point to Report below.
            await this.RestartDeviceIfAnyCommunicationParameterChangedAsync(context, async () => await dataPointsFeature.WriteDataPointsAsync(context.Communication, _dataPoints, this, context.CancellationToken).ConfigureAwait(false)).ConfigureAwait(false);
            context.Queue.Continue();
        }

        private async Task RestartDeviceIfAnyCommunicationParameterChangedAsync(DeviceActionContext context, Func<Task> writeAction)
        {
            var feature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            IParameterSetItemInstances dataPoints = await context.Device.GetDataPointsAsync().ConfigureAwait(false);
            IDataPointAddress[] communicationDataPoints = dataPoints.GetAllItems<IDataPointAddress>()
                .Where(x => COMMUNICATON_PARAMETERS.Contains(x.Name))
                .ToArray();

            IDataPointValues communicationValuesBefore = await feature.ReadDataPointsAsync(context.Communication, communicationDataPoints, context.CancellationToken).ConfigureAwait(false);
            // The write sits between the two reads, so the comparison reflects exactly this
            // write's effect on the network settings.
            await writeAction().ConfigureAwait(false);
            IDataPointValues communicationValuesAfter = await feature.ReadDataPointsAsync(context.Communication, communicationDataPoints, context.CancellationToken).ConfigureAwait(false);

            // One differing parameter is enough; for example, a changed PARAM_IP_PORT_NUMBER alone
            // sends the activation command.
            bool anyChanged = COMMUNICATON_PARAMETERS.Any(comParameter => communicationValuesBefore.GetValue(comParameter).RawValue != communicationValuesAfter.GetValue(comParameter).RawValue);
            if (anyChanged)
            {
                IParameterSetItemInstances commands = await context.Device.GetCommandsAsync().ConfigureAwait(false);
                ICommand command = commands.Get<ICommand>("PARAM_ACTIVATE_IP_SETTINGS");

                // Sent after the whole write has finished, so it goes out once even when several
                // network values changed together.
                await feature.WriteDataPointAsync<ICommandValue>(context.Communication, command, command.GetCommandValue(false), context.CancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A null callback is allowed, in which case progress reports are dropped.
        /// </summary>
        void IProgress<IDataPointAddress>.Report(IDataPointAddress address) => _progressCallback?.Invoke(address);
    }
}
