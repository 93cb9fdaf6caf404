/*
 * Starts the device's monitoring data provider and forwards its error and message streams to
 * callers. The two forwarding observables exist from construction, so callers can take them before
 * ExecuteAsync links them to the provider's streams. ExecuteAsync starts the connection without
 * awaiting it and returns at once. The queue continues when the connection task finishes.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using System.Reactive.Linq;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("StartDeviceMonitoringService")]
    public class StartDeviceMonitoringService : COMx00DeviceAction
                                              , IStartDeviceMonitoringServiceDeviceActionInit

    {
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<IMessageLogEntry> _entry = new ForwardObservable<IMessageLogEntry>();

        public StartDeviceMonitoringService(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured()
        {
            return _error;
        }

        IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated()
        {
            // No breaker status is forwarded; the sequence completes without any items.
            return Observable.Empty<BreakerStatus>();
        }

        IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived()
        {
            return _entry;
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var svc = context.Device.GetService<IDeviceMonitoringDataProvider>();
            _error.SubscribeTo(svc.WhenErrorOccured());
            _entry.SubscribeTo(svc.WhenMessageArrived());
            // Continue receives the finished connect task, so its outcome is passed on to the
            // queue.
            svc.ConnectAsync(context).ContinueWith(t =>
                                           context.Queue.Continue(t)).ConfigureAwait(false);

            return Task.CompletedTask;
        }
    }
}
