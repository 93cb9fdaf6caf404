using System.Globalization;
using System.Linq;
using System.Text;


namespace Siemens.Automation.PMC
{
    public static class LanguageHandler
    {
        /// <summary>
        /// GetConvertedString reads this, so it must be updated whenever the language changes.
        /// </summary>
        public static CultureInfo CurrentUiCulture { get; set; } = CultureInfo.CurrentUICulture; // this value needs to be set when new language was selected at the language page

        public static string GetConvertedString(this string value)
        {
            // The '.' check runs first, so only one direction is applied per call. For example,
            // "1.5" becomes "1,5" when the separator is ",".
            if (value.Contains('.') && CurrentUiCulture.NumberFormat.NumberDecimalSeparator != ".") // if user select Culture with , or ' as a Decimal Sepator but GSD values are with .
            {
                return value.Replace('.', ',');
            }

            if (value.Contains(',') && CurrentUiCulture.NumberFormat.NumberDecimalSeparator != ",") // user selecct Culture with. or ' as Decimal Separator, but GSD values are with ,
            {
                return value.Replace(',', '.');
            }

            return value;
        }
        public static string GetCultureInvariantString(string value)
        {
            StringBuilder stringBuilder = new StringBuilder(value);

            // This uses CurrentCulture, not CurrentUiCulture. Convert.ToChar throws if the
            // separator is not exactly one character.
            stringBuilder.Replace(System.Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), '.');

            return stringBuilder.ToString();
        }
    }
}
