/*
 * Turns a ValueQuality into text in three ways: a fixed snake_case key, a quality label looked up
 * from Resource for a culture, and the text to show in place of a value. Each switch handles
 * Valid, Invalid, NotSupported and Overflow and throws ArgumentOutOfRangeException for any other
 * value.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class ValueQualityExtensions
    {
        public static string ToSnakeCaseString(this ValueQuality quality)
        {
            switch (quality)
            {
                case ValueQuality.Valid:
                    return "valid";
                case ValueQuality.Invalid:
                    return "invalid";
                case ValueQuality.NotSupported:
                    return "not_supported";
                case ValueQuality.Overflow:
                    return "overflow";
                default:
                    throw new ArgumentOutOfRangeException(nameof(quality), quality, null);
            }
        }

        public static string GetText(this ValueQuality quality, CultureInfo culture)
        {
            switch (quality)
            {
                case ValueQuality.Valid:
                    // Valid has no label, so callers get an empty string.
                    return "";
                case ValueQuality.Invalid:
                    // A null culture makes ResourceManager use the current UI culture.
                    return Resource.ResourceManager.GetString(nameof(Resource.QualityInvalid), culture);
                case ValueQuality.NotSupported:
                    return Resource.ResourceManager.GetString(nameof(Resource.QualityNotSupported), culture);
                case ValueQuality.Overflow:
                    return Resource.ResourceManager.GetString(nameof(Resource.QualityOverflow), culture);
                default:
                    throw new ArgumentOutOfRangeException(nameof(quality), quality, null);
            }
        }

        public static string GetValueText(this ValueQuality quality, string value,
            CultureInfo culture)
        {
            switch (quality)
            {
                case ValueQuality.Valid:
                case ValueQuality.Invalid:
                case ValueQuality.Overflow:
                    // The value is shown as is, even when it is invalid or overflowed.
                    return value;
                case ValueQuality.NotSupported:
                    // Only NotSupported replaces the value, using the same resource text that
                    // GetText returns.
                    return Resource.ResourceManager.GetString(nameof(Resource.QualityNotSupported), culture);
                default:
                    throw new ArgumentOutOfRangeException(nameof(quality), quality, null);
            }
        }
    }
}
