/*
 * Keeps raw values read for polled data points, keyed by the point's name, and turns them on
 * demand into display-ready ChannelValue objects or plain numbers. Add fills the store, skipping
 * nulls and replacing earlier values under the same name. GetValue picks a decoding routine from
 * the ValueFormat of the format passed in, or else the point's own format. Those routines unwrap a
 * QualifiedValue to take its value and quality, and treat all-ones unsigned values or NaN floats
 * as not supported. The typed getters convert the stored value directly with Convert and return
 * the caller's default when the name is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NodaTime;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DataPointValues : IDataPointValues, IEquatable<IDataPointValues>
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(DataPointValues), "");

        /// <summary>
        /// Each entry keeps the pollable with its value so GetValue can later read the point's
        /// format and byte count; Add never stores null here.
        /// </summary>
        private readonly Dictionary<string, (IPollable pollable, object value)> _values
            = new Dictionary<string, (IPollable pollable, object value)>();

        /// <summary>
        /// A missing name is logged and yields a NotSupported value with no pollable. Otherwise the
        /// result starts as Valid for the stored pollable, and the chosen routine fills in the
        /// display value, the raw value and, in some cases, the quality.
        /// </summary>
        ChannelValue IDataPointValues.GetValue(string name, IValueFormat format, CultureInfo culture, DateTimeZone timeZone)
        {
            if (!_values.TryGetValue(name, out var value))
            {
                _logger.Error("Value not found for '" + name + "'!");
                return ChannelValue.NotSupported(null, culture, timeZone);
            }

            var pollable = value.pollable;
            var rawValue = value.value;

            var dataPointValue = ChannelValue.Valid(pollable, culture, timeZone);

            // A format passed by the caller wins over the point's own; with neither, the Valid
            // value is returned with no unit and no value set.
            var formatTmp = format ?? pollable.GetValueFormat();
            if (formatTmp == null)
                return dataPointValue;

            dataPointValue.SetUnit(formatTmp.Unit);

            // Any failure while decoding, such as an unboxing mismatch or a Convert overflow, is
            // only logged; the caller still gets the ChannelValue as far as it was filled, with
            // whatever quality had been set by then.
            try
            {
                switch (formatTmp.ValueFormat)
                {
                    case ValueFormat.DateTime_Unix:
                        GetValueDateTimeUnix(rawValue, dataPointValue);
                        break;
                    case ValueFormat.Float:
                        GetValueFloat(formatTmp, rawValue, dataPointValue);
                        break;
                    case ValueFormat.Integer:
                        GetValueInteger(pollable, formatTmp, rawValue, dataPointValue);
                        break;
                    case ValueFormat.Text:
                        {
                            dataPointValue.SetValue(rawValue.ToString(culture));
                            // The raw form uses the invariant culture so it does not vary with the
                            // display culture.
                            dataPointValue.RawValue = rawValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        }
                    case ValueFormat.Unsigned:
                        GetValueUnsigned(pollable, formatTmp, rawValue, dataPointValue);
                        break;
                    case ValueFormat.Unsigned_DateTime_Unix:
                        GetValueUnsignedDateTimeUnix(pollable, formatTmp, rawValue, dataPointValue);
                        break;
                    default:
                        dataPointValue.SetValue(rawValue.ToString(culture));
                        dataPointValue.RawValue = rawValue.ToString("0.###", CultureInfo.InvariantCulture);
                        break;
                }
            }
            catch (Exception ex)
            {
                _logger.Warn($"Invalid value for '{name}': '{rawValue}': {ex}");
            }
            return dataPointValue;
        }

        /// <summary>
        /// Strings are read case-insensitively: 'true' gives true, 'false' and empty give false,
        /// and anything else is parsed as an integer where nonzero means true, so '2' is true, '0'
        /// is false and 'yes' throws FormatException to the caller. Other values go through
        /// Convert.ToBoolean, so a number is true when nonzero. The format argument is not used.
        /// </summary>
        bool IDataPointValues.GetBoolValue(string name, IValueFormat format, bool defaultValue)
        {
            if (!_values.TryGetValue(name, out var value))
                return defaultValue;

            if (value.value is string boolValue)
            {
                switch (boolValue.ToLowerInvariant())
                {
                    case "true":
                        return true;
                    case "false":
                    case "":
                        return false;
                }

                return Convert.ToBoolean(Convert.ToInt32(boolValue));
            }

            return value.value != null && Convert.ToBoolean(value.value);
        }

        /// <summary>
        /// Like the other typed getters below, this ignores format and does not catch conversion
        /// errors, so a stored 300 throws OverflowException here instead of returning the default;
        /// the default is used only when the name is absent.
        /// </summary>
        byte IDataPointValues.GetByteValue(string name, IValueFormat format, byte defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToByte(value.value) : defaultValue;
        }

        double IDataPointValues.GetDoubleValue(string name, IValueFormat format, double defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToDouble(value.value) : defaultValue;
        }

        float IDataPointValues.GetFloatValue(string name, IValueFormat format, float defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToSingle(value.value) : defaultValue;
        }

        int IDataPointValues.GetIntValue(string name, IValueFormat format, int defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToInt32(value.value) : defaultValue;
        }

        uint IDataPointValues.GetUIntValue(string name, IValueFormat format, uint defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToUInt32(value.value) : defaultValue;
        }

        ushort IDataPointValues.GetUShortValue(string name, IValueFormat format, ushort defaultValue)
        {
            return _values.TryGetValue(name, out var value) ? Convert.ToUInt16(value.value) : defaultValue;
        }

        /// <summary>
        /// A value already of type T is returned as is. Otherwise an IConvertible value is
        /// converted with the invariant culture, and the 'as' cast gives null if the result is not
        /// a T. An absent name, or a value that is neither, gives null.
        /// </summary>
        T IDataPointValues.GetStructure<T>(string name)
        {
            if (_values.TryGetValue(name, out var value))
            {
                if (value.value is T result)
                    return result;

                if (value.value is IConvertible convertible)
                    return convertible.ToType(typeof(T), CultureInfo.InvariantCulture) as T;
            }
            return default(T);
        }

        bool IDataPointValues.HasValue(string name)
        {
            return _values.ContainsKey(name);
        }

        /// <summary>
        /// Nulls are dropped, so HasValue stays false for a point that read nothing, and an earlier
        /// value under the same name is kept rather than cleared.
        /// </summary>
        public void Add(IPollable pollable, object value)
        {
            if (value != null)
            {
                _values[pollable.Name] = (pollable, value);
            }
        }

        /// <summary>
        /// The raw value must be a boxed NodaTime Instant; anything else, including a
        /// QualifiedValue wrapper, throws InvalidCastException, which GetValue catches and logs.
        /// </summary>
        private static void GetValueDateTimeUnix(object rawValue, ChannelValue dataPointValue)
        {
            var dateTime = (Instant)rawValue;
            dataPointValue.SetValue(dateTime.ToDisplayValue(dataPointValue.TimeZone, dataPointValue.Culture));
            dataPointValue.RawValue = dateTime.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NaN marks an unavailable reading: the quality becomes the wrapper's quality or
        /// NotSupported, the raw text is 'NaN' and no display value is set.
        /// </summary>
        private static void GetValueFloat(IValueFormat formatTmp, object rawValue, ChannelValue dataPointValue)
        {
            var valueNumber = Convert.ToSingle(GetValue(rawValue));
            if (float.IsNaN(valueNumber))
            {
                dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.NotSupported));
                dataPointValue.RawValue = valueNumber.ToString(CultureInfo.InvariantCulture);
                return;
            }
            ValueFormatter.Format(valueNumber, formatTmp, dataPointValue);
        }

        /// <summary>
        /// Quality is set before any conversion, from a QualifiedValue wrapper or else Valid. The
        /// byte count picks the signed width, so with 2 bytes a raw 40000 exceeds Int16 and throws
        /// OverflowException, logged by GetValue; byte counts other than 1, 2, 4 and 8 leave the
        /// value unset.
        /// </summary>
        private static void GetValueInteger(IPollable pollable, IValueFormat formatTmp, object rawValue, ChannelValue dataPointValue)
        {
            dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.Valid));

            // Unknown raw values arrive as an empty string instead of a real value.
            // We return 0 instead ...
            if (GetValue(rawValue) is string value && value.IsNullOrEmpty())
            {
                // The check runs on the unwrapped value, so an empty string inside a
                // QualifiedValue also maps to 0, keeping the quality set above.
                ValueFormatter.Format(0, formatTmp, dataPointValue);
                return;
            }

            switch (pollable.GetByteCount())
            {
                case 1:
                    ValueFormatter.Format(Convert.ToSByte(GetValue(rawValue)), formatTmp, dataPointValue);
                    return;
                case 2:
                    ValueFormatter.Format(Convert.ToInt16(GetValue(rawValue)), formatTmp, dataPointValue);
                    return;
                case 4:
                    ValueFormatter.Format(Convert.ToInt32(GetValue(rawValue)), formatTmp, dataPointValue);
                    return;
                case 8:
                    ValueFormatter.Format(Convert.ToInt64(GetValue(rawValue)), formatTmp, dataPointValue);
                    return;
            }
        }

        /// <summary>
        /// All-ones marks 'not supported' for 2, 4 and 8 bytes: with 2 bytes, 65535 sets the
        /// quality to the wrapper's or NotSupported and leaves the value unformatted, while 65534
        /// is formatted. A 1-byte value has no marker, so 255 is shown. Unlisted byte counts leave
        /// the value unset.
        /// </summary>
        private static void GetValueUnsigned(IPollable pollable, IValueFormat formatTmp, object rawValue,
            ChannelValue dataPointValue)
        {
            // Unknown raw values arrive as an empty string instead of a real value.
            // We return 0 instead ...
            if (rawValue is string value && value.IsNullOrEmpty())
            {
                ValueFormatter.Format(0, formatTmp, dataPointValue);
                return;
            }

            var byteCount = pollable.GetByteCount();
            switch (byteCount)
            {
                case 1:
                    ValueFormatter.Format(Convert.ToByte(GetValue(rawValue)), formatTmp, dataPointValue);
                    dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.Valid));
                    return;
                case 2:
                    var valueTwoBytes = Convert.ToUInt16(GetValue(rawValue));
                    if (valueTwoBytes == ushort.MaxValue)
                    {
                        dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.NotSupported));
                        return;
                    }
                    ValueFormatter.Format(valueTwoBytes, formatTmp, dataPointValue);
                    return;
                case 4:
                    var valueFourBytes = Convert.ToUInt32(GetValue(rawValue));
                    if (valueFourBytes == uint.MaxValue)
                    {
                        dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.NotSupported));
                        return;
                    }
                    ValueFormatter.Format(valueFourBytes, formatTmp, dataPointValue);
                    return;
                case 8:
                    var valueEightBytes = Convert.ToUInt64(GetValue(rawValue));
                    if (valueEightBytes == ulong.MaxValue)
                    {
                        dataPointValue.SetQuality(GetQuality(rawValue, ValueQuality.NotSupported));
                        return;
                    }
                    ValueFormatter.Format(valueEightBytes, formatTmp, dataPointValue);
                    return;
            }
        }

        /// <summary>
        /// Handles only 8-byte points, whose raw value must be a QualifiedValue: its value is
        /// formatted as a 32-bit unsigned number and its quality and optional timestamp are copied
        /// over. A plain raw value throws InvalidCastException and a value above uint.MaxValue
        /// throws OverflowException, both logged by GetValue; other byte counts leave the value
        /// unset.
        /// </summary>
        private static void GetValueUnsignedDateTimeUnix(IPollable pollable, IValueFormat formatTmp, object rawValue,
            ChannelValue dataPointValue)
        {
            // Unknown raw values arrive as an empty string instead of a real value.
            // We return 0 instead ...
            if (rawValue is string value && value.IsNullOrEmpty())
            {
                ValueFormatter.Format(0, formatTmp, dataPointValue);
                return;
            }

            var byteCount = pollable.GetByteCount();
            if (byteCount == 8)
            {
                var qualifiedValue = (QualifiedValue)rawValue;
                ValueFormatter.Format(Convert.ToUInt32(qualifiedValue.Value), formatTmp, dataPointValue);
                dataPointValue.SetQuality(qualifiedValue.Quality);
                if (qualifiedValue.Timestamp != null)
                {
                    dataPointValue.SetTimestamp(qualifiedValue.Timestamp.Value);
                }
            }
        }

        /// <summary>
        /// Returns the wrapper's quality when the raw value is a QualifiedValue, else the given
        /// default.
        /// </summary>
        private static ValueQuality GetQuality(object rawValue, ValueQuality defaultQuality)
        {
            var qualifiedValue = rawValue as QualifiedValue;
            return qualifiedValue != null ? qualifiedValue.Quality : defaultQuality;
        }

        private static object GetValue(object rawValue)
        {
            var qualifiedValue = rawValue as QualifiedValue;
            return qualifiedValue != null ? qualifiedValue.Value : rawValue;
        }

        /// <summary>
        /// Any argument that is not a DataPointValues, including null, becomes null and so compares
        /// unequal.
        /// </summary>
        public bool Equals(IDataPointValues other)
        {
            return Equals(other as DataPointValues);
        }

        /// <summary>
        /// Equal means the same number of names and, for each name, an equal (pollable, value) pair
        /// by default equality; boxed values use their own Equals, so a stored int 5 and a stored
        /// long 5 differ.
        /// </summary>
        public bool Equals(DataPointValues rhs)
        {
            if (rhs == null)
                return false;
            var self = this;
            if (self._values.Count != rhs._values.Count)
                return false;

            foreach (var setting in self._values)
            {
                if (!rhs._values.TryGetValue(setting.Key, out var rhsSetting))
                    return false;

                if (!setting.Value.Equals(rhsSetting))
                    return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IDataPointValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
