/*
 * Parses one device event log record from its big-endian byte layout into typed fields, and writes
 * the same layout back when serialized. Category, text and details come from the event definition
 * that EventFactory returns for the ID. Severity is derived from the valency bits of the flags.
 * Text and details are built by handing this entry and a resolver to that event definition through
 * MessageLogEntryTextParameter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    [DebuggerDisplay("OID={OID},ID={ID},Timestamp={Timestamp.ToUtc()}")]
    public class MessageLogEntry : IMessageLogEntry, IMessageLogEntrySerializer
    {
        public uint OID { get; set; }
        public uint Reference { get; set; }
        /// <summary>
        /// Set by MessageLogEntries when an entry whose OID equals Reference is in the same
        /// collection, otherwise left null.
        /// </summary>
        public IMessageLogEntry ReferenceEntry { get; set; }
        public DateTimeMs32 Timestamp { get; set; }
        public MessageLogFlags Flags { get; set; }
        public ushort Context { get; set; }
        public EventId ID { get; set; }
        public byte Source { get; set; }
        public MessageLogEscortValues EscortValues { get; set; }

        internal MessageLogEntry()
        {
            Flags = new MessageLogFlags();
            EscortValues = new MessageLogEscortValues();
        }

        /// <summary>
        /// Fields are read in order: OID at offset 0 (4 bytes), Reference at 4 (4), a timestamp
        /// built from two consecutive 4-byte values starting at 8 and advanced by its own size,
        /// flags (2), context (2), event ID (2) and source (1). GetBinary writes them in the same
        /// order, so a parsed record round-trips.
        /// </summary>
        internal MessageLogEntry(byte[] content)
        {
            var offset = 0;
            OID = BigEndianConverter.ToUInt(content, offset, 4);
            offset += 4;
            Reference = BigEndianConverter.ToUInt(content, offset, 4);
            offset += 4;
            Timestamp = new DateTimeMs32(BigEndianConverter.ToUInt(content, offset, 4), BigEndianConverter.ToUInt(content, offset + 4, 4));
            offset += Timestamp.GetSize();
            Flags = new MessageLogFlags(BigEndianConverter.ToUShort(content, offset));
            offset += 2;
            Context = BigEndianConverter.ToUShort(content, offset);
            offset += 2;
            ID = EventId.FromUShort(BigEndianConverter.ToUShort(content, offset));
            offset += 2;
            Source = content[offset];
            offset++;

            // The escort block begins at this offset with a length byte, which
            // MessageLogEscortValues skips; the event ID decides how the remaining bytes are
            // split.
            EscortValues = new MessageLogEscortValues(ID, content, offset);
        }

        Siemens.Automation.PMC.Core.Com.EventId IMessageLogEntry.EventId => ID;

        EventOid IMessageLogEntry.EventOid => EventOid.FromUInt(OID);

        EventCategory IMessageLogEntry.Category
        {
            get
            {
                var @event = EventFactory.GetEvent(ID);
                return @event.Category;
            }
        }

        EventSeverity IMessageLogEntry.Severity
        {
            get
            {
                // Each valency maps to the severity of the same name, except NotUsed, which is
                // reported as Alarm.
                switch (Flags.Valency)
                {
                    case MessageLogFlags.ValencyType.Information:
                        return EventSeverity.Information;
                    case MessageLogFlags.ValencyType.Warning:
                        return EventSeverity.Warning;
                    case MessageLogFlags.ValencyType.Alarm:
                        return EventSeverity.Alarm;
                    case MessageLogFlags.ValencyType.NotUsed:
                        return EventSeverity.Alarm;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        Instant IMessageLogEntry.Timestamp => Timestamp.ToUtc();

        TimestampQuality IMessageLogEntry.TimestampQuality => TimestampQuality.LocalTimeBased;

        Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
        {
            var @event = EventFactory.GetEvent(ID);
            // Each call looks up the event definition again and pairs this entry with the given
            // resolver, so culture and time zone come from that resolver.
            return @event.GetTextAsync(new MessageLogEntryTextParameter(this, resolver));
        }

        async Task<IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
        {
            var @event = EventFactory.GetEvent(ID);
            var parameters = new MessageLogEntryTextParameter(this, resolver);
            return await @event.GetDetailsAsync(parameters).ConfigureAwait(false);
        }

        byte[] IMessageLogEntrySerializer.Serialize()
        {
            // Materializes the lazily concatenated sequence from GetBinary.
            return GetBinary().ToArray();
        }

        internal IEnumerable<byte> GetBinary()
        {
            // Timestamp, flags and ID are written big-endian to mirror the byte order the
            // constructor reads.
            const Endianess endianess = Endianess.Big;

            return BigEndianConverter.GetBytes(OID)
                .Concat(BigEndianConverter.GetBytes(Reference))
                .Concat(Timestamp.GetBinary(endianess))
                .Concat(Flags.GetBinary(endianess))
                .Concat(BigEndianConverter.GetBytes(Context))
                .Concat(ID.GetBinary(endianess))
                .Concat(new[] { Source })
                .Concat(EscortValues.GetBinary())
                ;
        }
    }
}
