namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IReadDataLogConfiguration
    {
        /// <summary>
        /// Records per read request.
        /// </summary>
        byte ChunkSize { get; }
    }
}
