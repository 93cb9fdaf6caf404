/*
 * Presents several IDataPointValues sources, plus manually set values for computed data points, as
 * one value store. Sources are searched in list order and the first whose HasValue reports the
 * name answers, so earlier sources shadow later ones. Manual values, set through
 * IDataPointValuesEditable.Add, take precedence over the sources in GetValue but are only a
 * fallback in the typed getters and GetStructure.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DataPointValuesComposite : IDataPointValuesEditable, IDataPointValues, IEquatable<IDataPointValues>
    {
        private readonly List<IDataPointValues> _values;
        /// <summary>
        /// Keyed by the data point object, yet every lookup searches by Name, so two distinct
        /// points sharing a name can both be stored and the first one found by enumeration answers.
        /// </summary>
        private readonly Dictionary<IComputedDataPoint, object> _manualValues = new Dictionary<IComputedDataPoint, object>();

        /// <summary>
        /// The params array is copied into a new list, so no arguments give an empty source list
        /// and later Add calls do not touch the caller's array.
        /// </summary>
        public DataPointValuesComposite(params IDataPointValues[] values)
        {
            _values = values.ToList();
        }

        public void Add(IDataPointValues values)
        {
            _values.Add(values);
        }

        /// <summary>
        /// Indexes only the sources, not the manual values; an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IDataPointValues this[int index] => _values[index];

        /// <summary>
        /// A manual value is returned as a Valid ChannelValue, taking its quality from a
        /// QualifiedValue wrapper when present; otherwise the first source that has the name
        /// answers, and NotSupported with no pollable results when none does.
        /// </summary>
        ChannelValue IDataPointValues.GetValue(string name, IValueFormat format, CultureInfo culture, DateTimeZone timeZone)
        {
            var el = _manualValues.Keys.FirstOrDefault(x => x.Name == name);
            if (el != null && _manualValues.TryGetValue(el, out var manValue))
            {
                // A caller's format replaces the point's own for unit and formatting; otherwise
                // the point itself serves as the IValueFormat.
                var valueFormat = format ?? el;
                var dpv = ChannelValue.Valid(el, culture, timeZone).SetUnit(valueFormat?.Unit);
                var value = manValue;
                if (manValue is QualifiedValue qualifiedValue)
                {
                    value = qualifiedValue.Value;
                    dpv.Quality = qualifiedValue.Quality;
                }
                // The conversion follows the point's own ValueFormat even when a caller format is
                // given, so an Integer point goes through ToInt64 whatever format is passed;
                // formats not listed here throw NotImplementedException to the caller.
                switch (el.ValueFormat)
                {
                    case ValueFormat.Double:
                        ValueFormatter.Format(Convert.ToDouble(value), valueFormat, dpv);
                        break;
                    case ValueFormat.Float:
                        ValueFormatter.Format(Convert.ToSingle(value), valueFormat, dpv);
                        break;
                    case ValueFormat.Integer:
                        // Signed and unsigned values are widened to 64 bits here, with no
                        // byte-count handling.
                        ValueFormatter.Format(Convert.ToInt64(value), valueFormat, dpv);
                        break;
                    case ValueFormat.Unsigned:
                        ValueFormatter.Format(Convert.ToUInt64(value), valueFormat, dpv);
                        break;
                    case ValueFormat.Text:
                        dpv.SetValue(value.ToString(culture));
                        dpv.RawValue = value.ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new NotImplementedException();
                }
                return dpv;
            }
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetValue(name, format, culture, timeZone);
            }
            return ChannelValue.NotSupported(null, culture, timeZone);
        }

        /// <summary>
        /// Here sources come first and manual values only after them. On a miss, FirstOrDefault
        /// over the dictionary yields a default pair whose Key is null, which the check below
        /// detects; the manual value is converted as stored, without unwrapping a QualifiedValue.
        /// </summary>
        bool IDataPointValues.GetBoolValue(string name, IValueFormat format, bool defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetBoolValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToBoolean(manualValue.Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// Same lookup order as GetBoolValue; a conversion error from a source or from Convert,
        /// such as an out-of-range byte, reaches the caller.
        /// </summary>
        byte IDataPointValues.GetByteValue(string name, IValueFormat format, byte defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetByteValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToByte(manualValue.Value);
            }
            return defaultValue;
        }

        double IDataPointValues.GetDoubleValue(string name, IValueFormat format, double defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetDoubleValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToDouble(manualValue.Value);
            }
            return defaultValue;
        }

        float IDataPointValues.GetFloatValue(string name, IValueFormat format, float defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetFloatValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToSingle(manualValue.Value);
            }
            return defaultValue;
        }

        int IDataPointValues.GetIntValue(string name, IValueFormat format, int defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetIntValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToInt32(manualValue.Value);
            }
            return defaultValue;
        }

        uint IDataPointValues.GetUIntValue(string name, IValueFormat format, uint defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetUIntValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToUInt32(manualValue.Value);
            }
            return defaultValue;
        }

        ushort IDataPointValues.GetUShortValue(string name, IValueFormat format, ushort defaultValue)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetUShortValue(name, format, defaultValue);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return Convert.ToUInt16(manualValue.Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// A manual value is returned only if it already is a T; no IConvertible conversion is
        /// tried, so a value of another type yields null.
        /// </summary>
        T IDataPointValues.GetStructure<T>(string name)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return values.GetStructure<T>(name);
            }
            var manualValue = _manualValues.FirstOrDefault(x => x.Key.Name == name);
            if (manualValue.Key != null)
            {
                return manualValue.Value as T;
            }
            return default(T);
        }

        /// <summary>
        /// True when any source or any manual value carries the name.
        /// </summary>
        bool IDataPointValues.HasValue(string name)
        {
            foreach (var values in _values)
            {
                if (values.HasValue(name))
                    return true;
            }
            var manualValue = _manualValues.Keys.FirstOrDefault(x => x.Name == name);
            return manualValue != null;
        }

        /// <summary>
        /// Setting the same point object again replaces its value; a different object with the same
        /// Name adds a second entry.
        /// </summary>
        void IDataPointValuesEditable.Add(IComputedDataPoint dataPoint, object value)
        {
            _manualValues[dataPoint] = value;
        }

        /// <summary>
        /// Only another DataPointValuesComposite can be equal: the sources must match one by one in
        /// order by their Equals, and the manual values must match pairwise in dictionary
        /// enumeration order.
        /// </summary>
        public bool Equals(IDataPointValues other)
        {
            var self = this;
            var rhs = other as DataPointValuesComposite;
            if (rhs == null)
                return false;

            if (!self._values.SequenceEqual(rhs._values))
                return false;

            if (!self._manualValues.SequenceEqual(rhs._manualValues))
                return false;

            return true;
        }

        protected bool Equals(DataPointValuesComposite other)
        {
            return Equals(_values, other._values) && Equals(_manualValues, other._manualValues);
        }

        /// <summary>
        /// Requires the exact same runtime type before comparing contents.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((IDataPointValues)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((_values != null ? _values.GetHashCode() : 0) * 397) ^ (_manualValues != null ? _manualValues.GetHashCode() : 0);
            }
        }
    }
}
