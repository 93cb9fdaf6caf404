/*
 * Turns float property values into display text and checks user input against the property's
 * limits. For an IDeviceProperty, both formatting paths round to 1, 2 or 3 decimals chosen from
 * its Step. Otherwise ValueFormatter writes the result into Channel, and Channel.Value is
 * returned. Validation keeps a successful base result and only otherwise parses and range-checks
 * the text itself. AutoCorrectValue drops a trailing decimal separator before the base correction
 * and passes the result through LanguageHandler.GetCultureInvariantString.
 */
using System;
using System.Globalization;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Format Helper of STL file type float
    /// </summary>
    internal class FloatFormatter : BaseFormatter
    {
        /// <summary>
        /// Constructor of float formatter
        /// </summary>
        /// <param name="property"></param>
        public FloatFormatter(IProperty property)
            : base(property)
        {
        }

        /// <summary>
        /// Format project parameters
        /// </summary>
        /// <returns></returns>
        public override string FormatProjectParameters()
        {
            // A Step other than Thousandth, Hundredth or Tenth keeps this two-decimal default.
            int roundoffvalue = 2; //Default round off
            if (Property is IDeviceProperty deviceProperty)
            {
                if (deviceProperty.Step == StepValue.Thousandth)
                {
                    roundoffvalue = 3;
                }
                else if (deviceProperty.Step == StepValue.Hundredth)
                {
                    roundoffvalue = 2;
                }
                else if (deviceProperty.Step == StepValue.Tenth)
                {
                    roundoffvalue = 1;
                }
                var floatValue = Property.Value.ToFloat();
                // The float is widened to double for Math.Round, which rounds midpoints to even by
                // default. With Step Tenth, 12.345 becomes 12.3, written with the UI culture's
                // decimal separator.
                return Math.Round(floatValue, roundoffvalue).ToString(LanguageHandler.CurrentUiCulture);
            }
            // ValueFormatter.Format stores its result in Channel instead of returning it, so
            // Channel.Value must be read only after this call.
            ValueFormatter.Format(Property.Value.ToDouble(), Property, Channel);
            return Channel.Value;
        }

        /// <summary>
        /// Format Device Parameters
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        public override string FormatDeviceParamters(string deviceValue)
        {
            int roundoffvalue = 2; //Default round off
            if (Property is IDeviceProperty deviceProperty)
            {
                if (deviceProperty.Step == StepValue.Thousandth)
                {
                    roundoffvalue = 3;
                }
                else if (deviceProperty.Step == StepValue.Hundredth)
                {
                    roundoffvalue = 2;
                }
                else if (deviceProperty.Step == StepValue.Tenth)
                {
                    roundoffvalue = 1;
                }
                // Device text is read with the UI culture. Convert.ToSingle throws FormatException
                // on non-numeric text and returns 0 for null.
                return Math.Round(Convert.ToSingle(deviceValue, LanguageHandler.CurrentUiCulture), roundoffvalue).ToString(LanguageHandler.CurrentUiCulture);
            }
            // This branch parses with the same UI culture used above.
            ValueFormatter.Format(Convert.ToDouble(deviceValue, LanguageHandler.CurrentUiCulture), Property, Channel);
            return Channel.Value;
        }

        /// <summary>
        /// Try get valid parameter while validating value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outValue"></param>
        /// <returns></returns>
        public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
        {
            // A successful base check wins, and its outValue is returned unchanged.
            var validationStatus = base.TryGetValidParameterValue(value, out outValue);
            if (validationStatus == PropertyValueValidationStatus.Success)
            {
                return validationStatus;
            }
            // Without a provider, float.TryParse reads the text with the current thread culture.
            bool result = float.TryParse(value, out float floatValue);
            if (!result)
            {
                outValue = floatValue.ToString(CultureInfo.InvariantCulture);
                return PropertyValueValidationStatus.InvalidValue;
            }
            result = false;
            var minValue = Property.MinValue;
            var maxValue = Property.MaxValue;
            // The result is Success inside Property.MinValue and MaxValue and OutOfRange outside
            // them.
            if (floatValue.IsBetween(minValue, maxValue))
            {
                result = true;
            }

            // Whether the value is in or out of range, the parsed number is returned as UI-culture
            // text.
            outValue = floatValue.ToString(LanguageHandler.CurrentUiCulture);
            return result ? PropertyValueValidationStatus.Success : PropertyValueValidationStatus.OutOfRange;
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
            // TrimEnd removes every trailing separator, so with '.' as the separator "12.."
            // becomes "12" before the base correction.
            return LanguageHandler.GetCultureInvariantString(base.AutoCorrectValue(value));
        }
    }
}
