using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NodaTime;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// A block of register bytes, most significant byte first. Offsets and counts are in bytes.
    /// Bit numbers count from the least significant bit of the value the given bytes form, so bit
    /// 0 of a 2-byte value is bit 0 of its second byte, and bit 9 is bit 1 of its first byte.
    /// </summary>
    public class BigEndianByteArray : IEnumerable<byte>
    {
        private readonly byte[] _bytes;

        /// <summary>
        /// All bytes zero.
        /// </summary>
        public BigEndianByteArray(int length) => _bytes = new byte[length];

        public BigEndianByteArray(IEnumerable<byte> bytes) => _bytes = bytes.ToArray();

        public BigEndianByteArray(byte[] bytes, int offset, int count) => _bytes = bytes.AsSpan(offset, count).ToArray();

        /// <summary>
        /// The live buffer, so writing into it changes this array.
        /// </summary>
        public byte[] Bytes => _bytes;

        public int Length => _bytes.Length;

        public bool IsEmpty() => _bytes.All(b => b == 0);

        /// <summary>
        /// Registers that are not available read as 0xFF bytes, so a block of only 0xFF (or no
        /// bytes) is not valid.
        /// </summary>
        public bool IsValid() => _bytes.Any(b => b != 0xFF);

        public byte[] ToArray() => _bytes.ToArray();

        public byte[] ToArray(int offset, int count) => _bytes.AsSpan(offset, count).ToArray();

        public ReadOnlySpan<byte> ToSpan(int offset, int count) => _bytes.AsSpan(offset, count);

        /// <summary>
        /// A copy of count bytes from offset.
        /// </summary>
        public BigEndianByteArray Snip(int offset, int count) => new BigEndianByteArray(_bytes, offset, count);

        public bool ToBool(int offset, int bit = 0) => (_bytes[offset] & (1 << bit)) != 0;

        public byte ToByte(int offset) => _bytes[offset];

        public sbyte ToSByte(int offset) => (sbyte)_bytes[offset];

        public short ToShort(int offset) => (short)ToUShort(offset);

        public ushort ToUShort(int offset = 0) => BigEndianConverter.ToUShort(_bytes, offset);

        public int ToInt(int offset, int count) => (int)ToLong(offset, count);

        public uint ToUInt(int offset, int count) => BigEndianConverter.ToUInt(_bytes, offset, count);

        /// <summary>
        /// The top bit of the first byte is the sign, so the 3 bytes FF FF FE give -2.
        /// </summary>
        public long ToLong(int offset, int count) => (long)ToULong(offset, count) << (64 - 8 * count) >> (64 - 8 * count);

        public ulong ToULong(int offset, int count) => BigEndianConverter.ToULong(_bytes, offset, count);

        public float ToFloat(int offset = 0) => BigEndianConverter.ToFloat(_bytes, offset);

        public double ToDouble(int offset) => BigEndianConverter.ToDouble(_bytes, offset);

        /// <summary>
        /// Takes bitCount bits from bit bitOffset of the count-byte value at offset, e.g. count 2,
        /// bitOffset 4 and bitCount 3 give bits 4 to 6 of the word, shifted down to bit 0.
        /// </summary>
        public bool ToBoolFromBits(int offset, int count, int bitOffset, int bitCount) => GetBits(offset, count, bitOffset, bitCount) != 0;

        public byte ToByteFromBits(int offset, int count, int bitOffset, int bitCount) => (byte)GetBits(offset, count, bitOffset, bitCount);

        public short ToShortFromBits(int offset, int count, int bitOffset, int bitCount) => (short)GetBits(offset, count, bitOffset, bitCount);

        public ushort ToUShortFromBits(int offset, int count, int bitOffset, int bitCount) => (ushort)GetBits(offset, count, bitOffset, bitCount);

        public int ToIntFromBits(int offset, int count, int bitOffset, int bitCount) => (int)GetBits(offset, count, bitOffset, bitCount);

        public uint ToUIntFromBits(int offset, int count, int bitOffset, int bitCount) => (uint)GetBits(offset, count, bitOffset, bitCount);

        /// <summary>
        /// Byte layout: prefix character, major, minor, revision.
        /// </summary>
        public DeviceVersion ToDeviceVersion(int offset) => DeviceVersion.FromPmcVersion(_bytes.Skip(offset));

        /// <summary>
        /// One byte per part, up to four (major, minor, build, revision). Parts not read are 0, so
        /// ToString(count) shows exactly the bytes read, e.g. 1 2 3 gives "1.2.3".
        /// </summary>
        public Version ToVersion(int offset, int count)
        {
            var parts = new int[4];
            for (var i = 0; i < Math.Min(count, parts.Length); i++)
                parts[i] = _bytes[offset + i];
            return new Version(parts[0], parts[1], parts[2], parts[3]);
        }

        public IPAddress ToIpAddress(int offset) => new IPAddress(_bytes.AsSpan(offset, 4));

        public MacAddress ToMacAddress(int offset, int count) => new MacAddress(_bytes, offset, count);

        /// <summary>
        /// Six bytes with the last one as the first byte of the address.
        /// </summary>
        public MacAddress ToMacAddressReversed(int offset)
        {
            var bytes = ToArray(offset, 6);
            Array.Reverse(bytes);
            return new MacAddress(bytes, 0, bytes.Length);
        }

        public Instant ToDateTimeUtc(DateTimeFormat format = DateTimeFormat.S, int offset = 0) => BigEndianConverter.ToUtc(_bytes, format, offset);

        /// <summary>
        /// One character per byte; bytes that are not visible ASCII become invalidChar.
        /// </summary>
        public string ToString(int offset, int count, char invalidChar = ' ') => VisibleAsciiCharsEncoding.GetTextString(_bytes, offset, count, invalidChar);

        /// <summary>
        /// String: one character per byte, zero bytes dropped and line feeds turned into spaces, so
        /// the text stays on one line.
        /// </summary>
        public string ToFormattedString(StringFormat format) => format switch
        {
            StringFormat.String => new string(_bytes.Where(b => b != 0).Select(b => b == '\n' ? ' ' : (char)b).ToArray()),
            _ => throw new ArgumentOutOfRangeException(nameof(format))
        };

        /// <summary>
        /// Sets or clears one bit of the byte at offset.
        /// </summary>
        public void Set(bool value, int bit, int offset)
        {
            if (value)
                _bytes[offset] |= (byte)(1 << bit);
            else
                _bytes[offset] &= (byte)~(1 << bit);
        }

        public void Set(byte value, int offset) => _bytes[offset] = value;

        public void Set(ushort value, int offset) => BigEndianConverter.GetBytes(value).CopyTo(_bytes, offset);

        public void Set(uint value, int offset) => BigEndianConverter.GetBytes(value).CopyTo(_bytes, offset);

        public void Set(float value, int offset) => BigEndianConverter.GetBytes(value).CopyTo(_bytes, offset);

        /// <summary>
        /// Writes every character as one ASCII byte; the text is not cut to a field width.
        /// </summary>
        public void Set(string value, int offset) => BigEndianConverter.GetBytes(value).CopyTo(_bytes, offset);

        public void Set(DeviceVersion value, int offset) => value.ToArray().CopyTo(_bytes, offset);

        public void Set(Instant value, DateTimeFormat format, int offset) => BigEndianConverter.GetBytes(value, format).CopyTo(_bytes, offset);

        /// <summary>
        /// Replaces bitCount bits at targetBitOffset of the count-byte value at targetOffset with
        /// the bits at sourceBitOffset of the count-byte value at sourceOffset. The other target
        /// bits are kept.
        /// </summary>
        public static void CopyBits(byte[] source, int sourceOffset, int sourceBitOffset, byte[] target, int targetOffset, int targetBitOffset, int count, int bitCount)
        {
            var mask = (ulong.MaxValue >> (64 - bitCount)) << targetBitOffset;
            var bits = BigEndianConverter.ToULong(source, sourceOffset, count) >> sourceBitOffset << targetBitOffset;
            var value = (BigEndianConverter.ToULong(target, targetOffset, count) & ~mask) | (bits & mask);
            for (var i = count - 1; i >= 0; i--, value >>= 8)
                target[targetOffset + i] = (byte)value;
        }

        public IEnumerator<byte> GetEnumerator() => ((IEnumerable<byte>)_bytes).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private ulong GetBits(int offset, int count, int bitOffset, int bitCount) => (ToULong(offset, count) >> bitOffset) & (ulong.MaxValue >> (64 - bitCount));
    }
}
