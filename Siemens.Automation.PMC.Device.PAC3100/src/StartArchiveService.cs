/*
 * Device action that starts the archive data provider for this device. Errors and interval entries
 * are exposed through forwarding observables, and execution links these to the provider's streams
 * before connecting the provider.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Archive;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("StartArchiveService")]
    public class StartArchiveService : PAC3100DeviceAction, IStartArchiveServiceDeviceActionInit
    {
        readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
        readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();

        public StartArchiveService(IDeviceActionEnvironment environment) : base(environment)
        { }

        IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured() => _error;
        IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed() => _entry;

        protected override Task ExecuteAsync(DeviceActionContext context)
        {
            var dataProvider = context.Device.GetService<IArchiveDataProvider>();

            _error.SubscribeTo(dataProvider.WhenErrorOccured());
            _entry.SubscribeTo(dataProvider.WhenIntervalElapsed());

            // The connect task is not awaited, so ExecuteAsync returns at once. The queue
            // continues from the continuation and receives the finished task together with its
            // outcome or fault.
            dataProvider.ConnectAsync(context.UserCancellationToken).ContinueWith(t =>
            {
                context.Queue.Continue(t);
            }).ConfigureAwait(false);

            return Task.CompletedTask;
        }
    }
}
