/*
 * Reads message log entries from a device over Modbus and exposes them as an observable stream.
 * WhenMessageRead looks up the Modbus service, then, on subscription, loads the parameter set
 * properties, turns the OID range into a start OID and count, and streams raw data log records
 * from the device. Each record becomes a message log entry, which is emitted unless it lies past
 * the range end or fails the caller's filter.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    public class CommunicationFeatureMessages : ICommunicationFeatureMessages
    {
        public CommunicationFeatureMessages(IDevice device)
        {
        }

        #region ICommunicationFeatureMessages Members

        IObservable<IMessageLogEntry> ICommunicationFeatureMessages.WhenMessageRead<TMessage>(
            ICommunication communication, 
            IDeviceAddress deviceAddress,
            DataLogId dataLogId,
            EventOidRange range,
            MessageLogEntriesParameter parameter,
            Func<TMessage, bool> apply
        )
        {
            // Without a Modbus service nothing can be read, so the else branch returns a stream
            // that completes at once with no entries.
            var modbus = communication.GetService<ICommunicationModbus>();
            if (modbus != null)
            {
                // FromAsync defers the property read and the device read until subscription and
                // runs them again for each subscriber; SelectMany flattens the inner stream into
                // the returned one.
                return Observable
                    .FromAsync(async () =>
                    {
                        //
                        // Read the parameter set item instances
                        //
                        var properties = await parameter.Container.GetPropertiesAsync().ConfigureAwait(false);
                        //
                        // Create the message log entries
                        //
                        var (startOid, count) = range.GetReadDataLogData();
                        // Every record of this one read is added to this single collection,
                        // together with the properties loaded above.
                        var messageLogEntries = new MessageLogEntries(count);
                        //
                        // Read the data for the message log entries
                        //
                        var configuration = new ReadDataLogConfiguration(10);
                        return modbus
                            .WhenDataLogEntryRead(deviceAddress.ToModbusAddress(), dataLogId, startOid, count, configuration)
                            .Select(bytes =>
                            {
                                //
                                // Finish the message log entry by adding the raw data
                                //
                                var messageLogEntry = messageLogEntries.Add(properties, bytes);
                                // An invalid EndOid leaves the range open-ended; otherwise entries
                                // with a greater OID become null and are removed by the Where
                                // below.
                                if (range.EndOid != EventOid.Invalid && messageLogEntry.EventOid > range.EndOid)
                                {
                                    return null;
                                }
                                // A null apply keeps every entry; otherwise the entry is cast to
                                // TMessage, which gives null when it is not that type.
                                return apply == null || apply(messageLogEntry as TMessage)
                                    ? messageLogEntry
                                    : null;
                            })
                            .Where(x => x != null);
                    })
                    .SelectMany(x => x);
            }
            else
            {
                return Observable.Empty<IMessageLogEntry>();
            }
        }

        #endregion
    }
}
