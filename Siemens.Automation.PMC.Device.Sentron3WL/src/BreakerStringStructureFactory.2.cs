/*
 * Turns a big-endian byte buffer into a BreakerString by reading the bytes in pairs and mapping
 * each byte to one character. Null bytes are dropped and newlines become spaces. The factory keeps
 * the buffer it was given and rebuilds the text on every Get call.
 */
using System;
using System.Text;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class BreakerStringStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public BreakerStringStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        /// <summary>
        /// The caller picks T; `as` gives null unless T is BreakerString or a type it derives from,
        /// so asking for any other type returns null rather than throwing.
        /// </summary>
        T IStructureFactory.Get<T>()
        {
            var builder = new StringBuilder();
            // Reads two bytes per pass; for example, a 4-byte buffer gives passes at idx 0 and 2,
            // which append bytes 0, 1, 2 and 3 in buffer order.
            for (var idx = 0; idx < _bytes.Length; idx += 2)
            {
                Append(builder, _bytes.Bytes[idx]);
                Append(builder, _bytes.Bytes[idx + 1]);
            }

            var value = new BreakerString
            {
                Text = builder.ToString(),
            };

            return value as T;
        }

        /// <summary>
        /// A null byte is skipped, not treated as a terminator, so bytes after it are still
        /// appended; for example, "A\0B" yields "AB".
        /// </summary>
        private void Append(StringBuilder builder, byte nextChar)
        {
            if (nextChar == '\0')
            {
                return;
            }
            else if (nextChar == '\n')
            {
                builder.Append(" ");
            }
            else
            {
                // Convert.ToChar on a byte gives the character whose code equals the byte value,
                // so 0x41 becomes 'A'.
                builder.Append(Convert.ToChar(nextChar));
            }
        }
    }
}
