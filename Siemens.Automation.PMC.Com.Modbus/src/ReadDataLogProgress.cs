/*
 * Pairs the OID of the first record with the record byte arrays read so far; the OID can be
 * reassigned, but the Records array reference is fixed once built.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using Core;
    using Core.Com;

    public class ReadDataLogProgress
    {
        public EventOid OidOfFirstRecord { get; set; }

        public byte[][] Records { get; }

        public ReadDataLogProgress(EventOid oidOfFirstRecord, byte[][] newRecords)
        {
            OidOfFirstRecord = oidOfFirstRecord;
            Records = newRecords;
        }
    }
}
