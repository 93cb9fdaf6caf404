/*
 * Exposes a forwarding observable that callers can subscribe to before execution starts, then
 * connects it to the context's data-point read stream once the action runs. The queue continues
 * straight away, so the action step does not wait for the reads to finish.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("ReadParameters")]
    public class ReadParametersDeviceAction : Sentron3WLDeviceAction, IReadParametersDeviceActionInit
    {
        private IReadOnlyCollection<IPollable> _dataPoints;
        private readonly ForwardObservable<ChangedValue> _read = new ForwardObservable<ChangedValue>();
        /// <summary>
        /// This list is never read or written anywhere else in the class.
        /// </summary>
        private List<IDataPointValues> _dataPointValues = new List<IDataPointValues>();

        public ReadParametersDeviceAction(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IReadOnlyCollection<IPollable> IReadParametersDeviceActionInit.DataPoints
        {
            set => _dataPoints = value;
        }

        IObservable<ChangedValue> IReadParametersDeviceActionInit.WhenDataPointRead()
        {
            // The same forwarding instance is returned on every call, so all subscribers share the
            // stream connected in ExecuteAsync.
            return _read;
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // DataPoints is passed as set and stays null if it was never assigned.
            _read.SubscribeTo(context.WhenDataPointRead(_dataPoints));
            context.Queue.Continue();

            return Task.CompletedTask;
        }
    }
}
