/*
 * Starts the PAC2200 archive service: ExecuteAsync forwards the archive data provider's error and
 * interval streams to subscribers of this action, starts the provider's connection without
 * awaiting it, and hands the finished connection task to the queue.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    [DeviceAction("StartArchiveService")]
    public class StartArchiveService : PAC2200DeviceAction, IStartArchiveServiceDeviceActionInit
    {
        /// <summary>
        /// These are handed out through the init interface and can be subscribed before
        /// ExecuteAsync links them to the provider.
        /// </summary>
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();

        public StartArchiveService(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured() => _error;
        IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed() => _entry;
        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var dataProvider = context.Device.GetService<IArchiveDataProvider>();
            _error.SubscribeTo(dataProvider.WhenErrorOccured());
            _entry.SubscribeTo(dataProvider.WhenIntervalElapsed());
            // Connects with the user cancellation token; ExecuteAsync returns at once, and
            // Continue(t) passes the finished task, fault or cancellation included, to the queue.
            dataProvider.ConnectAsync(context.UserCancellationToken)
                .ContinueWith(t =>
                {
                    context.Queue.Continue(t);
                }).ConfigureAwait(false);
            return Task.CompletedTask;
        }
    }
}
