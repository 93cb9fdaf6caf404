/*
 * One archived sample: a timestamp built from Unix seconds, plus a value, minimum and maximum held
 * as plain objects. The numeric getters convert through invariant culture and round to two
 * decimals. The string getters format floats and doubles with at most two decimals, and format
 * other values through ToString with the culture.
 */
using System;
using System.Globalization;
using System.Diagnostics;

using NodaTime;

namespace Siemens.Automation.PMC.Core.Archive
{
	[DebuggerDisplay("{" + nameof(Timestamp) + "}," + "{" + nameof(Value) + "}")]
	public class ArchiveDataPointValue
	{
		public ArchiveDataPointValue(long timestampInS, object value, object minValue, object maxValue)
		{
			Timestamp = Instant.FromUnixTimeSeconds(timestampInS);
			Value     = value;
			MinValue  = minValue;
			MaxValue  = maxValue;
		}

		public Instant Timestamp { get; set; }

		public object Value { get; set; }

		public object MinValue { get; set; }

		public object MaxValue { get; set; }

		public double GetValue(float scale = 1)
		{
			return GetRoundedDouble(Value, scale);
		}

		public string GetValueString(CultureInfo culture = null)
		{
			return GetString(Value, culture);
		}

		public double GetMinValue()
		{
			return GetRoundedDouble(MinValue);
		}

		public string GetMinValueString(CultureInfo culture = null)
		{
			return GetString(MinValue, culture);
		}

		public double GetMaxValue()
		{
			return GetRoundedDouble(MaxValue);
		}

		public string GetMaxValueString(CultureInfo culture = null)
		{
			return GetString(MaxValue, culture);
		}

		/// <summary>
		/// Null gives NaN, so missing minimums or maximums stay distinguishable; value 3.14159 with
		/// scale 10 gives 31.42, and 0.125 rounds away from zero to 0.13.
		/// </summary>
		private static double GetRoundedDouble(object value, float scale = 1)
		{
			if (value == null)
				return double.NaN;

			var result = Math.Round
			(
				Convert.ToDouble(value, CultureInfo.InvariantCulture) * scale,
				2,
				MidpointRounding.AwayFromZero
			);

			return result;
		}

		private static string GetString(object value, CultureInfo culture)
		{
			// A null culture falls back to invariant, so 2.5f gives "2.5" and 3.0 gives "3".
			var cult = culture ?? CultureInfo.InvariantCulture;

			switch (value)
			{
				case float flt:
					return Convert.ToSingle(flt).ToString("0.##", cult);
				case double dbl:
					return Convert.ToDouble(dbl).ToString("0.##", cult);
				default:
					return value.ToString(cult);
			}
		}
	}
}
