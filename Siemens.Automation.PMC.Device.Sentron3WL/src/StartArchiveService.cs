/*
 * Connects the device's archive data provider and passes its errors and interval entries on to
 * whoever subscribes through the init interface. The same forwarding observables are returned
 * whether or not ExecuteAsync has run. ExecuteAsync attaches them to the provider's streams and
 * then starts the connection. The queue continues only when ConnectAsync has finished, with the
 * finished task given to Continue.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("StartArchiveService")]
    public class StartArchiveService : Sentron3WLDeviceAction, IStartArchiveServiceDeviceActionInit
    {
        private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        private readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();

        public StartArchiveService(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured()
        {
            return _error;
        }

        IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed()
        {
            return _entry;
        }

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var archiveDataProvider = context.Device.GetService<IArchiveDataProvider>();

            _error.SubscribeTo(archiveDataProvider.WhenErrorOccured());
            _entry.SubscribeTo(archiveDataProvider.WhenIntervalElapsed());

            // ExecuteAsync returns before the connection is made, and the user cancellation token,
            // not the action's own token, is passed to ConnectAsync.
            archiveDataProvider.ConnectAsync(context.UserCancellationToken).ContinueWith(
                t => context.Queue.Continue(t)).ConfigureAwait(false);

            return Task.CompletedTask;
        }
    }
}
