using System;

namespace Siemens.Automation.PMC.Core
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Formats with the provider if the value is <see cref="IFormattable"/>, otherwise plain
        /// ToString(). Throws NullReferenceException for null, like ToString().
        /// </summary>
        public static string ToString(this object value, IFormatProvider provider)
            => value is IFormattable formattable ? formattable.ToString(null, provider) : value.ToString();

        /// <summary>
        /// Formats with format and provider if the value is <see cref="IFormattable"/>, otherwise
        /// plain ToString(). Throws NullReferenceException for null, like ToString().
        /// </summary>
        public static string ToString(this object value, string format, IFormatProvider provider)
            => value is IFormattable formattable ? formattable.ToString(format, provider) : value.ToString();
    }
}
