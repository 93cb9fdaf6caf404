/*
 * Turns raw byte records into an ordered list of message log entries, and the log identifier given
 * at construction decides the entry type. Trip log records become TripLogEntry objects built with
 * the parameter set container. Device event log records become MessageLogEntry objects that are
 * linked to related entries by OID. Records for other logs are not stored. Entries are enumerated
 * in the order they were added.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class MessageLogEntries : IEnumerable<IMessageLogEntry>
    {
        private const int DefaultCapacity = 64;
        private readonly List<IMessageLogEntry> _messageLogEntries;
        private readonly DataLogId _dataLogId;
        private readonly IParameterSetContainer _container;

        internal MessageLogEntries(DataLogId dataLogId, IParameterSetContainer container, int capacity = DefaultCapacity)
        {
            _dataLogId = dataLogId;
            _container = container;
            // A negative capacity would make the List constructor throw, so the default is used
            // instead.
            if (capacity < 0)
            {
                capacity = DefaultCapacity;
            }
            _messageLogEntries = new List<IMessageLogEntry>(capacity);
        }

        /// <summary>
        /// Presizes the list to the record count when the source is an ICollection, otherwise uses
        /// the default capacity so the source is not enumerated twice.
        /// </summary>
        internal MessageLogEntries(IEnumerable<byte[]> bytesArray, DataLogId dataLogId, IParameterSetContainer container) : this(dataLogId, container, (bytesArray as ICollection<byte[]>)?.Count ?? DefaultCapacity)
        {
            foreach (var bytes in bytesArray)
            {
                Add(bytes);
            }
        }

        public IEnumerator<IMessageLogEntry> GetEnumerator()
        {
            return _messageLogEntries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal IMessageLogEntry Add(byte[] bytes)
        {
            if (_dataLogId == DataLogIdentifier.TripLog)
            {
                var entry = new TripLogEntry(_container, bytes);
                _messageLogEntries.Add(entry);
                return entry;
            }
            if (_dataLogId == DataLogIdentifier.DeviceEventLog)
            {
                var entry = new MessageLogEntry(bytes);
                // Links work in both directions whatever the arrival order: the new entry points
                // to the first stored entry whose OID equals its Reference, and stored entries
                // whose Reference equals the new OID are pointed at it.
                entry.ReferenceEntry = _messageLogEntries.OfType<MessageLogEntry>().FirstOrDefault(x => x.OID == entry.Reference);

                foreach (var restore in _messageLogEntries.OfType<MessageLogEntry>()
                    .Where(x => x.Reference == entry.OID))
                {
                    restore.ReferenceEntry = entry;
                }

                _messageLogEntries.Add(entry);
                return entry;
            }
            // Records for other log identifiers are neither parsed nor stored.
            return null;
        }

        internal IEnumerable<IMessageLogEntry> AddRange(IEnumerable<byte[]> bytes)
        {
            foreach (var bytesArray in bytes)
            {
                // Lazy: each record is added only when the caller enumerates the result, so a call
                // whose result is never enumerated adds nothing.
                yield return Add(bytesArray);
            }
        }
    }
}
