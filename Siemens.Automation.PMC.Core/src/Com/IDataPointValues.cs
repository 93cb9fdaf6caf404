/*
 * A read-only view of the values fetched from a device, keyed by data point name and comparable
 * for equality with another value set.
 */
using System;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDataPointValues : IEquatable<IDataPointValues> {
    /// <summary>
    /// A formatted lookup that needs a culture and a NodaTime time zone, which the typed getters
    /// below do not take.
    /// </summary>
    ChannelValue GetValue(string name, IValueFormat format, System.Globalization.CultureInfo culture, DateTimeZone timeZone);
    /// <summary>
    /// Each typed getter has a fallback parameter with its own default: false, 255, NaN, NaN, 0, 0
    /// and 65535. Check HasValue when a real value could equal the fallback.
    /// </summary>
    bool GetBoolValue(string name, IValueFormat format = null, bool defaultValue = false);
    byte GetByteValue(string name, IValueFormat format = null, byte defaultValue = byte.MaxValue);
    double GetDoubleValue(string name, IValueFormat format = null, double defaultValue = double.NaN);
    float GetFloatValue(string name, IValueFormat format = null, float defaultValue = float.NaN);
    int GetIntValue(string name, IValueFormat format = null, int defaultValue = 0);
    uint GetUIntValue(string name, IValueFormat format = null, uint defaultValue = 0u);
    ushort GetUShortValue(string name, IValueFormat format = null, ushort defaultValue = ushort.MaxValue);
    T GetStructure<T>(string name) where T : class;
    bool HasValue(string name);
  }
}
