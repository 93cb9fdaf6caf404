/*
 * Device action that starts the device monitoring data provider. Only connection errors are
 * forwarded from the provider. The breaker-status and message-log streams are empty observables
 * that complete without emitting any values.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using JetBrains.Annotations;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("StartDeviceMonitoringService")]
    public class StartDeviceMonitoringService : PAC3100DeviceAction, IStartDeviceMonitoringServiceDeviceActionInit
    {
        readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();

        public StartDeviceMonitoringService(IDeviceActionEnvironment environment) : base(environment)
        { }

        IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured() => _error;
        IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated() => Observable.Empty<BreakerStatus>();
        IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived() => Observable.Empty<IMessageLogEntry>();

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var dataProvider = context.Device.GetService<IDeviceMonitoringDataProvider>();

            // The error stream is linked before the connect starts.
            _error.SubscribeTo(dataProvider.WhenErrorOccured());

            // The connect call receives the whole action context and is not awaited. The queue
            // continues from the continuation with the finished task, so failures reach the queue
            // there.
            dataProvider.ConnectAsync(context).ContinueWith(t =>
            {
                context.Queue.Continue(t);
            }).ConfigureAwait(false);

            return Task.CompletedTask;
        }
    }
}
