/*
 * Device action that writes a set of data-point values to the device. AddRange, called before
 * execution, pairs each address with its value through the interface's GetPropertyValues.
 * Execution passes those pairs to the data-point communication feature with this action as the
 * progress sink, which forwards each reported address to the optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("WriteParameters")]
    public class WriteParameterDeviceAction : PAC3100DeviceAction, IWriteParametersDeviceActionInit, IProgress<IDataPointAddress>
    {
        Action<IDataPointAddress> _progressCallback;
        (IDataPointAddress, object)[] _dataPoints;

        public WriteParameterDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        void IWriteParametersDeviceActionInit.AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints)
        {
            // ToArray fixes the pairs at the time of this call, and a later AddRange replaces them
            // rather than appending.
            _dataPoints = ((IWriteParametersDeviceActionInit)this).GetPropertyValues(dataPoints).ToArray();
        }

        void IWriteParametersDeviceActionInit.SetCallback(Action<IDataPointAddress> callback)
        {
            _progressCallback = callback;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var features = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            await features.WriteDataPointsAsync(context.Communication, _dataPoints, this, context.CancellationToken).ConfigureAwait(false);
            context.Queue.Continue();
        }

        void IProgress<IDataPointAddress>.Report(IDataPointAddress address)
        {
            // The callback is optional; when none is set, progress reports are dropped.
            _progressCallback?.Invoke(address);
        }
    }
}
