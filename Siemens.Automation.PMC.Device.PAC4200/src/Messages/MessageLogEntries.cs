/*
 * Keeps the device's decoded log records in one list. Raw records are wrapped as MessageLogEntry,
 * and each entry's severity comes from the event's warning-level property in the parameter set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    using Core.Com;
    using Core.Project;

    class MessageLogEntries : IMessageLogEntries
    {
        readonly List<IMessageLogEntry> _entries;
        /// <summary>
        /// A capacity of -1 means the default of 1024 slots; any other negative value makes the
        /// List constructor throw.
        /// </summary>
        internal MessageLogEntries(int capacity = 1024)
        {
            if (capacity == -1)
                capacity = 1024;
            // create log entries list
            _entries = new List<IMessageLogEntry>(capacity);
        }
        /// <summary>
        /// List.Find returns the first entry with that OID, or null when none matches.
        /// </summary>
        Task<IMessageLogEntry> IMessageLogEntries.GetEntryAsync(EventOid eventOid)
            => Task.FromResult<IMessageLogEntry>(_entries.Find(x => x.EventOid == eventOid));

        internal IMessageLogEntry Add(MessageLogEntry entry)
        {
            _entries.Add(entry);
            return entry;
        }
        internal IMessageLogEntry Add(IParameterSetItemInstances properties, byte[] bytes)
        {
            var entry = new MessageLogEntry(bytes);
            if (properties != null)
            {
                var evt = EventFactory.GetEvent(entry.EventId);

                var cmpSeverity = properties.Get<Core.ParameterSet.ICompoundElement>(evt.WarningLevelPropertyName);
                // If the parameter set has no warning-level element for this event, the severity
                // falls back to Message. A null properties argument leaves Severity at its
                // default.
                entry.Severity = cmpSeverity?.Value.ToEnum<EventSeverity>() ?? EventSeverity.Message;
            }
            _entries.Add(entry);
            return entry;
        }
        /// <summary>
        /// The body is an iterator, so nothing is added to the list until the result is enumerated,
        /// and enumerating it twice adds every record twice.
        /// </summary>
        internal IEnumerable<IMessageLogEntry> AddRange(IParameterSetItemInstances properties, IEnumerable<byte[]> bytes)
        {
            foreach (var item in bytes)
            {
                yield return Add(properties, item);
            }
        }
    }
}
