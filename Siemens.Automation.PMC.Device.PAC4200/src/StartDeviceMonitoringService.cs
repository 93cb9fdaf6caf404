/*
 * Connects the device's monitoring data provider and forwards its error and message streams to
 * observers obtained through the init interface. The breaker status stream has no source here. As
 * with the archive service, ExecuteAsync returns at once, and the queue continues with the connect
 * task's outcome once that task ends.
 */
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200 {
    [DeviceAction("StartDeviceMonitoringService")]
    public class StartDeviceMonitoringService : PAC4200DeviceAction, IStartDeviceMonitoringServiceDeviceActionInit {
        #region Private definitions
        /// <summary>
        /// Created with the action so the init interface can hand the forwarders out before
        /// ExecuteAsync links them to the provider.
        /// </summary>
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<IMessageLogEntry> _entry = new ForwardObservable<IMessageLogEntry>();
        #endregion

        public StartDeviceMonitoringService(IDeviceActionEnvironment environment) : base(environment) { }

        #region IStartDeviceMonitoringServiceDeviceActionInit
        System.IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured() {
            return _error;
        }
        /// <summary>
        /// Observable.Empty completes right away without values, so subscribers never receive a
        /// breaker status from this action.
        /// </summary>
        System.IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated() {
            return Observable.Empty<BreakerStatus>();
        }
        System.IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived() {
            return _entry;
        }
        #endregion

        protected override Task ExecuteAsync(DeviceActionContext context) {
            var deviceMonitoring = context.Device.GetService<IDeviceMonitoringDataProvider>();

            _error.SubscribeTo(deviceMonitoring.WhenErrorOccured());
            _entry.SubscribeTo(deviceMonitoring.WhenMessageArrived());

            // ConnectAsync takes the whole context rather than a token. The task is not awaited,
            // and the continuation passes it to Queue.Continue whether it succeeded, faulted or
            // was cancelled.
            deviceMonitoring.ConnectAsync(context)
              .ContinueWith(t => context.Queue.Continue(t))
              .ConfigureAwait(false);
            return Task.CompletedTask;
        }
    }
}
