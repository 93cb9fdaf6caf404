/*
 * Turns a property's stored value into display text, maps device text back, checks user input, and
 * rounds and clamps numeric edits. The constructor keeps the property and a channel built from it
 * in the current UI culture. Subclasses write formatted values into that channel and read them
 * back. Subclasses override each step and mostly call the base validation first, so that drop-down
 * lists are handled there.
 */
using System;
using System.Globalization;
using System.Linq;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
	public class BaseFormatter : IFormatter
	{
		protected ChannelValue Channel { get; }
		protected IProperty Property { get; }

		public BaseFormatter(IProperty property)
		{
			this.Property = property;
			// A property that is not pollable passes null here, because the cast yields null.
			Channel = ChannelValue.Valid(property as IPollable, LanguageHandler.CurrentUiCulture, null);
		}

		public virtual string FormatProjectParameters()
		{
			return this.Property.Value.ToDisplayString(LanguageHandler.CurrentUiCulture);
		}

		public virtual string FormatDeviceParamters(string deviceValue)
		{
			return deviceValue;
		}

        public virtual string GetValueForStorage(string rawValue, string formattedValue)
        {
	        // Hex values and drop-down entries are stored raw, since the formatted text is not the
	        // stored form; a drop-down's raw value is its list value.
	        if (Property.DisplayFormat == DisplayFormat.Hex || Property.DropDownList != null)
	        {
		        return rawValue;
	        }

	        return formattedValue;
        }

		/// <summary>
		/// Drop-down input is the displayed text, which is matched against each entry's localized
		/// text; the value member of the first match is returned. Without a drop-down, InvalidValue
		/// comes back with the input unchanged, which subclasses take as the cue to run their own
		/// checks.
		/// </summary>
		public virtual PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
		{
			if (Property.DropDownList != null)
			{
				string text = Property.DropDownList.Cast<IDropDownListItem>().Select(x => x.ValueMember)
					.FirstOrDefault(x => Property.DropDownList.GetTextByValue(x, LanguageHandler.CurrentUiCulture) == value);
				outValue = text;
				return PropertyValueValidationStatus.Success;
			}

			outValue = value;
			return PropertyValueValidationStatus.InvalidValue;
		}

		/// <summary>
		/// Rounds by the device property's step, parsing in the current culture; other properties
		/// and other steps return the input as given.
		/// </summary>
		public virtual string AutoCorrectValue(string value)
		{
			if (Property is IDeviceProperty deviceProperty)
			{
				if (deviceProperty.Step == StepValue.One)
				{
					double rounded = Math.Round(Convert.ToSingle(value), MidpointRounding.AwayFromZero);
					return HandleLimitsAtAutoCorrection(rounded);
				}

				if (deviceProperty.Step == StepValue.Ten)
				{
					// Needs an integer string; the quotient rounds half to even, so 15 and 25 both
					// become 20.
					var rounded = ((int)Math.Round(Convert.ToInt32(value) / 10.0)) * 10;
					return HandleLimitsAtAutoCorrection(rounded);
				}
			
				if (deviceProperty.Step == StepValue.Tenth)
				{
					var rounded = Math.Round(Convert.ToSingle(value), 1, MidpointRounding.ToEven);
					return HandleLimitsAtAutoCorrection(rounded);
				}

				if (deviceProperty.Step == StepValue.Hundredth)
				{
					var rounded = Math.Round(Convert.ToSingle(value), 2, MidpointRounding.ToEven);
					return HandleLimitsAtAutoCorrection(rounded);
				}
				if (deviceProperty.Step == StepValue.Thousandth)
				{
					var rounded = Math.Round(Convert.ToSingle(value), 3, MidpointRounding.ToEven);
					return HandleLimitsAtAutoCorrection(rounded);
				}
			}

			return value;
		}

		/// <summary>
		/// Limits are parsed from their invariant text, so with max 100 a rounded 120 returns
		/// "100".
		/// </summary>
		private string HandleLimitsAtAutoCorrection(double roundedValue)
		{
			var min = Convert.ToDouble(this.Property.MinValue.ToString(), CultureInfo.InvariantCulture);
			if (roundedValue < min)
			{
				roundedValue = min;
			}

			var max = Convert.ToDouble(this.Property.MaxValue.ToString(), CultureInfo.InvariantCulture);
			if (roundedValue > max)
			{
				roundedValue = max;
			}

			return roundedValue.ToString(CultureInfo.InvariantCulture);
		}
	}
}
