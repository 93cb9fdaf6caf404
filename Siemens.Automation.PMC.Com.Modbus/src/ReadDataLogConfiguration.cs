/*
 * Holds a chunk size fixed at construction and exposes it only through IReadDataLogConfiguration.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ReadDataLogConfiguration : IReadDataLogConfiguration
    {
        private readonly byte _chunkSize;

        byte IReadDataLogConfiguration.ChunkSize => _chunkSize;

        public ReadDataLogConfiguration(byte chunkSize)
        {
            _chunkSize = chunkSize;
        }
    }
}
