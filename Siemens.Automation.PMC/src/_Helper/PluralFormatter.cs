using System;
using System.Globalization;

namespace Siemens.Automation.PMC._Helper
{
    /// <summary>
    /// This is a pluralization formatter to format word based on CultureInfo whether it is plural or singular 
    /// </summary>
    public class PluralFormatter : IFormatProvider, ICustomFormatter
    {
        #region Public Methods
        /// <summary>
        /// Gets the Formatter
        /// </summary>
        /// <param name="formatType"></param>
        /// <returns></returns>
        public object GetFormat(Type formatType)
        {
            return this;
        }
        /// <summary>
        /// Formats the word based on whether arg = 1 or more and returns it
        /// </summary>
        /// <param name="format"></param>
        /// <param name="arg"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // The format holds "singular;plural", e.g. "item;items" with arg 3 gives "3 items".
            if (format == null || !(arg is int))
            {
                IFormattable formattable = arg as IFormattable;
                if (formattable != null)
                    return formattable.ToString(format, CultureInfo.CurrentCulture);
                return arg == null ? string.Empty : arg.ToString();
            }
            var forms = format.Split(';');
            // arg must be a boxed int, or the cast throws.
            int value = (int)arg;
            // Every count except 1 uses the plural form, including 0 and negative numbers.
            int plural = (value == 1) ? 0 : 1;
            return value.ToString() + " " + forms[plural];
        }
        #endregion
    }
}
