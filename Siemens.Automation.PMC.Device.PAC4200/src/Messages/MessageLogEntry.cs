/*
 * Decodes and edits one device log record held as a big-endian byte array. The first 16 bytes are
 * a header: the OID in bytes 0-3, the timestamp in bytes 4-7, the event code in bytes 8-9, the
 * module id in bytes 10-11 and the instance id in bytes 12-13. Byte 14 holds the coming/going flag
 * in its top bit, and the rest of byte 14 together with byte 15 holds the escort length. Escort
 * values start at byte 16. Every property reads or writes the array directly. Only Severity is
 * kept outside it, so Serialize does not carry Severity.
 */
using NodaTime;
using System;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    using Core;
    using Core.Com;
    using Core.ParameterSet;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading.Tasks;

    [DebuggerDisplay("OID={EventOid},ID={EventId},Timestamp={Instant}")]
    public class MessageLogEntry : IMessageLogEntry, IMessageLogEntryEdit, IMessageLogEntryRefOid, IMessageLogEntrySerializer
    {
        /// <summary>
        /// The header is 16 bytes, so the escort values start here and the array length is always
        /// 16 plus Length after Length is set.
        /// </summary>
        const int _escortValuesOffset = 16;
        private byte[] _bytes;
        public byte[] Bytes
        {
            get { return _bytes; }
        }
        public EventOid EventOid
        {
            get { return EventOid.FromUInt(BigEndianConverter.ToUInt(_bytes, 0, 4)); }
            set { value.ToUInt().GetBytes().ToArray().CopyTo(_bytes, 0); }
        }
        public Instant Instant
        {
            get { return BigEndianConverter.ToUtc(_bytes, DateTimeFormat.SiemensUtc, 4); }
            set { value.GetBytes(DateTimeFormat.SiemensUtc).ToArray().CopyTo(_bytes, 4); }
        }
        public EventId EventId
        {
            get { return EventId.FromUShort(BigEndianConverter.ToUShort(_bytes, 8)); }
            set { value.ToUShort().GetBytes().ToArray().CopyTo(_bytes, 8); }
        }
        public UInt16 ModuleId
        {
            get { return BigEndianConverter.ToUShort(_bytes, 10); }
            set { value.GetBytes().ToArray().CopyTo(_bytes, 10); }
        }
        public UInt16 InstanceId
        {
            get { return BigEndianConverter.ToUShort(_bytes, 12); }
            set { value.GetBytes().ToArray().CopyTo(_bytes, 12); }
        }
        public byte InstanceIdByte0
        {
            get { return _bytes[12]; }
            set { _bytes[12] = value; }
        }
        public byte InstanceIdByte1
        {
            get { return _bytes[13]; }
            set { _bytes[13] = value; }
        }
        public EventRegistration EventRegistration
        {
            // Only bit 7 of byte 14 is tested; the low seven bits belong to Length. For example,
            // 0x81 reads as Coming.
            get { return _bytes[14].IsSet(0x80) ? EventRegistration.Coming : EventRegistration.Going; }
            set
            {
                if (value == EventRegistration.Coming)
                    _bytes[14] |= 0x80;
                else
                    _bytes[14] &= 0x7F;
            }
        }
        public EventOid ComingEventOid
        {
            // For a going event, bytes 10-13 hold the OID of the matching coming event. These are
            // the same bytes as ModuleId and InstanceId. A coming event has no reference, so
            // Invalid is returned.
            get { return EventRegistration == EventRegistration.Coming ? EventOid.Invalid : EventOid.FromUInt(BigEndianConverter.ToUInt(_bytes, 10, 4)); }
            set { value.ToUInt().GetBytes().ToArray().CopyTo(_bytes, 10); }
        }
        public UInt16 Length
        {
            // Masking out the flag bit leaves a 15-bit length. For example, byte 14 = 0x81 and
            // byte 15 = 0x2C give a Coming event with Length 0x012C = 300.
            get { return BigEndianConverter.ToUShort((byte)(_bytes[14] & 0x7F), _bytes[15]); }
            set
            {
                var bytes = value.GetBytes().ToArray();
                // Bit 7 of byte 14 is kept so that setting Length does not change
                // EventRegistration.
                _bytes[14] = (byte)((_bytes[14] & 0x80) | (bytes[0] & 0x7F));
                _bytes[15] = bytes[1];
                // Array.Resize replaces _bytes with a new array, so an array handed to the
                // constructor or returned earlier by Bytes or Serialize no longer reflects later
                // edits.
                Array.Resize(ref _bytes, _escortValuesOffset + value);
            }
        }
        public BigEndianByteArray EscortValues
        {
            get { return new BigEndianByteArray(_bytes.Skip(_escortValuesOffset).Take(Length)); }
            // Length is set first so that the array is resized to hold the values before they are
            // copied at offset 16. Copying first could overrun the old array.
            set { Length = (UInt16)value.Length; value.Bytes.CopyTo(_bytes, _escortValuesOffset); }
        }
        public EventSeverity Severity { get; set; }
        public MessageLogEntry(byte[] bytes)
        {
            // The array is stored as given, and every property reads and writes that same instance
            // until a Length change resizes it.
            _bytes = bytes;
        }
        public MessageLogEntry()
        {
            // An all-zero header decodes as OID 0, event code 0 (Invalid), Going, and Length 0
            // with no escort values.
            _bytes = new byte[_escortValuesOffset];
        }
        EventId IMessageLogEntry.EventId => EventId;
        EventOid IMessageLogEntry.EventOid => EventOid;
        EventCategory IMessageLogEntry.Category => EventFactory.GetEvent(EventId).Category;
        EventSeverity IMessageLogEntry.Severity => Severity;
        Instant IMessageLogEntry.Timestamp => Instant;
        /// <summary>
        /// Timestamps from these records are always reported as untrusted.
        /// </summary>
        TimestampQuality IMessageLogEntry.TimestampQuality => TimestampQuality.Untrusted;

        Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
            => EventFactory.GetEvent(EventId).GetTextAsync(new MessageLogEntryTextParameter(this, resolver));
        Task<System.Collections.Generic.IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
            => Task.FromResult(Array.Empty<IMessageLogEntryDetail>() as
                System.Collections.Generic.IReadOnlyCollection<IMessageLogEntryDetail>);

        void IMessageLogEntryEdit.SetSeverity(EventSeverity severity)
        {
            Severity = severity;
        }

        EventOid IMessageLogEntryRefOid.RefEventOid => ComingEventOid;

        byte[] IMessageLogEntrySerializer.Serialize() => _bytes;
    }
}
