using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Text of one byte per character, limited to visible ASCII: space (0x20) to '~' (0x7E).
    /// </summary>
    public static class VisibleAsciiCharsEncoding
    {
        public static bool IsValidText(byte value) => value >= 0x20 && value <= 0x7E;

        /// <summary>
        /// XML 1.0 allows no control characters but tab, line feed and carriage return. Bytes from
        /// 0x80 are kept, because they are parts of UTF-8 characters.
        /// </summary>
        public static bool IsValidXml(byte value) => value >= 0x20 || value == '\t' || value == '\n' || value == '\r';

        /// <summary>
        /// Bytes that are not visible ASCII become '?'.
        /// </summary>
        public static string GetTextString(byte[] bytes) => GetTextString(bytes, 0, bytes.Length, '?');

        /// <summary>
        /// Bytes that are not visible ASCII become invalidChar. A range past the end of bytes is
        /// cut short.
        /// </summary>
        public static string GetTextString(byte[] bytes, int offset, int count, char invalidChar)
            => new string(bytes.Skip(offset).Take(count).Select(b => IsValidText(b) ? (char)b : invalidChar).ToArray());

        /// <summary>
        /// Bytes that are not visible ASCII are left out.
        /// </summary>
        public static string GetTextStringIgnoreInvalid(byte[] bytes, int offset, int count)
            => new string(bytes.Skip(offset).Take(count).Where(IsValidText).Select(b => (char)b).ToArray());
    }
}
