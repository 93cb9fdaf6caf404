/*
 * Convenience overloads over IDataPointValues that all look values up by name. IPollable overloads
 * use pollable.Name and, unless a format is given, the pollable's GetValueFormat(). The local
 * variants fix the culture to CurrentUICulture and the time zone to the system default from the
 * TZDB provider. The typed getters forward per-type default values: false, 0xFF, NaN, 0, 0xFFFF
 * and 0U.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IDataPointValuesExtensions
    {
        public static ChannelValue GetValue(this IDataPointValues values, string name, CultureInfo culture = null,
            DateTimeZone timeZone = null)
        {
            // A null format is passed, so only the name drives the lookup.
            return values.GetValue(name, null, culture, timeZone);
        }

        public static ChannelValue GetValue(this IDataPointValues values, IPollable pollable,
            IValueFormat format, CultureInfo culture = null, DateTimeZone timeZone = null)
        {
            return values.GetValue(pollable.Name, format, culture, timeZone);
        }

        public static ChannelValue GetValue(this IDataPointValues values, IPollable pollable,
            CultureInfo culture = null, DateTimeZone timeZone = null)
        {
            return values.GetValue(pollable.Name, pollable.GetValueFormat(), culture, timeZone);
        }

        public static ChannelValue GetLocalValue(this IDataPointValues values, IPollable pollable)
        {
            // Local values use CurrentUICulture, whereas GetDisplayValues falls back to
            // CurrentCulture.
            return values.GetValue(pollable, pollable.GetValueFormat(), CultureInfo.CurrentUICulture,
                DateTimeZoneProviders.Tzdb.GetSystemDefault());
        }

        public static ChannelValue GetLocalValue(this IDataPointValues values, string name)
        {
            return values.GetValue(name, null, CultureInfo.CurrentUICulture,
                DateTimeZoneProviders.Tzdb.GetSystemDefault());
        }

        public static IEnumerable<ChannelValue> GetDisplayValues(this IDataPointValues values,
            IEnumerable<IPollable> pollables, CultureInfo culture, DateTimeZone timeZone)
        {
            // A null culture becomes CurrentCulture; a null timeZone is passed through unchanged.
            var currentCulture = culture ?? CultureInfo.CurrentCulture;
            // Being an iterator, this runs only when enumerated, and each enumeration reads the
            // values again, so the culture fallback is taken when enumeration starts, not at the
            // call.
            foreach (var pollable in pollables)
            {
                var value = values.GetValue(pollable, pollable.GetValueFormat(), currentCulture, timeZone);
                yield return value;
            }
        }

        public static string GetStringValue(this IDataPointValues values, string name)
        {
            // Returns the text of the ChannelValue read by name alone.
            return values.GetValue(name).Value;
        }

        public static bool GetBoolValue(this IDataPointValues values, IPollable pollable, bool defaultValue = false)
        {
            return values.GetBoolValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static byte GetByteValue(this IDataPointValues values, IPollable pollable, byte defaultValue = 0xFF)
        {
            return values.GetByteValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static T GetEnumValue<T>(this IDataPointValues values, string name)
        {
            var value = values.GetIntValue(name);
            // Enum.ToObject throws ArgumentException when T is not an enum; an integer with no
            // matching member still converts, e.g. 7 becomes (T)7.
            return (T)Enum.ToObject(typeof(T), value);
        }

        public static double GetDoubleValue(this IDataPointValues values, IPollable pollable,
            double defaultValue = double.NaN)
        {
            return values.GetDoubleValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static float GetFloatValue(this IDataPointValues values, IPollable pollable,
            float defaultValue = float.NaN)
        {
            return values.GetFloatValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static int GetIntValue(this IDataPointValues values, IPollable pollable, int defaultValue = 0)
        {
            return values.GetIntValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static ushort GetUShortValue(this IDataPointValues values, IPollable pollable,
            ushort defaultValue = 0xFFFF)
        {
            return values.GetUShortValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static uint GetUIntValue(this IDataPointValues values, IPollable pollable, uint defaultValue = 0U)
        {
            return values.GetUIntValue(pollable.Name, pollable.GetValueFormat(), defaultValue);
        }

        public static T GetStructure<T>(this IDataPointValues values, IDataPointAddress address) where T : class
        {
            // A null address yields null without touching the values.
            return address == null ? default(T) : values.GetStructure<T>(address.Name);
        }

        public static bool HasValue(this IDataPointValues values, IPollable pollable)
        {
            return values.HasValue(pollable.Name);
        }
    }

}
