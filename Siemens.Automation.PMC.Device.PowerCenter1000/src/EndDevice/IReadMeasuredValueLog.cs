using Siemens.Automation.PMC.Core.Com;
using NodaTime;
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    /// <summary>
    /// Setup for reading a measured value log between two object ids; entries come out through the
    /// observable.
    /// </summary>
    public interface IReadMeasuredValueLog : IDeviceActionInit
    {
        void SetCultureAndTimeZone(CultureInfo culture, DateTimeZone timeZone);

        void SetOids(LogEntryOid fromOid, LogEntryOid toOid);

        /// <summary>
        /// The numeric log type values are set by the device firmware and must not be renumbered.
        /// </summary>
        void SetLogType(MeasuredValueLogType logType);

        IObservable<MeasuredValueLogEntry> WhenMeasuredLogLogRead { get; }
    }

    /// <summary>
    /// Represents all measured value log types.
    /// The numbers must fit the value defined in device information document of the fw.
    /// </summary>
    public enum MeasuredValueLogType
    {
        Log1 = 1,
        Log2 = 2,
        Log3 = 3,
        Log4 = 4,
        Log5 = 5,
        Log6 = 6
    }
}
