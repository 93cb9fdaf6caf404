/*
 * Holds text that is produced on demand from a function mapping a CultureInfo to a string. Without
 * a provider it uses either the invariant culture or the current UI culture, as chosen at
 * construction. A null function, as in Empty, yields an empty string.
 */
using System;
using System.Globalization;



namespace Siemens.Automation.PMC.Core
{
    public class CultureInfoString: BaseConvertible, IFormattable
    {
        public static readonly CultureInfoString Empty      = new CultureInfoString(null, true);

        private readonly Func<CultureInfo, string>  _format;
        private readonly bool                       _useInvariantAsDefault;



        public CultureInfoString(Func<CultureInfo, string> format, bool useInvariantAsDefault = false)
        {
            _format                         = format;
            _useInvariantAsDefault          = useInvariantAsDefault;
        }

        public override object ToType(Type conversionType, IFormatProvider provider)
        {
            // Only conversion to string is handled here; every other target type goes to the base
            // class.
            if(conversionType == typeof(string))
            {
                return ToString(provider);
            }

            return base.ToType(conversionType, provider);
        }

        public override string ToString()
        {
            var cultureInfo = _useInvariantAsDefault ? CultureInfo.InvariantCulture : CultureInfo.CurrentUICulture;
            return ToString(cultureInfo);
        }

        public override string ToString(IFormatProvider provider)
        {
            // A provider that is not a CultureInfo reaches the function as null.
            return _format?.Invoke(provider as CultureInfo) ?? "";
        }

        /// <summary>
        /// The format string is ignored; only the provider affects the result.
        /// </summary>
        public string ToString(string format, IFormatProvider provider)
        {
            return ToString(provider as CultureInfo);
        }
    }
}
