/*
 * Writes a prepared set of data point values to the device in one call and passes each reported
 * address to an optional callback. AddRange turns the given addresses into address and value pairs
 * and stores them. ExecuteAsync then writes the stored pairs and passes this object as the
 * IProgress sink, so Report forwards each address to the stored callback. If AddRange is not
 * called before ExecuteAsync, the pairs stay null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("WriteParameters")]
    public class WriteParameterDeviceAction : Sentron3WLDeviceAction, IWriteParametersDeviceActionInit, IProgress<IDataPointAddress>
    {
        private (IDataPointAddress address, object value)[] _dataPoints;
        private Action<IDataPointAddress> _progressCallback;
        
        public WriteParameterDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        void IWriteParametersDeviceActionInit.AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints)
        {
            // Each call replaces the earlier pairs rather than adding to them, and ToArray keeps a
            // fixed copy of the computed values.
            _dataPoints = this.GetPropertyValues(dataPoints).ToArray();
        }

        void IWriteParametersDeviceActionInit.SetCallback(Action<IDataPointAddress> callback)
        {
            _progressCallback = callback;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            await dataPointsFeature.WriteDataPointsAsync(
                context.Communication,
                _dataPoints,
                this,
                context.CancellationToken);

            context.Queue.Continue();
        }

        void IProgress<IDataPointAddress>.Report(IDataPointAddress address)
        {
            // When no callback has been set, reported addresses are ignored.
            _progressCallback?.Invoke(address);
        }
    }
}
