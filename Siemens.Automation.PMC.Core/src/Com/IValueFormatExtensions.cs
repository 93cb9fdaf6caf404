using System;
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IValueFormatExtensions
    {
        public static (string unit, float factor) ScaleUnitTo(this IValueFormat format, char scaleTo)
        {
            // The unit's first character is passed as the current scale prefix, with '\0' as the
            // fallback value.
            return ScaleUnitTo(format, format.Unit.ToArray().Get(0, '\0'), scaleTo);
        }

        private static (string unit, float factor) ScaleUnitTo(IValueFormat format, char scaleFrom, char scaleTo)
        {
            // Only 'k' changes anything, unless the unit already starts with k. The unit gains a k
            // prefix and the factor is 0.001, e.g.
            // 2500 W times the factor shows as 2.5 kW. Any other target keeps the unit with factor
            // 1.
            if (scaleTo == 'k' && scaleFrom != 'k')
                return ("k" + format.Unit, 0.001f);

            return (format.Unit, 1);
        }

        /// <summary>
        /// Percent follows the number directly, while other units get a space first, e.g. "50%"
        /// versus "230 V".
        /// </summary>
        public static string GetUnit(this IValueFormat format)
        {
            if (format.Unit.IsNotNullOrEmpty())
            {
                if (format.Unit == "%")
                    return "%";
                return " " + format.Unit;
            }

            return "";
        }
    }

    public static class IWriteParametersDeviceActionInitExtensions
    {
        public static System.Collections.Generic.IEnumerable<(IDataPointAddress address, object value)> GetPropertyValues(
            this IWriteParametersDeviceActionInit a, System.Collections.Generic.IEnumerable<IDataPointAddress> dataPointAddresses)
        {
            foreach (var address in dataPointAddresses) {
                var dataPoint = address.GetDataPoint();
                // Only addresses whose data point can send are included. A null data point skips
                // the address.
                if (dataPoint?.CanSend ?? false) {
                    if (address is IProperty property) {
                        // The value is cloned so that later edits to the property do not change
                        // what gets written. The property must also be an IStorageItem with an
                        // ICloneable value, or the casts throw.
                        yield return (address, ((ICloneable)((IStorageItem)property).Value).Clone());
                    }
                }
            }
        }
    }
}
