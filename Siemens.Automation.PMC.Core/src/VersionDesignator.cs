using System;
using System.Text;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// A version as the devices send it: 9 ASCII characters such as "V01.02.03". Unused places are
    /// zero bytes; all zero is the null designator.
    /// </summary>
    public class VersionDesignator
    {
        public const int Length = 9;

        public static readonly VersionDesignator Null = new VersionDesignator(new byte[Length], 0);
        public static readonly VersionDesignator Empty = Parse("");

        private readonly byte[] _bytes = new byte[Length];

        public VersionDesignator(byte[] bytes, int offset) : this(bytes.AsSpan(offset, Length))
        {
        }

        public VersionDesignator(ReadOnlySpan<byte> bytes)
        {
            bytes.Slice(0, Math.Min(Length, bytes.Length)).CopyTo(_bytes);
        }

        /// <summary>
        /// Longer text is cut to 9 characters.
        /// </summary>
        public static VersionDesignator Parse(string text)
        {
            var bytes = Encoding.ASCII.GetBytes((text ?? "").Trim());
            return new VersionDesignator(bytes.AsSpan(0, Math.Min(Length, bytes.Length)));
        }

        public void CopyTo(byte[] destination, int offset) => _bytes.CopyTo(destination, offset);

        public override string ToString() => Encoding.ASCII.GetString(_bytes).TrimEnd('\0', ' ');

        public override bool Equals(object obj) => obj is VersionDesignator other && ToString() == other.ToString();

        public override int GetHashCode() => ToString().GetHashCode();
    }
}
