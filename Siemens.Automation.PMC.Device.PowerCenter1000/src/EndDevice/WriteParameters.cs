/*
 * A device action that writes data points to the device one at a time and reports each address
 * through a caller callback. AddRange pairs each address with a value from GetPropertyValues.
 * ExecuteAsync queues a step that takes the first pair, writes it and queues itself again, until
 * the list is empty. The action passes itself as the IProgress of each write, so the feature's
 * reports reach the callback.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Device.EndDevice
{

    [DeviceAction("WriteParameters")]
    public class WriteParameters : EndDeviceDeviceAction, IWriteParametersDeviceActionInit, IProgress<IDataPointAddress>
    {

        /// <summary>
        /// Holds the pairs still to write; each step removes one.
        /// </summary>
        private (IDataPointAddress dpAddress, object newValue)[] _dataPoints;
        private Action<IDataPointAddress> _progressCallback;

        private static readonly ILog _logger = Core.Logging.Log.GetLogger(typeof(WriteParameters));

        public WriteParameters(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        void IWriteParametersDeviceActionInit.AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints)
        {
            // AddRange replaces any earlier list instead of appending to it, and it must run
            // before the action executes, because the array is created only here.
            _dataPoints = this.GetPropertyValues(dataPoints).ToArray();
        }

        void IWriteParametersDeviceActionInit.SetCallback(Action<IDataPointAddress> callback)
        {
            _progressCallback = callback;
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            context.Queue.Insert(SendDatapointAsync);
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        void IProgress<IDataPointAddress>.Report(IDataPointAddress address)
        {
		    // When no callback is set, reports are dropped.
		    _progressCallback?.Invoke(address);
        }

        private async Task SendDatapointAsync(DeviceActionContext context)
        {
            if (_dataPoints.Length > 0)
            {
                // For example, three pairs send the first now and leave two; after three steps the
                // length is 0 and the step only continues the queue.
                var toSend = _dataPoints.Take(1).ToArray();
                _dataPoints = _dataPoints.Skip(1).ToArray();

				var feature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
                try
                {
                    _logger.Warn("Datapoint to write: " + toSend.First().dpAddress.Name);
                    
                    // Passing this as the progress routes each written address to Report.
                    await feature.WriteDataPointsAsync(context.Communication, toSend, this, context.CancellationToken).ConfigureAwait(false);
                }
                catch (ModbusException)
                {
                    // Only ModbusException is caught: the failed point is logged and not retried,
                    // and the next point is still queued, while other exceptions propagate.
                    _logger.Warn("Datapoint could not be written: " + toSend.First().dpAddress.Name);
                }


                // The step is inserted before Continue, so the next point is written before
                // anything else in the queue.
                context.Queue.Insert(SendDatapointAsync);
            }
            context.Queue.Continue();
        }
    }
}
