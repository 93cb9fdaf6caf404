using System;
using System.Globalization;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// A 6-byte MAC address, written as six hex pairs joined by '-'.
    /// </summary>
    public readonly struct MacAddress : IEquatable<MacAddress>
    {
        private const int Length = 6;

        public static readonly MacAddress Empty = new MacAddress(new byte[Length], 0, Length);
        public static readonly MacAddress Broadcast = new MacAddress(Enumerable.Repeat((byte)0xFF, Length).ToArray(), 0, Length);

        private readonly byte[] _bytes;

        /// <summary>
        /// Copies the address from the given place; missing bytes (or null) are zero.
        /// </summary>
        public MacAddress(byte[] bytes, int offset, int count)
        {
            _bytes = new byte[Length];
            if (bytes != null)
                Array.Copy(bytes, offset, _bytes, 0, Math.Max(0, Math.Min(Math.Min(count, Length), bytes.Length - offset)));
        }

        private ReadOnlySpan<byte> Bytes => _bytes ?? new byte[Length];

        public bool IsEmpty => Bytes.SequenceEqual(Empty.Bytes);

        public void CopyTo(byte[] destination, int offset) => Bytes.CopyTo(destination.AsSpan(offset));

        public byte[] GetBytes() => Bytes.ToArray();

        /// <summary>
        /// Accepts six hex pairs separated by '-', ':' or nothing; null or empty text gives Empty.
        /// </summary>
        public static MacAddress Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return Empty;
            var hex = text.Trim().Replace("-", "").Replace(":", "").Replace(" ", "");
            if (hex.Length != 2 * Length)
                throw new FormatException($"'{text}' is no MAC address");
            var bytes = new byte[Length];
            for (var i = 0; i < Length; i++)
                bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new MacAddress(bytes, 0, Length);
        }

        public override string ToString() => BitConverter.ToString(Bytes.ToArray());

        public bool Equals(MacAddress other) => Bytes.SequenceEqual(other.Bytes);

        public bool Equals(ReadOnlySpan<byte> other) => Bytes.SequenceEqual(other);

        public override bool Equals(object obj) => obj is MacAddress other && Equals(other);

        public override int GetHashCode() => BitConverter.ToInt32(Bytes.ToArray(), 2);

        public static bool operator ==(MacAddress left, MacAddress right) => left.Equals(right);

        public static bool operator !=(MacAddress left, MacAddress right) => !left.Equals(right);

        public static bool operator ==(MacAddress left, Span<byte> right) => left.Bytes.SequenceEqual(right);

        public static bool operator !=(MacAddress left, Span<byte> right) => !(left == right);
    }
}
