namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IReadFileRecordConfiguration
    {
        /// <summary>
        /// Shift added to record numbers before requesting them.
        /// </summary>
        int RecordNumberOffset { get; }
        byte MaxByteCount { get; }
    }
}
