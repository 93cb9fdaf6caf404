using System;
using System.Globalization;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// This file contains formatting helpers for StorageItem type DateTime in UTC which can be presented as DateTime or String
    /// </summary>
    public class DayLightSavingTimeFormatter : BaseFormatter
    {
        /// <summary>
        /// Constructor of DayLightSavingTime Formatter
        /// </summary>
        /// <param name="property"></param>
        public DayLightSavingTimeFormatter(IProperty property)
            : base(property)
        {
        }

        /// <summary>
        /// Validate the value entered by the user, given in regional settings format and convert it to a invariant format while populating value to the device
        /// </summary>
        /// <param name="value"></param>
        /// <param name="outValue"></param>
        /// <returns></returns>
        public override PropertyValueValidationStatus TryGetValidParameterValue(string value, out string outValue)
        {
            // The input is parsed with the current culture; only the date part is kept, in
            // short-date form.
            if (DateTime.TryParse(value, out DateTime dateTime))
            {
                outValue = dateTime.ToShortDateString();
                return PropertyValueValidationStatus.Success;
            }

            outValue = null;
            return PropertyValueValidationStatus.InvalidValue;
        }

        /// <summary>
        /// Convert LocalCulture to InvariantCulture while populating value to the device
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string AutoCorrectValue(string value)
        {
            // The value is re-emitted as invariant MM/dd/yyyy, e.g. 25/5/2018 becomes 05/25/2018;
            // DateTime.Parse throws if the text is not a date.
            return DateTime.Parse(value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
