using System;
using System.Globalization;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DataPointValuesOffline : IDataPointValues, IEquatable<IDataPointValues>
    {
        #region IDataPointValues Members
        ChannelValue IDataPointValues.GetValue(string name, IValueFormat format, CultureInfo culture, DateTimeZone timeZone)
        {
            // The name and format are ignored; only the culture and time zone reach the result.
            return ChannelValue.Valid(null, culture, timeZone);
        }

        bool IDataPointValues.GetBoolValue(string dataPointName, IValueFormat format, bool defaultValue)
        {
            // The format is ignored and the caller always gets back the fallback it passed in.
            return defaultValue;
        }
                
        byte IDataPointValues.GetByteValue(string name, IValueFormat format, byte defaultValue)
        {
            return defaultValue;
        }    

        double IDataPointValues.GetDoubleValue(string name, IValueFormat format, double defaultValue)
        {
            return defaultValue;
        }

        float IDataPointValues.GetFloatValue(string name, IValueFormat format, float defaultValue)
        {
            return defaultValue;
        }        
        
        int IDataPointValues.GetIntValue(string name, IValueFormat format, int defaultValue)
        {
            return defaultValue;
        }        
        
        uint IDataPointValues.GetUIntValue(string name, IValueFormat format, uint defaultValue)
        {
            return defaultValue;
        }

        ushort IDataPointValues.GetUShortValue(string name, IValueFormat format, ushort defaultValue)
        {
            return defaultValue;
        }

        T IDataPointValues.GetStructure<T>(string name)
        {
            // Gives null for reference types and a zeroed value for value types.
            return default(T);
        }

        bool IDataPointValues.HasValue(string name)
        {
            // No name ever has a value, which matches the getters always returning defaults.
            return false;
        }
        #endregion

        #region IEquatable<IDataPointValues> Members
        public bool Equals(IDataPointValues other)
        {
            // Any other IDataPointValues implementation casts to null here and compares unequal.
            return Equals(other as DataPointValuesOffline);
        }
        #endregion
        #region IEquatable<DataPointValuesOffline> Members
        public bool Equals(DataPointValuesOffline other)
        {
            // With no state to compare, any non-null instance is equal to this one.
            return other != null;
        }
        #endregion

        #region Object Members
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // A subclass instance is never equal to a base instance through this override.
            if (obj.GetType() != GetType())
                return false;
            return Equals((DataPointValuesOffline)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
