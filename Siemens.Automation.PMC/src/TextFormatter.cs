/*
 * Formats text properties. Device text is rewritten in two cases, input is checked as drop-down
 * text or by length, and auto-correction leaves text as it is.
 */
using System;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
	internal class TextFormatter : BaseFormatter
	{
		public TextFormatter(IProperty property) : base(property)
		{
		}

		public override string FormatDeviceParamters(string deviceValue)
		{
			if (string.Compare("SENTRON WL", deviceValue, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return "3WL";
			}
			else if (string.Compare(this.Property.Name, "Manufacturer", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return "SIEMENS AG";
			}
			return deviceValue;
		}

		public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
		{
			var returnvalue = base.TryGetValidParameterValue(value, out outValue);
			if (returnvalue == PropertyValueValidationStatus.Success)
			{
				return returnvalue;
			}

			outValue = value;

			// Limits are lengths here: with min 1 and max 8, "" returns LengthExceeded and "ABC"
			// succeeds.
			if (value.Length < Property.MinValue.ToInt() || value.Length > Property.MaxValue.ToInt())
			{
				return PropertyValueValidationStatus.LengthExceeded;
			}
			return PropertyValueValidationStatus.Success;
		}

		public override string AutoCorrectValue(string value)
		{
			return value;
		}
	}
}
