/*
 * Mutable settings for file record reads. RecordNumberOffset defaults to 0 and is added to each
 * sub-request's record number when ReadFileRecordRequest builds its frame. MaxByteCount defaults
 * to ReadFileRecordRequest.MaxByteCount. The interface exposes both read-only.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ReadFileRecordConfiguration : IReadFileRecordConfiguration
    {
        public int RecordNumberOffset { get; set; } = 0;
        public byte MaxByteCount { get; set; } = ReadFileRecordRequest.MaxByteCount;

        byte IReadFileRecordConfiguration.MaxByteCount => MaxByteCount;
        int IReadFileRecordConfiguration.RecordNumberOffset => RecordNumberOffset;
    }
}
