/*
 * Streams message-log entries from the breaker to subscribers of WhenMessageRead through a
 * Subject. ExecuteAsync resolves the messages feature and the device address, subscribes to the
 * device's message stream for the configured range, and returns without waiting for it. Completion
 * or an error on that stream also advances or fails the action queue. FinalizeAsync ends the
 * device subscription, and Dispose releases the Subject.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("ReadMessageLog")]
    public class ReadMessageLog : Sentron3WLDeviceAction, IReadMessageLogDeviceActionInit
    {
        private EventOidRange _range;
        /// <summary>
        /// Subscribers receive entries through this Subject, so anyone who subscribes after entries
        /// have arrived misses those earlier entries.
        /// </summary>
        private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();
        private IDisposable _subscription;

        public ReadMessageLog(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override void Dispose(bool disposing)
        {
            _messageLogEntries?.Dispose();
            // Setting the Subject to null after disposing it makes a repeated Dispose a no-op
            // through the null-conditional call.
            _messageLogEntries = null;

            base.Dispose(disposing);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var messagesFeature = await context.GetFeatureAsync<ICommunicationFeatureMessages>().ConfigureAwait(false);
            var port = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);

            // The breaker keeps no numbered data log; its trip and warning log channels are read.
            _subscription = messagesFeature
                .WhenMessageRead(context.Communication, port.DeviceAddress, DataLogId.Empty, _range, new MessageLogEntriesParameter(context.Device))
                .Subscribe(x => _messageLogEntries.OnNext(x), ex =>
                {
                    // The error goes to subscribers first and is then set on the queue, so
                    // observers see the failure before the action is marked as failed.
                    _messageLogEntries.OnError(ex);
                    context.Queue.SetException(ex);
                }, () =>
                {
                    _messageLogEntries.OnCompleted();
                    // Completion is forwarded before the queue continues; the next queue step
                    // starts only after the whole log has been delivered.
                    context.Queue.Continue();
                });
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // The subscription stays null if ExecuteAsync never reached Subscribe, which is why
            // the null-conditional call is used.
            _subscription?.Dispose();

            return base.FinalizeAsync(context);
        }

        /// <summary>
        /// Must be set before execution; otherwise ExecuteAsync passes the field's default value to
        /// WhenMessageRead.
        /// </summary>
        EventOidRange IReadMessageLogDeviceActionInit.Range
        {
            set => _range = value;
        }

        IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead => _messageLogEntries;
    }
}
