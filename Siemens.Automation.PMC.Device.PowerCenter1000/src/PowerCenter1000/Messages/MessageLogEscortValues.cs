/*
 * Holds the variable parameters that trail a device event log record as raw byte slices, each with
 * typed readers to interpret it. MessageLogEscortValues cuts the escort block into one slice per
 * parameter size listed by the event definition for the event ID. It writes the block back as a
 * one-byte length followed by the slices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class MessageLogEscortValue
    {
        public byte[] Value { get; set; }

        public MessageLogEscortValue()
        {
        }

        /// <summary>
        /// A size of 0 makes the slice as long as the whole content. A slice running past the end
        /// is padded with zeros: 3 content bytes, offset 2, size 4 give the last byte plus three
        /// zeros.
        /// </summary>
        public MessageLogEscortValue(byte[] content, int offset = 0, int size = 0)
        {
            var length = size != 0 ? size : content.Length;
            Value = content.Skip(offset).Take(length).ToArray();
            if (Value.Length < length)
            {
                Value = Value.Concat(new byte[length - Value.Length]).ToArray();
            }
        }

        public IEnumerable<byte> GetBinary() => Value;

        public int GetSize() => Value.Length;

        /// <summary>
        /// Single-byte readers look only at the first byte; any nonzero byte reads as true.
        /// </summary>
        public bool ToBool() => Convert.ToBoolean(Value[0]);

        public byte ToByte() => Value[0];

        public Instant ToInstant()
        {
            return new DateTimeMs32(Value, 0, Endianess.Big).ToUtc();
        }

        public float ToFloat()
        {
            return BigEndianConverter.ToFloat(Value);
        }

        public double ToDouble()
        {
            return BigEndianConverter.ToDouble(Value);
        }

        public string ToText()
        {
            // Text stops at the first zero byte, so zero-padded fields yield only their content.
            var bytes = Value.TakeWhile(x => x != 0).ToArray();
            return VisibleAsciiCharsEncoding.GetTextStringIgnoreInvalid(bytes, 0, bytes.Length);
        }

        public uint ToUInt() => BigEndianConverter.ToUInt(Value, 0, 4);

        public ushort ToUShort() => BigEndianConverter.ToUShort(Value, 0);

        public string ToVersionString()
        {
            // The first byte is shown as a character, followed by the next three bytes as
            // major.minor.build, e.g. bytes 1, 2, 3 give 1.2.3.
            return $"{char.ConvertFromUtf32(Value[0])}{new Version(Value[1], Value[2], Value[3])}";
        }
    }

    public class MessageLogEscortValues : IEnumerable<MessageLogEscortValue>
    {
        private readonly List<MessageLogEscortValue> _values = new List<MessageLogEscortValue>();

        public MessageLogEscortValues()
        {
        }

        public MessageLogEscortValues(EventId eventId, byte[] content, int offset = 0)
        {
            // Skips the leading length byte written by GetBinary; the slices are cut by the
            // parameter sizes alone.
            var currentOffset = offset + 1;
            var @event = EventFactory.GetEvent(eventId);
            foreach (var size in @event.GetSizesOfParameter())
            {
                var value = new MessageLogEscortValue(content, currentOffset, size);
                _values.Add(value);
                // Advances by the padded slice size, so a record that ends early still moves by
                // the full parameter size.
                currentOffset += value.GetSize();
            }
        }

        public MessageLogEscortValue this[int index] => _values[index];

        public IEnumerator<MessageLogEscortValue> GetEnumerator() => _values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public MessageLogEscortValues Add(byte[] value)
        {
            _values.Add(new MessageLogEscortValue(value));
            return this;
        }

        public IEnumerable<byte> GetBinary()
        {
            // The leading byte counts only the slice bytes, not itself, which matches the one byte
            // the parsing constructor skips.
            IEnumerable<byte> bytes = new []{(byte)GetSize()};
            foreach (var value in _values)
            {
                bytes = bytes.Concat(value.GetBinary());
            }
            return bytes;
        }

        public int GetSize()
        {
            if (_values.Count == 0)
            {
                return 0;
            }
            return _values.Select(x => x.GetSize()).Sum();
        }
    }
}
