/*
 * Reads a device's message log over Modbus as a stream of entries. Each block of bytes that
 * arrives is decoded into an entry in one MessageLogEntries collection. An entry is passed on only
 * if it lies within the range's end and the optional filter accepts it. Without a Modbus service
 * the stream is empty.
 */
using NodaTime;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Reactive.Linq;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class CommunicationFeatureMessages : ICommunicationFeatureMessages
    {
        public CommunicationFeatureMessages(IDevice device)
        {

        }

        IObservable<IMessageLogEntry> ICommunicationFeatureMessages.WhenMessageRead<TMessage>(ICommunication communication, IDeviceAddress deviceAddress, DataLogId dataLogId, EventOidRange range, MessageLogEntriesParameter parameter, Func<TMessage, bool> apply)
        {
            var service = communication.GetService<ICommunicationModbus>();
            if (service != null)
            {
                var readDataLogData = range.GetReadDataLogData();
                // This collection is created once per call and captured by the Select lambda, so
                // every subscription to the returned stream adds to the same collection.
                var messageLogEntries = new MessageLogEntries(dataLogId, parameter.Container, 64);

                var readConfig = new ReadDataLogConfiguration(10);
                return service.WhenDataLogEntryRead(deviceAddress.ToModbusAddress(), dataLogId, readDataLogData.Item1, readDataLogData.Item2, readConfig)
                    .Select(bytes =>
                    {
                        var entry = messageLogEntries.Add(bytes);

                        // An entry past a valid EndOid is dropped but does not end the read, so
                        // later entries are still decoded and tested; when EndOid is invalid there
                        // is no upper bound.
                        if (range.EndOid != EventOid.Invalid && entry.EventOid > range.EndOid)
                            return null;

                        // A null apply accepts every entry. An entry that is not a TMessage
                        // reaches apply as null.
                        if(apply == null || apply(entry as TMessage))
                            return entry;

                        return null;
                    })
                    .Where(x => x != null);
            }

            return System.Reactive.Linq.Observable.Empty<IMessageLogEntry>();
        }
    }
}
