using System;
using NodaTime;
using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
    public static class InstantExtensions
    {
        /// <summary>
        /// Shifts the timestamp left to a given time zone; e.g. - the correct offset has to be applied
        /// in Berlin the offset is +1h during winter and +2h during summer
        /// so shift reduces this offset, so the timestamp will be 1 or 2 hours left
        /// the time might change.
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="timeZone">Optional time zone, e.g. Europe/Berlin</param>
        /// <returns></returns>
        public static Instant ShiftLeft(this Instant timestamp, DateTimeZone timeZone)
        {
            if (timeZone == null)
                return timestamp;
            // Offset at this instant, so it follows daylight saving. E.g. Berlin in summer gives
            // 7200 s, and the instant moves 2 h earlier.
            int offsetTotalSeconds = timestamp.InZone(timeZone).ToOffsetDateTime().Offset.Seconds; //In seconds

            return timestamp.Minus(Duration.FromSeconds(offsetTotalSeconds));
        }

        /// <summary>
        /// Shifts the timestamp right to a given time zone; e.g. - the correct offset has to be applied
        /// in Berlin the offset is +1h during winter and +2h during summer
        /// so shift increases this offset, so the timestamp will be 1 or 2 hours right
        /// the time might change.
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="timeZone">Optional time zone, e.g. Europe/Berlin</param>
        /// <returns></returns>
        public static Instant ShiftRight(this Instant timestamp, DateTimeZone timeZone)
        {
            if (timeZone == null)
                return timestamp;
            // Same offset lookup as ShiftLeft, but added. ShiftRight(ShiftLeft(x)) may not return
            // x when the two instants fall on different sides of a daylight-saving change.
            int offsetTotalSeconds = timestamp.InZone(timeZone).ToOffsetDateTime().Offset.Seconds; //In seconds

            return timestamp.Plus(Duration.FromSeconds(offsetTotalSeconds));
        }

        public static String ToDisplayValue(this Instant timestamp, DateTimeZone timeZone, CultureInfo culture)
        {
            // timeZone is not null-checked here, unlike in the shift methods.
            return timestamp.InZone(timeZone).ToString(NodaTextPatterns.WithOffset, culture);
        }

        /// <summary>
        /// The bytes BigEndianConverter.ToUtc reads back in the same format.
        /// </summary>
        public static byte[] GetBytes(this Instant value, DateTimeFormat format)
        {
            return BigEndianConverter.GetBytes(value, format);
        }

        public static String ToIso8601(this Instant timestamp)
        {
            // The fraction is a literal ".0", so sub-second precision is dropped. "Z" is appended
            // as text whatever the instant.
            return timestamp.ToString("yyyy-MM-ddTHH:mm:ss.0'Z'", CultureInfo.InvariantCulture);
        }
    }
}
