/*
 * Wraps a stream and drops every byte that VisibleAsciiCharsEncoding.IsValidXml rejects, both when
 * reading and when writing. Capability flags, length, seeking, flushing and SetLength pass
 * straight through to the wrapped stream. Reads go through an internal scratch buffer whose size
 * is set at construction.
 */
using System;
using System.IO;
using System.Linq;



namespace Siemens.Automation.PMC.Core
{
    public class InvalidXmlSkippingStream : Stream
    {
        private readonly byte[]         _buffer;
        private readonly Stream         _stream;

        public override bool            CanRead     => _stream.CanRead;
        public override bool            CanSeek     => _stream.CanSeek;
        public override bool            CanWrite    => _stream.CanWrite;
        public override long            Length      => _stream.Length;
        public override long            Position    { get; set; }



        /// <summary>
        /// The scratch buffer only bounds how many raw bytes one inner read takes, 64 KiB by
        /// default.
        /// </summary>
        public InvalidXmlSkippingStream(Stream stream, int bufferSize = 64 * 1024)
        {
            if(stream == null)
                throw new ArgumentNullException();
            if(bufferSize <= 0)
                throw new ArgumentException("Buffer size must be > 0!", "bufferSize");

            _buffer = new byte[bufferSize];
            _stream = stream;
        }



        public override void Flush()
        {
            _stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _stream.SetLength(value);
        }

        /// <summary>
        /// Reads until count raw bytes are consumed (more while none is kept) or the source ends. The result counts only kept
        /// bytes, e.g. 10 read with 2 rejected returns 8.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int totalRead = 0;
            int validContentLength = 0;

            do
            {
                // Never requests more raw bytes than remain of count. Kept bytes can never
                // outnumber raw bytes, so they always fit between offset and offset + count.
                int lengthBytesRead = _stream.Read(_buffer, 0, Math.Min(_buffer.Length, count - totalRead));
                if(lengthBytesRead == 0)
                {
                    // At the end of the source it returns what was kept so far, which is 0 only if
                    // nothing was kept.
                    return validContentLength;
                }

                totalRead += lengthBytesRead;
                for(int lengthByte = 0; lengthByte < lengthBytesRead; lengthByte++)
                {
                    byte currentData = _buffer[lengthByte];
                    if(VisibleAsciiCharsEncoding.IsValidXml(currentData))
                    {
                        buffer[offset + validContentLength] = currentData;
                        validContentLength++;
                    }
                }
                // If nothing has been kept yet, the raw count restarts, so the call keeps reading
                // instead of returning 0, which callers would take as end of stream. Example:
                // count 10 with a first read of 10 rejected bytes triggers another read.
                if(validContentLength == 0)
                    totalRead = 0;
            }
            while(totalRead < count);
            return validContentLength;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // If every byte passes, the caller's range is written unchanged. At the first rejected
            // byte a filtered copy of the range is built instead, leaving the caller's array
            // untouched. Example: 5 bytes with 1 rejected write 4.
            for(int index = offset; index < offset + count; index++)
            {
                if(!VisibleAsciiCharsEncoding.IsValidXml(buffer[index]))
                {
                    buffer = buffer
                        .Skip(offset)
                        .Take(count)
                        .Where(VisibleAsciiCharsEncoding.IsValidXml)
                        .ToArray();
                    offset = 0;
                    count = buffer.Length;
                    break;
                }
            }

            _stream.Write(buffer, offset, count);
        }
    }
}
