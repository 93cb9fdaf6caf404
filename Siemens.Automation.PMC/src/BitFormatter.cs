/*
 * Formats bit properties as text through the shared channel and treats a null or empty value as
 * false. Input is accepted as drop-down text or as "1" or "0".
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
	internal class BitFormatter : BaseFormatter
	{
		public BitFormatter(IProperty property) : base(property)
		{

		}

		public override string FormatProjectParameters()
		{
			if (Property.Value == null || Property.Value.ToString() == "")
			{
				ValueFormatter.Format(false, Property, Channel);
			}
			else
			{
				ValueFormatter.Format(Property.Value.ToBool(), Property, Channel);
			}
			return Channel.Value;
		}

		public override string FormatDeviceParamters(string deviceValue)
		{
			// Only text that bool.TryParse accepts, such as "True" or "false", is formatted; any
			// other device text passes through unchanged.
			if (bool.TryParse(deviceValue, out bool devBool))
			{
				ValueFormatter.Format(devBool, Property, Channel);
				return Channel.Value;
			}

			return deviceValue;
		}

		public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
		{
			var returnValue = base.TryGetValidParameterValue(value, out outValue);
			if (returnValue == PropertyValueValidationStatus.Success)
			{
				return returnValue;
			}

			if (value == "1" || value == "0")
			{
				outValue = value;
				return PropertyValueValidationStatus.Success;
			}

			// Any other input fails, with "-1" as the out value.
			outValue = "-1";
			return PropertyValueValidationStatus.InvalidValue;
		}
	}
}
