using NodaTime;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// Extensions to simplify access to <see cref="ISystemTimeZone"/>.
    /// </summary>
    public static class ISystemTimeZoneExtensions
    {
        /// <summary>
        /// Gets either the given timezone string or the current configured time zone as fallback.
        /// </summary>
        /// <param name="systemTimeZone"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTimeZone Get(this ISystemTimeZone systemTimeZone, string timeZone)
        {
            // Unknown or empty zone ids give null, which drops to the configured zone instead of
            // throwing.
            var zone = timeZone.IsNotNullOrEmpty() ? DateTimeZoneProviders.Tzdb.GetZoneOrNull(timeZone) : null;
            return systemTimeZone.Get(zone);
        }

        /// <summary>
        /// Gets either the given timezone or the current configured time zone as fallback.
        /// </summary>
        /// <param name="systemTimeZone"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static DateTimeZone Get(this ISystemTimeZone systemTimeZone, DateTimeZone timeZone)
        {
            // An explicit zone always wins over the configured one.
            return timeZone ?? systemTimeZone.GetCurrent();
        }

        /// <summary>
        /// Gets the current configured time zone.
        /// </summary>
        /// <param name="systemTimeZone"></param>
        /// <returns></returns>
        public static DateTimeZone GetCurrent(this ISystemTimeZone systemTimeZone)
        {
            // Without a service or configured zone the host's system zone is used.
            return systemTimeZone?.Current ?? DateTimeZoneProviders.Tzdb.GetSystemDefault();
        }
    }
}
