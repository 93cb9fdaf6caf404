using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Siemens.Automation.PMC.Core
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Parses an enum member by name or by number, e.g. "Span2" or "2".
        /// </summary>
        public static T Parse<T>(this string value, bool ignoreCase)
        {
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }

        /// <summary>
        /// Text is read as a number if it is one, otherwise as a member name ignoring case; empty
        /// text gives default(T). Other values convert through their number.
        /// </summary>
        public static T ConvertToEnum<T>(this IConvertible value)
        {
            if (value == null)
                return default(T);

            if (value.GetTypeCode() != TypeCode.String)
                return (T)Enum.ToObject(typeof(T), value.ToInt64(CultureInfo.InvariantCulture));

            var s = value.ToString(CultureInfo.InvariantCulture);
            if (s.Length == 0)
                return default(T);

            return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number)
                ? (T)Enum.ToObject(typeof(T), number)
                : (T)Enum.Parse(typeof(T), s, true);
        }

        /// <summary>
        /// True if all bits of flag are set. A flag of 0 is always set.
        /// </summary>
        public static bool IsSet<T>(this T value, T flag) where T : struct, Enum
        {
            return value.HasFlag(flag);
        }

        /// <summary>
        /// True if at least one bit of flags is set.
        /// </summary>
        public static bool IsAnySet<T>(this T value, T flags) where T : struct, Enum
        {
            return (ToBits(value) & ToBits(flags)) != 0;
        }

        /// <summary>
        /// The defined members whose bits are all set in value, in declaration order; a member of
        /// 0 is always among them.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(this T value) where T : struct, Enum
        {
            return Enum.GetValues<T>().Where(flag => value.HasFlag(flag));
        }

        private static ulong ToBits<T>(T value) where T : struct, Enum
        {
            return value.GetTypeCode() == TypeCode.UInt64
                ? Convert.ToUInt64(value, CultureInfo.InvariantCulture)
                : unchecked((ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
    }
}
