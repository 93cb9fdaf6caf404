/*
 * The init interface that hands a date-time action an instant together with its culture and time
 * zone.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Globalization;
using NodaTime;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public interface ISetDateTimeInit : IDeviceActionInit
    {
        void SetParameters(Instant dateTime, CultureInfo culture, DateTimeZone timeZone);
    }
}
