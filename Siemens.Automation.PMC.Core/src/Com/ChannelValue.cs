/*
 * Holds one channel's value with its unit, optional timestamp and quality, plus the culture and
 * time zone used to show them. Instances come from the four static factories, one per quality, and
 * are then filled through the Set methods, each of which changes and returns the same object so
 * calls can be chained. ToDisplayString renders a valid value with its unit and timestamp, and any
 * other quality as a localized quality message.
 */
using System;
using System.Globalization;
using System.Text;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public class ChannelValue
    {
        public CultureInfo Culture { get; }
        public DateTimeZone TimeZone { get; }
        public IPollable Channel { get; }
        public string Unit { get; set; }
        public string RawUnit { get; set; }
        /// <summary>
        /// Formatted on every read from RawTimestamp using this instance's time zone and culture;
        /// empty when no timestamp has been set.
        /// </summary>
        public string Timestamp => RawTimestamp == null ? "" : RawTimestamp.Value.ToDisplayValue(TimeZone, Culture);
        public Instant? RawTimestamp { get; set; }
        public string Value { get; set; }
        public string RawValue { get; set; }
        public ValueQuality Quality { get; set; }
        private ChannelValue(IPollable channel, ValueQuality quality,
            CultureInfo culture = null, DateTimeZone timeZone = null)
        {
            Channel = channel;
            Quality = quality;
            // A null culture or time zone falls back to the invariant culture and UTC, so display
            // code never sees null for either.
            Culture = culture ?? CultureInfo.InvariantCulture;
            TimeZone = timeZone ?? DateTimeZone.Utc;
            // Value, RawValue and Unit start as empty strings, while RawUnit and RawTimestamp stay
            // null until set.
            Value = "";
            RawValue = "";
            Unit = "";
        }
        public static ChannelValue Invalid(IPollable channel, CultureInfo culture = null, 
                DateTimeZone timeZone = null)
        {
            return new ChannelValue(channel, ValueQuality.Invalid, culture, timeZone);
        }
        public static ChannelValue NotSupported(IPollable channel, CultureInfo culture = null,
                DateTimeZone timeZone = null)
        {
            return new ChannelValue(channel, ValueQuality.NotSupported, culture, timeZone);
        }
        public static ChannelValue Overflow(IPollable channel, CultureInfo culture = null,
                DateTimeZone timeZone = null)
        {
            return new ChannelValue(channel, ValueQuality.Overflow, culture, timeZone);
        }
        public static ChannelValue Valid(IPollable channel, CultureInfo culture = null,
                DateTimeZone timeZone = null)
        {
            return new ChannelValue(channel, ValueQuality.Valid, culture, timeZone);
        }
        public ChannelValue SetQuality(ValueQuality quality)
        {
            Quality = quality;
            return this;
        }
        public ChannelValue SetTimestamp(Instant timestamp)
        {            
            RawTimestamp = timestamp;
            return this;
        }
        public ChannelValue SetUnit(string unit)
        {
            // Unit and RawUnit both receive the same ToNotNull result; SetValue, by contrast, sets
            // only Value and leaves RawValue as it was.
            Unit = unit.ToNotNull();
            RawUnit = unit.ToNotNull();
            return this;
        }
        public ChannelValue SetValue(string value)
        {
            Value = value;
            return this;
        }
        public string ToDisplayString()
        {
            var sb = new StringBuilder();
            // Quality alone selects the output; value, unit and timestamp appear only for Valid.
            switch (Quality)
            {
                case ValueQuality.Valid:
                    sb.Append(Value);
                    if (Unit.IsNotNullOrEmpty())
                    {
                        // A percent sign is attached directly and any other unit follows a space:
                        // value "42" with "%" gives "42%", with "V" gives "42 V".
                        if (Unit != "%")
                        {
                            sb.Append(" ");
                        }
                        sb.Append(Unit);
                    }
                    // A set timestamp follows a spaced dash, as in "42 V - " plus the formatted
                    // time.
                    if (Timestamp.IsNotNullOrEmpty())
                    {
                        sb.Append(" - ");
                        sb.Append(Timestamp);
                    }
                    break;
                case ValueQuality.Invalid:
                    // The message is looked up in the resources for this instance's Culture.
                    sb.Append(Resource.ResourceManager.GetString("QualityInvalid", Culture));
                    break;
                case ValueQuality.NotSupported:
                    sb.Append(Resource.ResourceManager.GetString("QualityNotSupported", Culture));
                    break;
                case ValueQuality.Overflow:
                    sb.Append(Resource.ResourceManager.GetString("QualityOverflow", Culture));
                    break;
                default:
                    // A quality outside the four handled values throws instead of producing text.
                    throw new ArgumentOutOfRangeException();
            }
            return sb.ToString();
        }
    }
}
