/*
 * Starts the PAC2200 monitoring service: ExecuteAsync forwards the monitoring provider's error
 * stream, starts its connection without awaiting it, and hands the finished connection task to the
 * queue.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    [DeviceAction("StartDeviceMonitoringService")]
    public class StartDeviceMonitoringService : PAC2200DeviceAction, IStartDeviceMonitoringServiceDeviceActionInit
    {
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();

        public StartDeviceMonitoringService(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured() => _error;
        /// <summary>
        /// Breaker status and message streams are empty for this device, so both complete without
        /// emitting anything.
        /// </summary>
        IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated() => Observable.Empty<BreakerStatus>();
        IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived() => Observable.Empty<IMessageLogEntry>();
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var dataProvider = context.Device.GetService<IDeviceMonitoringDataProvider>();
            _error.SubscribeTo(dataProvider.WhenErrorOccured());
            // ExecuteAsync returns at once; the queue continues only when the connection task
            // ends, and that task is passed along.
            dataProvider.ConnectAsync(context)
                .ContinueWith(t =>
                {
                    context.Queue.Continue(t);
                }).ConfigureAwait(false);
            return Task.CompletedTask;
        }
    }
}
