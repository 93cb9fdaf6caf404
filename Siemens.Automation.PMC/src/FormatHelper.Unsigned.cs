/*
 * Turns unsigned property values into display text and validates user input for them. Properties
 * with a drop-down list show the list text for their value. Time and Integer formats that parse as
 * ulong go through ValueFormatter, whose result is read back from Channel. Other text passes
 * through LanguageHandler.GetConvertedString, except Integer text that failed to parse, which
 * stays as it is. Validation keeps a successful base result, then checks either a scaled float
 * range or an unsigned integer range. AutoCorrectValue leaves decimals written with '.'.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Globalization;
using System.Text;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Format helper of STL file type unsigned
    /// </summary>
    internal class UnsignedFormatter : BaseFormatter
    {
        /// <summary>
        /// Constructor of STL file type unsigned formatter
        /// </summary>
        /// <param name="property"></param>
        public UnsignedFormatter(IProperty property)
            : base(property)
        {
        }

        /// <summary>
        /// Format Project Parameters
        /// </summary>
        /// <returns></returns>
        public override string FormatProjectParameters()
        {
            if (Property.DropDownList != null)
            {
                // The ToUInt result, as plain text, is the lookup key for the list, and the text
                // found is returned directly.
                string value = Property.Value.ToUInt().ToString();
                var returnValue = Property.DropDownList.GetTextByValue(value, LanguageHandler.CurrentUiCulture);
                return returnValue;
            }
            var formattedValue = Property.Value.ToDisplayString(null);
            if ((Property.DisplayFormat == DisplayFormat.Time) || (Property.DisplayFormat == DisplayFormat.Integer))
            {
                // Only whole non-negative numbers reach ValueFormatter. Text such as "1.5" or "-3"
                // fails here and continues below.
                if (ulong.TryParse(formattedValue, out ulong longValue))
                {
                    ValueFormatter.Format(longValue, Property, Channel);
                    formattedValue = Channel.Value;
                    return formattedValue;
                }
            }
            // Integer text that failed to parse is returned untouched, while Time and other
            // formats are converted.
            formattedValue = Property.DisplayFormat == DisplayFormat.Integer ? formattedValue : LanguageHandler.GetConvertedString(formattedValue);
            return formattedValue;
        }

        /// <summary>
        /// Format Device Parameters
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        public override string FormatDeviceParamters(string deviceValue)
        {
            // Only the Integer format is sent to ValueFormatter here; Time device values go to the
            // conversion below.
            if (Property.DisplayFormat == DisplayFormat.Integer)
            {
                if (ulong.TryParse(deviceValue, out ulong longValue))
                {
                    ValueFormatter.Format(longValue, Property, Channel);
                    return Channel.Value;
                }
            }
            return Property.DisplayFormat != DisplayFormat.Integer
                ? LanguageHandler.GetConvertedString(deviceValue)
                : deviceValue;
        }

        /// <summary>
        /// Try get valid parameter while validating value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outValue"></param>
        /// <returns></returns>
        public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
        {
            PropertyValueValidationStatus status = base.TryGetValidParameterValue(value, out outValue);
            if (status == PropertyValueValidationStatus.Success)
            {
                return status;
            }

            if (value.IsNullOrEmpty())
            {
                outValue = value;
                return PropertyValueValidationStatus.InvalidValue;
            }

            // Scale factor validation
            if (Math.Abs(Property.ScaleFactor - 1.0) > 0.0001)
            {
                // The scaled path parses a float, so fractional input is allowed here.
                bool parsed = float.TryParse(value, out float floatValue);
                if (!parsed)
                {
                    outValue = value.ToString(LanguageHandler.CurrentUiCulture);
                    return PropertyValueValidationStatus.InvalidValue;
                }
                // Value and limits are divided by the same factor. For example, "2.5" with
                // ScaleFactor 0.5 and limits 0 to 10 gives 5 against 0 to 20, which is Success.
                float doubleValue = floatValue / Property.ScaleFactor;
                // The limits are read from their text with the invariant culture.
                float minValue = Convert.ToSingle(Property.MinValue.ToString(), CultureInfo.InvariantCulture) / Property.ScaleFactor;
                float maxValue = Convert.ToSingle(Property.MaxValue.ToString(), CultureInfo.InvariantCulture) / Property.ScaleFactor;

                if (doubleValue >= minValue && doubleValue <= maxValue)
                {
                    // String.ToString with a provider returns the same text, so the input is
                    // echoed unchanged.
                    outValue = value.ToString(LanguageHandler.CurrentUiCulture);
                    return PropertyValueValidationStatus.Success;
                }
                outValue = value.ToString(LanguageHandler.CurrentUiCulture);
                return PropertyValueValidationStatus.OutOfRange;
            }

            // Unscaled input must be a whole non-negative number, so "12.5" or "-1" is
            // InvalidValue.
            if (!ulong.TryParse(value, out ulong longValue))
            {
                outValue = value;
                return PropertyValueValidationStatus.InvalidValue;
            }

            // The limits are read from their invariant text as ulong, so the range check
            // compares unsigned values.
            if (longValue >= Convert.ToUInt64(Property.MinValue.ToString(), CultureInfo.InvariantCulture)
                && longValue <= Convert.ToUInt64(Property.MaxValue.ToString(), CultureInfo.InvariantCulture))
            {
                outValue = value;
                return PropertyValueValidationStatus.Success;
            }

            // With limits 1 to 10, "7" succeeds above, while "11" ends here as OutOfRange.
            outValue = value;
            return PropertyValueValidationStatus.OutOfRange;
        }

        /// <summary>
        /// Auto correct value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string AutoCorrectValue(string value)
        {
            // Remove separator (if any) at the end of the value
            value = value.TrimEnd(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            string correctedvalue = base.AutoCorrectValue(value);
            // The current culture's separator is swapped for '.', so "12,5" under a comma culture
            // becomes "12.5". With '.' as the separator the text is unchanged.
            if (correctedvalue.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
                StringBuilder stb = new StringBuilder(correctedvalue);
                stb.Replace(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), '.');
                correctedvalue = stb.ToString();
            }
            return correctedvalue;
        }
    }
}
