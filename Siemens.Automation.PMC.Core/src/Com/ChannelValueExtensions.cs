/*
 * Returns a channel's raw value as enum T, or defaultValue if the quality is not valid or the raw
 * value is empty.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    public static class ChannelValueExtensions
    {
        public static T GetEnumValue<T>(this ChannelValue value, T defaultValue = default(T))
        {
            return value.Quality == ValueQuality.Valid && value.RawValue.IsNotNullOrEmpty()
                ? value.RawValue.ConvertToEnum<T>()
                : defaultValue;
        }
    }
}
