using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents the StartArchiveService device action.
    /// </summary>
    [DeviceAction(DeviceActionName.StartArchiveService)]
    public class StartArchiveService : PAC3200DeviceAction, IStartArchiveServiceDeviceActionInit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartArchiveService"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public StartArchiveService(IDeviceActionEnvironment environment)
            : base(environment)
        { }
        #region IStartArchiveServiceDeviceActionInit
        /// <summary>
        /// Registers an observable object with result of monitoring data pulling process (if ocured). No task is required to trigger.
        /// </summary>
        IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured() => _error;
        /// <summary>
        /// Registers an observable object with the archive values of each elapsed interval.
        /// </summary>
        IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed() => _entry;
        #endregion
        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var archiveDataProvider = context.Device.GetService<IArchiveDataProvider>();
            // These subscriptions are made before connecting, so errors and intervals raised
            // during the connect are forwarded.
            _error.SubscribeTo(archiveDataProvider.WhenErrorOccured());
            _entry.SubscribeTo(archiveDataProvider.WhenIntervalElapsed());
            // The action returns at once. The queue continues with the connect task when it
            // finishes, whether it succeeds or fails.
            archiveDataProvider.ConnectAsync(context.UserCancellationToken).ContinueWith(t => context.Queue.Continue(t)).ConfigureAwait(false);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A forwarding observable lets callers subscribe before ExecuteAsync links it to the
        /// provider.
        /// </summary>
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();
    }
}
