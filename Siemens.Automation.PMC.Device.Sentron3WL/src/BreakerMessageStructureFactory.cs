/*
 * Converts between BreakerMessage and a 12-byte big-endian record. The timestamp is written from
 * offset 0, byte 9 holds the reason and byte 10 the source, and bytes 8 and 11 are written as
 * zero. Decoding reads the timestamp back as six BCD bytes for year, month, day, hour, minute and
 * second.
 */
using System;
using NodaTime;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerMessageStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public BreakerMessageStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public BreakerMessageStructureFactory(BreakerMessage message)
        {
            _bytes = new BigEndianByteArray(12);
            _bytes.Set(message.Timestamp, DateTimeFormat.DateAndTime, 0);
            _bytes.Set((byte) 0x00, 8);
            _bytes.Set(message.Reason, 9);
            _bytes.Set((byte) message.Source, 10);
            _bytes.Set((byte) 0x00, 11);
        }

        public BigEndianByteArray Bytes => _bytes;

        T IStructureFactory.Get<T>()
        {
            // Empty input yields a default message, which IsValid rejects because its Reason is 0.
            if (_bytes.IsEmpty())
            {
                return new BreakerMessage() as T;
            }

            return new BreakerMessage
            {
                Timestamp = GetTimestamp(),
                Reason = _bytes.Bytes[9],
                Source = (BreakerMessageEventSource) _bytes.Bytes[10]
            } as T;
        }

        private Instant GetTimestamp()
        {
            ushort ShiftByte(int index)
            {
                // Decodes one BCD byte with the high nibble as tens: 0x12 gives 1*10+2 = 12.
                return (ushort) (((_bytes.Bytes[index] & 0xF0) >> 4) * 10 + (_bytes.Bytes[index] & 0x0F));
            }

            var year = ShiftByte(0);
            // Two-digit year pivot: values up to 90 go to the 2000s, larger ones to the 1900s.
            if (year <= 90)
            {
                year += 2000;
            }
            else
            {
                year += 1900;
            }

            var month = ShiftByte(1);
            var day = ShiftByte(2);
            var hour = ShiftByte(3);
            var min = ShiftByte(4);
            var sec = ShiftByte(5);

            try
            {
                // The fields are taken as local time and converted to UTC. Out-of-range values
                // throw and fall back to the default Instant, for example month 0 from zeroed
                // bytes.
                var timestamp = new DateTime(year, month, day, hour, min, sec);
                return Instant.FromDateTimeUtc(timestamp.ToUniversalTime());
            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}
