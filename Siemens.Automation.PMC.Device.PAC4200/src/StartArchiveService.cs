/*
 * Connects the device's archive data provider and forwards its error and interval streams to
 * observers obtained through the init interface. The forwarders exist from construction, so
 * callers can subscribe before execution. ExecuteAsync wires the forwarders to the provider,
 * starts the connection and returns at once. The queue continues when the connect task ends, and
 * the task's outcome is passed along.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PAC4200 {
    [DeviceAction("StartArchiveService")]
    public class StartArchiveService : PAC4200DeviceAction, IStartArchiveServiceDeviceActionInit {
        #region Private definitions
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();
        #endregion

        public StartArchiveService(IDeviceActionEnvironment environment) : base(environment) { }

        #region IStartArchiveServiceDeviceActionInit
        System.IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured() {
            return _error;
        }
        System.IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed() {
            return _entry;
        }
        #endregion

        protected override Task ExecuteAsync(DeviceActionContext context) {
            var archiveDataProvider = context.Device.GetService<IArchiveDataProvider>();

            // The forwarders are wired up before ConnectAsync starts, so events raised while
            // connecting already reach them.
            _error.SubscribeTo(archiveDataProvider.WhenErrorOccured());
            _entry.SubscribeTo(archiveDataProvider.WhenIntervalElapsed());

            // The connect task is not awaited. The continuation hands the finished task, including
            // a fault or a cancellation, to Queue.Continue. The user cancellation token is used
            // here, not the context's general one.
            archiveDataProvider.ConnectAsync(context.UserCancellationToken)
              .ContinueWith(t => context.Queue.Continue(t))
              .ConfigureAwait(false);
            return Task.CompletedTask;
        }
    }
}
