/*
 * Wraps a value together with a quality flag and an optional NodaTime timestamp, and exposes
 * conversions through BaseConvertible overrides. Each conversion reads Value only when Quality is
 * OK. Otherwise it returns a sentinel instead of throwing: MaxValue for integral types and
 * decimal, NaN for floating point, false, DateTime.MinValue, an empty string, or a default
 * instance or null from ToType. Equality and the hash code both combine value, quality and
 * timestamp, so equal instances hash alike.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;
    using System.Globalization;

    using NodaTime;

    public class QualifiedValue : BaseConvertible, IEquatable<QualifiedValue>
    {
        public object Value { get; set; }
        public ValueQuality Quality { get; set; }
        public Instant? Timestamp { get; set; }

        /// <summary>
        /// Timestamp stays null with this constructor.
        /// </summary>
        public QualifiedValue(object value, ValueQuality quality)
        {
            Value = value;
            Quality = quality;
        }

        /// <summary>
        /// Quality keeps the default value of ValueQuality here, so the conversions return real
        /// values only if that default equals OK.
        /// </summary>
        public QualifiedValue(object value, Instant? timestamp)
        {
            Value = value;
            Timestamp = timestamp;
        }

        public QualifiedValue(object value, Instant? timestamp, ValueQuality quality)
        {
            Value = value;
            Timestamp = timestamp;
            Quality = quality;
        }

        public bool Equals(QualifiedValue other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Value is compared with object.Equals, so a boxed int 1 and a boxed long 1 are not
            // equal. Two null timestamps compare equal through Nullable equality.
            return Equals(Value, other.Value) && Quality == other.Quality && Timestamp.Equals(other.Timestamp);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check stops an instance of a derived type from equaling a base
            // instance through this overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((QualifiedValue)obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow instead of throwing.
            unchecked
            {
                // A null Value contributes 0, matching Equals, which treats two nulls as equal.
                var hashCode = (Value != null ? Value.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Quality;
                hashCode = (hashCode * 397) ^ Timestamp.GetHashCode();
                return hashCode;
            }
        }

        public override bool ToBoolean(IFormatProvider provider)
        {
            // Bad quality gives false, which callers cannot tell apart from a real false.
            return Quality == ValueQuality.OK && Convert.ToBoolean(Value, provider);
        }

        public override byte ToByte(IFormatProvider provider)
        {
            // Bad quality gives 255, which callers cannot tell apart from a real 255.
            return Quality == ValueQuality.OK ? Convert.ToByte(Value, provider) : byte.MaxValue;
        }

        public override char ToChar(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToChar(Value, provider) : char.MaxValue;
        }

        public override DateTime ToDateTime(IFormatProvider provider)
        {
            if (Quality == ValueQuality.OK)
            {
                // An Instant is converted with NodaTime's ToDateTimeUtc, giving a DateTime of kind
                // Utc, rather than going through Convert.
                if (Value is Instant timeStamp)
                {
                    return timeStamp.ToDateTimeUtc();
                }
                else
                {
                    return Convert.ToDateTime(Value, provider);
                }
            }

            return DateTime.MinValue;
        }

        public override decimal ToDecimal(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToDecimal(Value, provider) : decimal.MaxValue;
        }

        public override double ToDouble(IFormatProvider provider)
        {
            // Floating-point conversions signal bad quality with NaN instead of MaxValue.
            return Quality == ValueQuality.OK ? Convert.ToDouble(Value, provider) : double.NaN;
        }

        public override short ToInt16(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToInt16(Value, provider) : short.MaxValue;
        }

        public override int ToInt32(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToInt32(Value, provider) : int.MaxValue;
        }

        public override long ToInt64(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToInt64(Value, provider) : long.MaxValue;
        }

        public override sbyte ToSByte(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToSByte(Value, provider) : sbyte.MaxValue;
        }

        public override float ToSingle(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToSingle(Value, provider) : float.NaN;
        }

        public override string ToString(IFormatProvider provider)
        {
            // A null Value also yields an empty string, even when quality is OK.
            return Quality == ValueQuality.OK && Value != null ? Convert.ToString(Value, provider) : "";
        }

        public override object ToType(Type conversionType, IFormatProvider provider)
        {
            if (Quality == ValueQuality.OK)
            {
                // Convert.ChangeType throws if Value cannot be converted to conversionType.
                return Convert.ChangeType(Value, conversionType, provider);
            }
            else
            {
                // With bad quality, value types get their default (0, false) through Activator,
                // while reference types and a null conversionType get null.
                if (conversionType?.IsValueType == true)
                {
                    return Activator.CreateInstance(conversionType);
                }
                else
                {
                    return null;
                }
            }
        }

        public override ushort ToUInt16(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToUInt16(Value, provider) : ushort.MaxValue;
        }

        public override uint ToUInt32(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToUInt32(Value, provider) : uint.MaxValue;
        }

        public override ulong ToUInt64(IFormatProvider provider)
        {
            return Quality == ValueQuality.OK ? Convert.ToUInt64(Value, provider) : ulong.MaxValue;
        }

        public override string ToString()
        {
            // Uses the invariant culture, so the text does not depend on the thread culture, and
            // follows the same empty-string rule as ToString(provider).
            if (Quality == ValueQuality.OK && Value != null)
            {
                return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
