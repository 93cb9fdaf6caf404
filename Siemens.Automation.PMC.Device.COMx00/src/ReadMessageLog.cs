/*
 * Reads the device event log through the messages feature and republishes each non-private entry
 * on a subject exposed as WhenMessageRead. The range to read is set beforehand through the init
 * interface's Range. ExecuteAsync only starts the read; the action queue continues when the stream
 * completes and is failed when it errors. FinalizeAsync disposes the subscription, and Dispose
 * disposes the subject.
 */
using System;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Device.Sentron3VA.Messages;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("ReadMessageLog")]
    public class ReadMessageLog : COMx00DeviceAction, IReadMessageLogDeviceActionInit
    {
        /// <summary>
        /// This field is set only through the init interface; if it is never set, it keeps its
        /// default value when passed to the read.
        /// </summary>
        private EventOidRange _range;
        private IDisposable _subscription;
        private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();

        public ReadMessageLog(IDeviceActionEnvironment environment)
            : base(environment)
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
            var messagesFeature = await context.GetFeatureAsync<ICommunicationFeatureMessages>().ConfigureAwait(false);
            var iface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);

            // Entries are read from DataLogIdentifier.DeviceEventLog at the device's interface
            // address, and the predicate drops any entry whose Flags.IsPrivate is true.
            _subscription = messagesFeature
                .WhenMessageRead<MessageLogEntry>(context.Communication, iface.DeviceAddress, DataLogIdentifier.DeviceEventLog,
                                                  _range, new MessageLogEntriesParameter(context.Device),
                                                  m => !m.Flags.IsPrivate)
                .Subscribe(x =>
                {
                    _messageLogEntries.OnNext(x);
                }, ex =>
                {
                    // Subscribers hear of the error before the queue is failed with it.
                    _messageLogEntries.OnError(ex);
                    context.Queue.SetException(ex);
                }, () =>
                {
                    _messageLogEntries.OnCompleted();
                    context.Queue.Continue();
                });
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            _subscription?.Dispose();
            return base.FinalizeAsync(context);
        }

        EventOidRange IReadMessageLogDeviceActionInit.Range
        {
            set { _range = value; }
        }

        IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead
            => _messageLogEntries;
    }
}
