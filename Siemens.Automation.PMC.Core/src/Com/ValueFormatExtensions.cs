/*
 * Maps ValueFormat values to default values and groups them for classification. GetDefaultValue
 * picks a zero-like value per format. It uses byteCount only for Binary, as the array length, and
 * for the integer formats, where local functions choose a signed or unsigned CLR type by width.
 * Undefined and the Float_DateTime formats yield null, and an unlisted value throws. The Is*
 * predicates sort formats into floating point, value-with-timestamp and plain timestamp sets, and
 * the Float_DateTime formats belong to the first two.
 */
using System;
using System.Net;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class ValueFormatExtensions
    {
        public static object GetDefaultValue(this ValueFormat format, int byteCount)
        {
            // Signed zero by width: 1 gives sbyte, 2 short, 4 int and 8 long, e.g. byteCount 2
            // gives (short)0; any other width, such as 3 or 0, gives null.
            object GetValue()
            {
                switch (byteCount)
                {
                    case 1:
                        return (sbyte) 0;
                    case 2:
                        return (short) 0;
                    case 4:
                        return 0;
                    case 8:
                        return 0L;
                    default:
                        return null;
                }
            }

            // Unsigned counterpart: 1 gives byte, 2 ushort, 4 uint and 8 ulong; any other width
            // gives null.
            object GetUValue()
            {
                switch (byteCount)
                {
                    case 1:
                        return (byte) 0;
                    case 2:
                        return (ushort) 0;
                    case 4:
                        return 0U;
                    case 8:
                        return 0UL;
                    default:
                        return null;
                }
            }

            switch (format)
            {
                case ValueFormat.Undefined:
                    return null;
                case ValueFormat.Binary:
                    // byteCount is the array length, so 0 gives an empty array and a negative
                    // count throws OverflowException.
                    return new byte[byteCount];
                case ValueFormat.Bit:
                    return false;
                case ValueFormat.GroupMask:
                    // GroupMask uses the same signed widths as Integer.
                    return GetValue();
                case ValueFormat.DateTime_Unix:
                case ValueFormat.DateTime_S7Local:
                    return default(Instant);
                case ValueFormat.DateTime_UnixMs32:
                    return DateTimeMs32.Empty;
                case ValueFormat.Double:
                    return 0D;
                case ValueFormat.Float:
                    return 0.0f;
                case ValueFormat.Harmonics_3WL:
                    // Harmonics_3WL is an int zero whatever the byteCount.
                    return 0;
                case ValueFormat.LowByte:
                case ValueFormat.LowSByte:
                case ValueFormat.HighByte:
                case ValueFormat.HighSByte:
                    // All four byte-half formats share one default, a byte zero.
                    return (byte) 0;
                case ValueFormat.Integer:
                    return GetValue();
                case ValueFormat.IpAddress:
                    return IPAddress.None;
                case ValueFormat.MacAddress:
                case ValueFormat.MacAddressReversed:
                    return MacAddress.Empty;
                case ValueFormat.Text:
                    return "";
                case ValueFormat.Unsigned:
                    return GetUValue();
                case ValueFormat.Unsigned_DateTime_Unix:
                    // The unsigned zero, which is null for unlisted widths, is paired with
                    // default(Instant), the Unix epoch.
                    return new QualifiedValue(GetUValue(), default(Instant));
                case ValueFormat.Version:
                case ValueFormat.Version_Ascii:
                case ValueFormat.Version_Bytes:
                case ValueFormat.Version_SalesDev:
                    // Every version format defaults to version 0.0.
                    return new Version(0, 0);
                case ValueFormat.Date_Ymdh_BCD:
                    return "28.03.2015"; // no real default, but last known date
                case ValueFormat.Float_DateTime_UnixMs32:
                case ValueFormat.Float_DateTime_Unix:
                    return null;
                default:
                    // Any value not listed, such as an integer cast to ValueFormat, throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static bool IsFloatingPoint(this ValueFormat format)
        {
            switch (format)
            {
                case ValueFormat.Float:
                case ValueFormat.Float_DateTime_Unix:
                case ValueFormat.Float_DateTime_UnixMs32:
                case ValueFormat.Double:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The Float_DateTime formats carry a timestamp with the value, so they count here as well
        /// as in IsFloatingPoint.
        /// </summary>
        public static bool IsWithTimestamp(this ValueFormat format)
        {
            switch (format)
            {
                case ValueFormat.Float_DateTime_UnixMs32:
                case ValueFormat.Float_DateTime_Unix:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the two plain timestamp formats count here; DateTime_UnixMs32 does not.
        /// </summary>
        public static bool IsTimestamp(this ValueFormat format)
        {
            switch (format)
            {
                case ValueFormat.DateTime_Unix:
                case ValueFormat.DateTime_S7Local:
                    return true;
                default:
                    return false;
            }
        }
    }
}
