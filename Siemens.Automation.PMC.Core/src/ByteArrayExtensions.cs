using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Two upper-case hex digits per byte, joined with the separator; withPrefix puts "0x"
        /// before each byte, e.g. (";", true) gives "0x01;0x03".
        /// </summary>
        public static string ToHexString(this IEnumerable<byte> bytes, string separator = "", bool withPrefix = false)
            => string.Join(separator, bytes.Select(x => (withPrefix ? "0x" : "") + x.ToString("X2")));

        /// <summary>
        /// Each byte formatted with the format, joined with the separator, e.g. (",", "x2") gives "01,0a".
        /// </summary>
        public static string ToString(this byte[] bytes, string separator, string format)
            => string.Join(separator, bytes.Select(x => x.ToString(format)));

        /// <summary>
        /// Big-endian value of the two bytes at offset.
        /// </summary>
        public static ushort ToUShort(this IEnumerable<byte> bytes, int offset = 0)
        {
            var b = bytes.Skip(offset).Take(2).ToArray();
            return (ushort)(b[0] << 8 | b[1]);
        }

        /// <summary>
        /// Big-endian bytes, high byte first.
        /// </summary>
        public static byte[] GetBytes(this ushort value) => new[] { (byte)(value >> 8), (byte)value };

        /// <summary>
        /// Big-endian bytes, high byte first.
        /// </summary>
        public static byte[] GetBytes(this uint value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        /// <summary>
        /// True if all bits of mask are set.
        /// </summary>
        public static bool IsSet(this byte value, byte mask) => (value & mask) == mask;
    }
}
