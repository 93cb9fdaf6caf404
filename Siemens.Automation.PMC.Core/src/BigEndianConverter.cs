using System;
using System.Buffers.Binary;
using System.Linq;
using System.Text;
using NodaTime;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Converts values to and from bytes with the most significant byte first, the order of Modbus
    /// registers. Counts and offsets are in bytes.
    /// </summary>
    public static class BigEndianConverter
    {
        public static byte[] GetBytes(byte value) => new[] { value };

        public static byte[] GetBytes(short value) => GetBytes((ushort)value);

        public static byte[] GetBytes(ushort value) => new[] { (byte)(value >> 8), (byte)value };

        public static byte[] GetBytes(int value) => GetBytes((uint)value);

        public static byte[] GetBytes(uint value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        public static byte[] GetBytes(float value) => GetBytes(BitConverter.SingleToUInt32Bits(value));

        public static byte[] GetBytes(double value)
        {
            var bytes = new byte[8];
            BinaryPrimitives.WriteDoubleBigEndian(bytes, value);
            return bytes;
        }

        /// <summary>
        /// One ASCII byte per character; characters outside ASCII become '?'.
        /// </summary>
        public static byte[] GetBytes(string value) => Encoding.ASCII.GetBytes(value);

        /// <summary>
        /// S: 4 bytes of Unix seconds. S_Ms32: Unix seconds and a 1/2^32 fraction, 4 bytes each
        /// (DateTimeMs32). S7: 8 BCD bytes year, month, day, hour, minute, second, then the
        /// milliseconds as three digits and the weekday (1 = Sunday) in the last nibble. YmdBCD:
        /// the first 4 of those bytes. The BCD fields hold the UTC wall-clock time, and the year
        /// keeps two digits.
        /// </summary>
        public static byte[] GetBytes(Instant value, DateTimeFormat format)
        {
            switch (format)
            {
                case DateTimeFormat.S:
                    return GetBytes((uint)value.ToUnixTimeSeconds());
                case DateTimeFormat.S_Ms32:
                    return DateTimeMs32.FromInstant(value).GetBinary(Endianess.BigEndian).ToArray();
                case DateTimeFormat.S7:
                case DateTimeFormat.YmdBCD:
                    var time = value.InUtc().LocalDateTime;
                    var bytes = new[]
                    {
                        ToBcd(time.Year % 100), ToBcd(time.Month), ToBcd(time.Day), ToBcd(time.Hour),
                        ToBcd(time.Minute), ToBcd(time.Second), ToBcd(time.Millisecond / 10),
                        // IsoDayOfWeek runs Monday = 1 to Sunday = 7, so % 7 + 1 makes Sunday 1.
                        (byte)((time.Millisecond % 10) << 4 | ((int)time.DayOfWeek % 7 + 1))
                    };
                    return format == DateTimeFormat.S7 ? bytes : bytes.Take(4).ToArray();
                default:
                    throw new ArgumentOutOfRangeException(nameof(format));
            }
        }

        /// <summary>
        /// Reads the same layouts GetBytes(Instant, DateTimeFormat) writes. BCD two-digit years 90
        /// to 99 are 1990 to 1999, the others 2000 to 2089. A BCD date that does not exist, such
        /// as all zero bytes, gives the default Instant.
        /// </summary>
        public static Instant ToUtc(byte[] bytes, DateTimeFormat format, int offset)
        {
            switch (format)
            {
                case DateTimeFormat.S:
                    return Instant.FromUnixTimeSeconds(ToUInt(bytes, offset, 4));
                case DateTimeFormat.S_Ms32:
                    return new DateTimeMs32(bytes, offset, Endianess.BigEndian).ToUtc();
                case DateTimeFormat.S7:
                case DateTimeFormat.YmdBCD:
                    var fields = new int[7];
                    for (var i = 0; i < (format == DateTimeFormat.S7 ? 6 : 4); i++)
                        fields[i] = FromBcd(bytes[offset + i]);
                    if (format == DateTimeFormat.S7)
                        fields[6] = FromBcd(bytes[offset + 6]) * 10 + (bytes[offset + 7] >> 4);
                    try
                    {
                        var year = fields[0] + (fields[0] >= 90 ? 1900 : 2000);
                        return new LocalDateTime(year, fields[1], fields[2], fields[3], fields[4], fields[5], fields[6]).InUtc().ToInstant();
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return default;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(format));
            }
        }

        public static void WriteBytes(ushort value, byte[] destination, int offset) => GetBytes(value).CopyTo(destination, offset);

        public static ushort ToUShort(byte[] bytes, int offset) => ToUShort(bytes[offset], bytes[offset + 1]);

        public static ushort ToUShort(byte high, byte low) => (ushort)((high << 8) | low);

        public static uint ToUInt(byte[] bytes, int offset, int count) => (uint)ToULong(bytes, offset, count);

        public static float ToFloat(byte[] bytes, int offset = 0) => BitConverter.UInt32BitsToSingle(ToUInt(bytes, offset, 4));

        public static double ToDouble(byte[] bytes, int offset = 0) => BinaryPrimitives.ReadDoubleBigEndian(bytes.AsSpan(offset, 8));

        /// <summary>
        /// Up to 8 bytes as one unsigned number, e.g. 3 bytes 01 02 03 give 0x010203.
        /// </summary>
        internal static ulong ToULong(byte[] bytes, int offset, int count)
        {
            ulong value = 0;
            for (var i = 0; i < count; i++)
                value = (value << 8) | bytes[offset + i];
            return value;
        }

        private static byte ToBcd(int value) => (byte)((value / 10) << 4 | (value % 10));

        private static int FromBcd(byte value) => (value >> 4) * 10 + (value & 0x0F);
    }
}
