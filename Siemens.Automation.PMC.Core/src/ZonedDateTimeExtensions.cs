using NodaTime;
using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extensions for <see cref="ZonedDateTime"/>
    /// </summary>
    public static class ZonedDateTimeExtensions
    {
        /// <summary>
        /// Converts a <see cref="ZonedDateTime"/> into a string using the ISO 8601 format.
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public static string ToIso8601(this ZonedDateTime timestamp)
        {
            // The "o<m>" pattern writes the offset as +HH:mm, or Z for a zero offset, giving e.g.
            // 2020-01-02T03:04:05+01:00.
            return timestamp.ToString("yyyy-MM-ddTHH:mm:sso<m>", CultureInfo.InvariantCulture);
        }
    }
}
