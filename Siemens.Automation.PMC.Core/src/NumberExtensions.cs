using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core
{
    public static class NumberExtensions
    {
        /// <summary>
        /// True if min &lt;= value &lt;= max. An empty limit never compares, so it does not
        /// restrict the value.
        /// </summary>
        public static bool IsBetween(this float value, ExtremeValue min, ExtremeValue max) => !(value < min) && !(value > max);

        /// <summary>
        /// Clamps the value into min and max, e.g. with 0 and 10 the value 12 gives 10 and -3
        /// gives 0. An empty limit does not restrict the value.
        /// </summary>
        public static float GetValueInRange(this float value, ExtremeValue min, ExtremeValue max)
            => value < min ? Convert.ToSingle(min, CultureInfo.InvariantCulture)
             : value > max ? Convert.ToSingle(max, CultureInfo.InvariantCulture)
             : value;

        public static bool IsBetween<T>(this T value, T min, T max) where T : IComparable<T>
            => value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;

        /// <summary>
        /// Moves the value from the range min..max into the range newMin..newMax: a value at or
        /// beyond a limit of the old range goes to the same limit of the new range, any other
        /// value is clamped into the new range.
        /// </summary>
        public static T GetValueInRange<T>(this T value, T min, T newMin, T max, T newMax) where T : IComparable<T>
        {
            if (value.CompareTo(min) <= 0 || value.CompareTo(newMin) < 0)
                return newMin;
            if (value.CompareTo(max) >= 0 || value.CompareTo(newMax) > 0)
                return newMax;
            return value;
        }

        /// <summary>
        /// Returns the value and sets success when the value is not NaN; an invalid value leaves
        /// success as it was, so several calls collect whether any value was valid.
        /// </summary>
        public static double IsValid(this double value, ref bool success)
        {
            if (!double.IsNaN(value))
                success = true;
            return value;
        }

        /// <summary>
        /// A uint has no invalid marker and reads as 0 when missing, so only a value other than 0
        /// sets success.
        /// </summary>
        public static uint IsValid(this uint value, ref bool success)
        {
            if (value != 0)
                success = true;
            return value;
        }

        /// <summary>
        /// The first value not below min, compared in float precision; if every value is below
        /// min, the largest one. For example (0.4, 0.5, 0.63) with min 0.45 gives 0.5.
        /// </summary>
        public static double FirstDoubleMin(this IEnumerable<double> values, double min)
        {
            var list = values.ToList();
            return list.Where(x => (float)x >= (float)min).DefaultIfEmpty(list.Max()).First();
        }
    }
}
