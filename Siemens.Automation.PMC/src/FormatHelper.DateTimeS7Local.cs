using Siemens.Automation.PMC.Core;
using System;
using System.Globalization;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC
{
    /// <summary>
    /// Format helper for file type DateTimeLocal
    /// </summary>
    internal class DateTimeS7LocalFormatter : BaseFormatter
    {
        /// <summary>
        /// Constructor of formatter
        /// </summary>
        /// <param name="property"></param>
        public DateTimeS7LocalFormatter(IProperty property)
            : base(property)
        {
        }

        /// <summary>
        /// Format project parameters of the device
        /// </summary>
        /// <returns></returns>
        public override string FormatProjectParameters()
        {
            // The base formatting result must parse as a date in the UI culture, or DateTime.Parse
            // throws.
            var propertyValue = DateTime.Parse(base.FormatProjectParameters(), LanguageHandler.CurrentUiCulture);
            return string.Format("{0:d/M/yyyy HH:mm:ss}", propertyValue);
        }

        /// <summary>
        /// Format device parameters
        /// </summary>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        public override string FormatDeviceParamters(string deviceValue)
        {
            // Ex. 06/08/1999 12:03:16 (for device) --> 6/8/1999 12:03:16 (for HMI)
            string format = "dd-MM-yyyy hh:mm:ss zzz";
            // A culture-aware parse is tried first; the explicit format is the fallback.
            if (DateTime.TryParse(deviceValue, LanguageHandler.CurrentUiCulture, DateTimeStyles.None, out var result))
            {
                // Leading zeros in day and month are dropped, with a 24-hour clock, e.g.
                // 06/08/1999 becomes 6/8/1999.
                return string.Format("{0:d/M/yyyy HH:mm:ss}", result);
            }
            if (DateTime.TryParseExact(deviceValue, format, LanguageHandler.CurrentUiCulture,
                DateTimeStyles.None, out result))
            {
                return string.Format("{0:d/M/yyyy HH:mm:ss}", result);
            }

            // No DateTime formatting needed by default
            return base.FormatDeviceParamters(deviceValue);
        }

        /// <summary>
        /// Get value used for storage
        /// </summary>
        /// <param name="rawValue"></param>
        /// <param name="formattedValue"></param>
        /// <returns></returns>
        public override string GetValueForStorage(string rawValue, string formattedValue)
        {
            // Storage item needed in Conf_SetPar_TimeType_S7LocalTime telegram should be maintained in Device_Time_S7LocalTime.stl
            // and should be in the format "d/M/yyyy HH:mm:ss"; otherwise, time is not being set in the device
            // For ex., value "25/05/2018 11:39:03" won't work, the correct format is "25/5/2018 11:39:03"
            // If time was set using web/device display, the value will be in the format "25/5/2018 11:39:03"
            // and u don't need to convert for the telegram.
            return rawValue;
        }
    }
}
