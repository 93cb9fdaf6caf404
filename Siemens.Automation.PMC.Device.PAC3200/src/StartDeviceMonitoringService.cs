using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents the StartDeviceMonitoringService device action.
    /// </summary>
    [DeviceAction(DeviceActionName.StartDeviceMonitoringService)]
    public class StartDeviceMonitoringService : PAC3200DeviceAction, IStartDeviceMonitoringServiceDeviceActionInit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartDeviceMonitoringService"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public StartDeviceMonitoringService(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        /// <summary>
        /// Registers an observable object with result of monitoring data pulling process (if ocured). No task is required to trigger.
        /// </summary>
        IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured() => _error;
        /// <summary>
        /// Returns an empty observable; breaker status is not provided by this device.
        /// </summary>
        IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated() => Observable.Empty<BreakerStatus>();

        /// <summary>
        /// Returns an empty observable; message log entries are not provided by this device.
        /// </summary>
        IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived() => Observable.Empty<IMessageLogEntry>();

        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            // The monitoring provider is the one registered for this TypeId, and its polling rate
            // depends on the protocol.
            var deviceservice = context.Device.GetService<IDeviceMonitoringDataProvider>();
            _error.SubscribeTo(deviceservice.WhenErrorOccured());
            // Connecting runs in the background, and the queue continues with its result when it
            // completes.
            deviceservice.ConnectAsync(context).ContinueWith((t) => context.Queue.Continue(t)).ConfigureAwait(false);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only errors are forwarded. Breaker status and message log always return empty sequences.
        /// </summary>
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
    }
}
