using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Reads five start/end pairs of UNIX-time values, each 8 bytes wide. Entry n starts at offset
    /// 16·n and ends at 16·n + 8, so the input must be at least 80 bytes.
    /// </summary>
    public class DaylightSavingTableStructureFactory
        : IStructureFactory
    {
        #region private members

        private readonly BigEndianByteArray _bytes;

        #endregion

        #region construction

        public DaylightSavingTableStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        #endregion

        #region implementation of IStructureFactory

        T IStructureFactory.Get<T>()
        {
            var res = new DaylightSavingTable();

            res.Add(new DaylightSavingTable.Entry { StartTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 0), EndTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 8) });
            res.Add(new DaylightSavingTable.Entry { StartTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 16), EndTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 24) });
            res.Add(new DaylightSavingTable.Entry { StartTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 32), EndTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 40) });
            res.Add(new DaylightSavingTable.Entry { StartTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 48), EndTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 56) });
            res.Add(new DaylightSavingTable.Entry { StartTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 64), EndTime = _bytes.ToDateTimeUtc(DateTimeFormat.UnixTime, 72) });

            return res as T;
        }

        #endregion
    }
}
