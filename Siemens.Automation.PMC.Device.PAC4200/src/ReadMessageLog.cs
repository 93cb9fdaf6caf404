/*
 * Reads the device event log through the messages feature and republishes each entry, with its
 * severity filled in, through a subject that callers reach via the init interface. The range must
 * be set through the init interface before execution, because it is passed as-is to the read. Each
 * entry's severity comes from a cache kept for the run, keyed by event id, or on first sight from
 * a data-point read of that event's warning-level property. Completion lets the action queue
 * continue and an error fails it, while FinalizeAsync ends the subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC4200.Messages;

namespace Siemens.Automation.PMC.Device.PAC4200 {
   [DeviceAction("ReadMessageLog")]
   public class ReadMessageLog : PAC4200DeviceAction, IReadMessageLogDeviceActionInit {
      #region Private definitions

      private EventOidRange _range;
      /// <summary>
      /// A plain Subject does not replay, so observers must subscribe before ExecuteAsync starts
      /// pushing entries or they miss them.
      /// </summary>
      private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();
      private IDisposable _subscription;
      #endregion

      #region Construction and Destruction
      public ReadMessageLog(IDeviceActionEnvironment environment) : base(environment) { }

      protected override void Dispose(bool disposing) {
         _messageLogEntries?.Dispose();
         _messageLogEntries = null;
         base.Dispose(disposing);
      }
      #endregion


      protected override async Task ExecuteAsync(DeviceActionContext context) {
         var messagesFeature = await context.GetFeatureAsync<ICommunicationFeatureMessages>().ConfigureAwait(false);
         var port = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);

         // The cache is local to one execution, and because Concat runs the lookups one after
         // another, each event id costs at most one data-point read per run.
         var severities = new ConcurrentDictionary<EventId, EventSeverity>();
          // Each raw entry becomes a deferred async step, and Concat runs these steps one at a
          // time in arrival order, so entries leave in the order the device delivered them.
          _subscription = messagesFeature
            .WhenMessageRead(context.Communication,
                    port.DeviceAddress,
                    Messages.DataLogIdentifier.DeviceEventLog,
                    _range,
                    new MessageLogEntriesParameter(context.Device))
            .Select(x => Observable.FromAsync(async () => {
               IMessageLogEntryEdit mle = (IMessageLogEntryEdit)x;
               if (!severities.TryGetValue(x.EventId, out var severity)) {
                   var evt = EventFactory.GetEvent(x.EventId);
                   IDataPointValues values = await context.ReadDataPointsAsync(evt.WarningLevelPropertyName).ConfigureAwait(false);
                   // The byte read is cast straight onto EventSeverity, so its numeric value must
                   // match the enum's members.
                   severity = (EventSeverity) values
                      .GetByteValue(evt.WarningLevelPropertyName, null, (byte) 2);
                  severities.AddOrUpdate(x.EventId, severity, (id, s) => severity);
               }
               mle.SetSeverity(severity);
               return x;
            }))
            .Concat()
            .Subscribe((x) => {
                _messageLogEntries.OnNext(x);
            }, ex => {
                _messageLogEntries.OnError(ex);
                // An error is first forwarded to observers and then set on the queue, so the
                // action fails after they have seen it.
                context.Queue.SetException(ex);
            }, () => {
                _messageLogEntries.OnCompleted();
                // The subject completes before the queue continues, so observers see the end of
                // the log before the next queued step runs.
                context.Queue.Continue();
            });
      }

      protected override Task FinalizeAsync(DeviceActionContext context) {
          // Disposing the subscription stops further entries and queue calls if the read is still
          // running when the action finalizes.
          _subscription?.Dispose();
          return base.FinalizeAsync(context);
      }

      #region IReadMessageLogDeviceActionInit
      EventOidRange IReadMessageLogDeviceActionInit.Range {
         set {
            _range = value;
         }
      }

      IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead {
         get {
            return _messageLogEntries;
         }
      }
      #endregion
   }
}
