/*
 * Reads a device's message logs and pushes each entry to subscribers through one Rx subject.
 * ExecuteAsync first reads the trip-log file when the selected log is the trip log or the system
 * message log. It then either replays those trip entries or subscribes to the device event log,
 * where breaker-trip events are linked to their matching trip entry. Callers set the range, the
 * log choice and their subscription through the init interfaces before execution. Completion or
 * failure of the stream is mirrored to the action queue.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3VA.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
    [DeviceAction("ReadMessageLog")]
    public class ReadMessageLog : Sentron3VADeviceAction, IReadMessageLogDeviceActionInitSentron3VA
    {
        /// <summary>
        /// Values are plain sequential ints (None 0, SwitchLog 1, TripLog 2, SystemMessageLog 3),
        /// which matters for the bit masking in PublishSystemMessageLogAsync.
        /// </summary>
        public enum Log
        {
            None,
            SwitchLog,
            TripLog,
            SystemMessageLog
        }

        /// <summary>
        /// Passed unchanged to the event-log query and set only through the init interface.
        /// </summary>
        private EventOidRange _range;
        /// <summary>
        /// A plain Subject keeps no history, so a subscriber sees only entries published after it
        /// attaches; Dispose nulls it, so it cannot be used after disposal.
        /// </summary>
        private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();
        private TripLogEntries _tripLogEntries;
        /// <summary>
        /// Defaults to the full system message log; SetOnlyTripLog narrows it to the trip log
        /// alone.
        /// </summary>
        private Log _readLogs = Log.SystemMessageLog;
        private IDisposable _subscription;

        public ReadMessageLog(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration)
            : base(environment, configuration)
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
            var fileFeature = await context.GetFeatureAsync<ICommunicationFeatureFile>()
                .ConfigureAwait(false);
            var comInterface = await context.Device.GetComInterfaceAsync()
                .ConfigureAwait(false);

            if (_readLogs == Log.TripLog || _readLogs == Log.SystemMessageLog)
            {
                // A Modbus failure here leaves _tripLogEntries null; both publish paths accept
                // that, so the system log is still read, just without trip details on breaker-trip
                // entries.
                try
                {
                    var tripLog = await fileFeature
                        .ReadFileAsync(context.Communication, comInterface.DeviceAddress,
                        Sentron3VA.FileId.TripLog, context.CancellationToken)
                        .ConfigureAwait(false);

                    _tripLogEntries = TripLogEntries.Create(context.Device, tripLog.ToArray());
                }
                catch (Com.Modbus.ModbusException )
                {
                }
            }

            switch (_readLogs)
            {
                case Log.SwitchLog:
                    throw new NotImplementedException();
                case Log.TripLog:
                    PublishTripLog(context);
                    break;
                case Log.SystemMessageLog:
                    await PublishSystemMessageLogAsync(context, comInterface.DeviceAddress)
                        .ConfigureAwait(false);
                    break;
                // Covers None, including the None left behind by an earlier system-log run; it
                // only lets the queue move on.
                default:
                    context.Queue.Continue();
                    break;
            }
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // Ends the event-log subscription; it is null when the trip-log or default branch ran
            // instead.
            _subscription?.Dispose();

            return base.FinalizeAsync(context);
        }

        #region IReadMessageLogDeviceActionInit

        EventOidRange IReadMessageLogDeviceActionInit.Range
        { set => _range = value; }

        IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead => _messageLogEntries;

        #endregion IReadMessageLogDeviceActionInit

        #region IReadMessageLogDeviceActionInitSentron3VA

        void IReadMessageLogDeviceActionInitSentron3VA.SetOnlyTripLog() => _readLogs = Log.TripLog;

        #endregion IReadMessageLogDeviceActionInitSentron3VA

        private void PublishTripLog(DeviceActionContext context)
        {
            // Emits the trip-log entries, then completes the stream even when the trip log could
            // not be read, so subscribers get an empty but finished sequence.
            _tripLogEntries?
                .ForEach(messageLogEntry => _messageLogEntries.OnNext(messageLogEntry));
            _messageLogEntries.OnCompleted();
            context.Queue.Continue();
        }

        private async Task PublishSystemMessageLogAsync(DeviceActionContext context,
            IDeviceAddress deviceAddress)
        {
            // 3 & ~3 is 0, so this resets the choice to None; if ExecuteAsync runs again on this
            // instance, it skips the trip-log read and takes the default branch.
            _readLogs &= ~Log.SystemMessageLog;
            var comFeatureMessages = await context
                .GetFeatureAsync<ICommunicationFeatureMessages>()
                .ConfigureAwait(false);

            // Subscribing starts the read; entries go straight into the subject, and the
            // subscription is kept so FinalizeAsync can dispose it.
            _subscription = comFeatureMessages
                .WhenMessageRead<Messages.MessageLogEntry>(context.Communication, deviceAddress, DataLogIdentifier.DeviceEventLog,
                                                           _range, new MessageLogEntriesParameter(context.Device), FilterFunc)
                .Subscribe(_messageLogEntries.OnNext, OnError, OnCompleted);

            bool FilterFunc(Messages.MessageLogEntry messageLogEntries)
            {
                // Breaker-trip events carry a Reference into the trip log; the lookup yields null
                // when the trip log is missing.
                if (messageLogEntries.ID == EventIds.BreakerTripped)
                {
                    messageLogEntries.ReferenceEntry = _tripLogEntries?.Get(messageLogEntries.Reference);
                }

                // Entries flagged private make the filter answer false.
                return !messageLogEntries.Flags.IsPrivate;
            }

            void OnCompleted()
            {
                // Completes the stream for consumers first, then lets the action queue move on.
                _messageLogEntries.OnCompleted();
                context.Queue.Continue();
            }

            void OnError(Exception ex)
            {
                // The failure reaches both the stream consumers and the queue, where it is set as
                // the action's exception.
                _messageLogEntries.OnError(ex);
                context.Queue.SetException(ex);
            }
        }
    }
}
