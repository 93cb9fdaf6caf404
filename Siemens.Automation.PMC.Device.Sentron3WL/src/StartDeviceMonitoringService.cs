/*
 * Connects the device's monitoring data provider and passes on three of its streams, connection
 * errors, breaker status updates and message log entries, to subscribers of the init interface.
 * The same forwarding observable instances are returned whether or not ExecuteAsync has run.
 * ExecuteAsync attaches each one to the matching provider stream before it starts the connection.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("StartDeviceMonitoringService")]
    public class StartDeviceMonitoringService : Sentron3WLDeviceAction, IStartDeviceMonitoringServiceDeviceActionInit
    {
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();

        private readonly ForwardObservable<BreakerStatus> _status =
            new ForwardObservable<BreakerStatus>();

        private readonly ForwardObservable<IMessageLogEntry> _entry = new ForwardObservable<IMessageLogEntry>();

        public StartDeviceMonitoringService(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured()
        {
            return _error;
        }

        IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated()
        {
            return _status;
        }

        IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived()
        {
            return _entry;
        }

        /// <summary>
        /// Returns at once; the queue continues only when ConnectAsync finishes, and the finished
        /// task is handed to Continue.
        /// </summary>
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var monitoringDataProvider = context.Device.GetService<IDeviceMonitoringDataProvider>();
            _error.SubscribeTo(monitoringDataProvider.WhenErrorOccured());
            _status.SubscribeTo(monitoringDataProvider.WhenBreakerStatusUpdated());
            _entry.SubscribeTo(monitoringDataProvider.WhenMessageArrived());
            // Unlike the archive action, this passes the whole context to ConnectAsync rather than
            // just a cancellation token.
            monitoringDataProvider.ConnectAsync(context).ContinueWith(t =>
                context.Queue.Continue(t)).ConfigureAwait(false);
            return Task.CompletedTask;
        }
    }
}
