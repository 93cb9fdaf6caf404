/*
 * Device action that streams the device event log and republishes each entry through a Subject,
 * which callers reach through WhenMessageRead. The caller sets the event range first. ExecuteAsync
 * then resolves the device address and subscribes to the messages feature. Completion is forwarded
 * to the subject and advances the queue, and an error goes to both the subject and the queue.
 * FinalizeAsync ends the feed subscription, and Dispose releases the subject.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("ReadMessageLog")]
    public class ReadMessageLog : PowerCenter1000DeviceAction,
        IReadMessageLogDeviceActionInit
    {
        private EventOidRange _range;
        private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();
        private IDisposable _subscription;

        public ReadMessageLog(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override void Dispose(bool disposing)
        {
            _messageLogEntries?.Dispose();
            _messageLogEntries = null;

            base.Dispose(disposing);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            await this.PublishLogAsync(context, comInterface.DeviceAddress, DataLogIdentifier.DeviceEventLog).ConfigureAwait(false);
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // Null-conditional because the subscription exists only after PublishLogAsync has run.
            _subscription?.Dispose();
            return base.FinalizeAsync(context);
        }

        EventOidRange IReadMessageLogDeviceActionInit.Range
        {
            set => _range = value;
        }

        IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead => _messageLogEntries;

        private async Task PublishLogAsync(DeviceActionContext context, IDeviceAddress deviceAddress, DataLogId dataLogId)
        {
            var messageFeature = await context.GetFeatureAsync<ICommunicationFeatureMessages>().ConfigureAwait(false);

            void OnNext(IMessageLogEntry message) => _messageLogEntries.OnNext(message);
            void OnError(Exception ex)
            {
               _messageLogEntries.OnError(ex);
               // The queue also receives the exception because in Rx no OnCompleted follows an
               // error, so the Continue in OnCompleted would never run.
               context.Queue.SetException(ex);
            }

            void OnCompleted()
            {
                _messageLogEntries.OnCompleted();
                context.Queue.Continue();
            }

            // The filter accepts every entry, and _range is read at this point, so the Range
            // setter must be used before the action executes for it to apply.
            _subscription = messageFeature.WhenMessageRead<MessageLogEntry>(context.Communication, deviceAddress, dataLogId, _range, new MessageLogEntriesParameter(context.Device), message => true).Subscribe(OnNext, OnError, OnCompleted);

        }
    }
}
