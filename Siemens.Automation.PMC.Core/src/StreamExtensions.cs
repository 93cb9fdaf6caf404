using System.IO;

namespace Siemens.Automation.PMC.Core
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Reads the rest of the stream into an array; dispose closes the stream afterwards.
        /// </summary>
        public static byte[] ToArray(this Stream stream, bool dispose)
        {
            var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            if (dispose)
                stream.Dispose();
            return memoryStream.ToArray();
        }
    }
}
