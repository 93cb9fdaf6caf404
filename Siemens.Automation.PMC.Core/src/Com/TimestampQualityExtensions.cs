/*
 * Looks up display text in the Resource string table under the key TimestampQuality_ followed by
 * the member name, using the given culture or else the invariant culture.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System.Globalization;

    public static class TimestampQualityExtensions
    {
        public static string ToDisplayString(this TimestampQuality quality, CultureInfo culture = null)
        {
            var key = $"{nameof(TimestampQuality)}_{quality}";

            return Resource.ResourceManager.GetString(
                key,
                culture ?? CultureInfo.InvariantCulture);
        }
    }
}
