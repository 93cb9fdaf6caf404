/*
 * Reads message log entries from a device over Modbus and returns them as an observable sequence,
 * filtered by an event oid range and an optional predicate. The communication must offer an
 * ICommunicationModbus service; without one the result is empty. Each raw data log record passes
 * through a MessageLogEntries collection that turns the bytes into an entry. Entries past the
 * range end, or rejected by the predicate, become null and are removed before they reach
 * subscribers.
 */
using System;
using System.Reactive.Linq;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using ICommunicationModbus = Siemens.Automation.PMC.Com.Modbus.ICommunicationModbus;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class CommunicationFeatureMessages : ICommunicationFeatureMessages
    {
        public CommunicationFeatureMessages(IDevice device)
        {
        }

        IObservable<IMessageLogEntry> ICommunicationFeatureMessages.WhenMessageRead<TMessage>(ICommunication communication,
                                                                  IDeviceAddress deviceAddress,
                                                                  DataLogId dataLogId,
                                                                  EventOidRange range,
                                                                  MessageLogEntriesParameter parameter, 
                                                                  Func<TMessage, bool> apply)
        {
            var communicationModbus = communication.GetService<ICommunicationModbus>();

            if (communicationModbus != null)
            {
                var (oid, numberOfEntries) = range.GetReadDataLogData();
                // Created once per call and captured by the Select lambda, so every record of the
                // returned sequence goes through this same collection.
                var messageLogEntries = new MessageLogEntries(64);
                var readConfig = new ReadDataLogConfiguration(10);
                return communicationModbus.WhenDataLogEntryRead(deviceAddress.ToModbusAddress(), dataLogId, oid, numberOfEntries, readConfig)
                                          .Select(bytes =>
                                          {
                                              var entry = messageLogEntries.Add(bytes);

                                              // An invalid EndOid means there is no upper bound.
                                              // Otherwise an entry whose oid is greater than
                                              // EndOid is mapped to null and dropped by the Where
                                              // below.
                                              if (range.EndOid != EventOid.Invalid &&
                                                  entry.EventOid > range.EndOid)
                                              {
                                                  return null;
                                              }

                                              // A null predicate accepts every entry. An entry
                                              // that is not a TMessage reaches the predicate as
                                              // null because of the as cast.
                                              return apply == null || apply(entry as TMessage) ? entry : null;
                                          })
                                          .Where(x => x != null);
            }

            // Without a Modbus service the sequence completes at once with no items.
            return Observable.Empty<IMessageLogEntry>();
        }
    }
}
