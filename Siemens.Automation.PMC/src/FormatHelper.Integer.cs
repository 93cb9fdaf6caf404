using Siemens.Automation.PMC.Core;
using System;
using System.Globalization;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Format helper of STL file type integer
    /// </summary>
    internal class IntegerFormatter : BaseFormatter
    {
        /// <summary>
        /// Constructor for integer formatter
        /// </summary>
        /// <param name="property"></param>
        public IntegerFormatter(IProperty property)
            : base(property)
        {
        }

        /// <summary>
        /// Format project parameters
        /// </summary>
        /// <returns></returns>
        public override string FormatProjectParameters()
        {
            // If ToInt throws FormatException, the error is logged and the method falls through to
            // the raw display string at the end.
            if (Property.DropDownList != null)
            {
                try
                {
                    int value = Property.Value.ToInt();
                    string valueStr = value.ToString();
                    var returnValue = Property.DropDownList.GetTextByValue(valueStr, LanguageHandler.CurrentUiCulture);
                    return returnValue;
                }
                catch (FormatException)
                {
                    Console.WriteLine("Error in formatting {0} with value {1}", Property.Name, Property.Value);
                }
            }
            else
            {
                var formattedValue = Property.Value.ToDisplayString(LanguageHandler.CurrentUiCulture);
                formattedValue = LanguageHandler.GetConvertedString(formattedValue);
                if (double.TryParse(formattedValue, out double doubleValue))
                {
                    // Values that parse as numbers are rounded to at most three decimals in the UI
                    // culture.
                    return Math.Round(doubleValue, 3).ToString(LanguageHandler.CurrentUiCulture);
                }
                return formattedValue;
            }
            // When DropDownList value could not be formatted
            return Property.Value.ToDisplayString(LanguageHandler.CurrentUiCulture);
        }

        /// <summary>
        /// Format device parameters
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        public override string FormatDeviceParamters(string deviceValue)
        {
            // Calling validation prior to parsing to facilitate rejecting data types
            // which are incorrectly mapped(e.g. enums)
            if (double.TryParse(deviceValue, out double value))
            {
                // Drop-down values are rounded to a whole number and looked up by their invariant
                // text.
                if (Property.DropDownList != null)
                {
                    double doubleValue = Math.Round(value);
                    var resultValue = Property.DropDownList.GetTextByValue(doubleValue.ToString(CultureInfo.InvariantCulture), LanguageHandler.CurrentUiCulture);
                    // If resultvalue is empty, device has sent a different HMI value
                    // try to obtain the same by formatting the input.
                    if (string.IsNullOrEmpty(resultValue))
                    {
                        // If there is no exact match, the first item whose name starts with the
                        // number is used; this lookup is called on its result without a match
                        // check.
                        resultValue = Property.DropDownList.GetItemByNamePattern(doubleValue.ToString(CultureInfo.InvariantCulture) + "*").GetText(null);
                    }

                    return resultValue;
                }
                // Without a drop-down, values are rounded to three decimals; input that does not
                // parse as double is returned unchanged.
                return Math.Round(value, 3).ToString(LanguageHandler.CurrentUiCulture);
            }
            return deviceValue;
        }

        /// <summary>
        /// Try get valid parameter while validating value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outValue"></param>
        /// <returns></returns>
        public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
        {
            var validationstatus = base.TryGetValidParameterValue(value, out outValue);
            if (validationstatus == PropertyValueValidationStatus.Success)
            {
                return validationstatus;
            }
            // If the base validation fails, the shared FormatterHelper check decides the result.
            return FormatterHelper.TryGetValidParameterValue(this.Property, value, out outValue);
        }
    }
}
