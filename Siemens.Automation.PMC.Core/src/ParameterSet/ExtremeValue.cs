/*
 * Holds an int, uint, float or double in the same eight bytes, with a type byte after them that
 * says which field is live. Each constructor sets that tag; NaN input and the IpAddress format
 * leave it undefined, the default value shared with Empty. The comparison and arithmetic operators
 * switch on the tag and act on the live field. Undefined values compare false and turn into Empty.
 * All numeric conversions go through GetValue, which converts the live field with
 * Convert.ChangeType, and the IConvertible members call it.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// The explicit layout is what lets the value fields share offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct ExtremeValue : IComparable<float>, IConvertible
    {
        /// <summary>
        /// The default instance, whose tag is Undefinded.
        /// </summary>
        public static readonly ExtremeValue Empty;

        /// <summary>
        /// Equals(Empty) catches undefined values. A defined value also counts when its magnitude
        /// is below 0.0001, so Int 0 and Double 0.00005 both qualify.
        /// </summary>
        public bool IsEmptyOrZero => Equals(Empty) || Math.Abs(GetValue<double>()) < 0.0001;

        /// <summary>
        /// The four value fields overlap, so writing one overwrites the others; only the field
        /// named by _type holds meaning.
        /// </summary>
        [FieldOffset(0)] private readonly int _intValue;
        [FieldOffset(0)] private readonly uint _uintValue;
        [FieldOffset(0)] private readonly float _floatValue;
        [FieldOffset(0)] private readonly double _doubleValue;

        /// <summary>
        /// Offset 8 sits after the widest field, a double, so the tag never overlaps a value.
        /// </summary>
        [FieldOffset(8)] private readonly ExtremaValueType _type;

        public ExtremeValue(int value)
        {
            // Assigning default first satisfies the rule that a struct constructor assigns every
            // field, and it zeroes the bytes that a narrower value does not cover.
            this = default(ExtremeValue);
            _intValue = value;
            _type = ExtremaValueType.Int;
        }

        public ExtremeValue(uint value)
        {
            this = default(ExtremeValue);
            _uintValue = value;
            _type = ExtremaValueType.UInt;
        }

        public ExtremeValue(float value)
        {
            this = default(ExtremeValue);
            // NaN is stored as undefined, so it then behaves like Empty in every operator.
            if (float.IsNaN(value))
            {
                _type = ExtremaValueType.Undefinded;
                return;
            }

            _floatValue = value;
            _type = ExtremaValueType.Float;
        }

        public ExtremeValue(double value)
        {
            this = default(ExtremeValue);
            if (double.IsNaN(value))
            {
                _type = ExtremaValueType.Undefinded;
                return;
            }

            _doubleValue = value;
            _type = ExtremaValueType.Double;
        }

        /// <summary>
        /// Parses the text according to valueFormat. Null or empty text keeps the value zero while
        /// the tag still names the format's type, so the result is not Empty. A scaleFactor other
        /// than 1 turns Unsigned and integer input into Float. IpAddress leaves the value
        /// undefined.
        /// </summary>
        public ExtremeValue(string value, ValueFormat valueFormat, float scaleFactor = 1.0f)
        {
            this = default(ExtremeValue);
            switch (valueFormat)
            {
                case ValueFormat.Double:
                    _type = ExtremaValueType.Double;
                    if (value.IsNotNullOrEmpty())
                    {
                        // The text is parsed with a point as the decimal separator, whatever the
                        // thread culture.
                        _doubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    }

                    break;
                case ValueFormat.Float:
                // Float_DateTime_Unix is parsed the same way as a plain Float.
                case ValueFormat.Float_DateTime_Unix:
                    _type = ExtremaValueType.Float;
                    if (value.IsNotNullOrEmpty())
                    {
                        _floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    }

                    break;
                case ValueFormat.Unsigned:
                    _type = ExtremaValueType.UInt;
                    if (value.IsNotNullOrEmpty())
                    {
                        // Exponent notation is read as a float and truncated to uint, so "1.5E3"
                        // gives UInt 1500. The early return skips scaleFactor, so such text is not
                        // scaled.
                        if (value.Contains("E") || value.Contains("e"))
                        {
                            _uintValue = (uint)Convert.ToSingle(value, CultureInfo.InvariantCulture);
                            return;
                        }

                        // Convert.ToUInt32 throws OverflowException for negative text and
                        // FormatException for decimals such as "1.5".
                        _uintValue = Convert.ToUInt32(value, CultureInfo.InvariantCulture);

                        // Writing _floatValue replaces _uintValue in the shared bytes, and
                        // switching the tag to Float keeps readers on the right field.
                        if (Math.Abs(scaleFactor - 1.0f) > 0.000001f)
                        {
                            _floatValue = (float)_uintValue * scaleFactor;
                            _type = ExtremaValueType.Float;
                        }
                    }

                    break;
                case ValueFormat.IpAddress:
                    break;
                default:
                    // Any format not listed above is parsed as Int.
                    _type = ExtremaValueType.Int;
                    if (value.IsNotNullOrEmpty())
                    {
                        _intValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);

                        if (Math.Abs(scaleFactor - 1.0f) > 0.000001f)
                        {
                            // For example, "7" with factor 1.5 gives Float 10.5.
                            _floatValue = _intValue * scaleFactor;
                            _type = ExtremaValueType.Float;
                        }
                    }

                    break;
            }
        }

        public override string ToString()
        {
            return ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The live field is compared with the float operand, and an undefined value makes every
        /// comparison false, so for Empty both v &lt; 1 and v &gt;= 1 are false.
        /// </summary>
        public static bool operator <(ExtremeValue value, float value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue < value2;
                case ExtremaValueType.UInt:
                    return value._uintValue < value2;
                case ExtremaValueType.Float:
                    return value._floatValue < value2;
                case ExtremaValueType.Double:
                    return value._doubleValue < value2;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The reversed operand order flips the operator, so 3f &lt; v is evaluated as v &gt; 3f.
        /// </summary>
        public static bool operator <(float value2, ExtremeValue value)
        {
            return value > value2;
        }

        /// <summary>
        /// In the ulong overloads, Int is compared with the ulong cast to int and Float with it
        /// cast to float; UInt and Double widen normally.
        /// </summary>
        public static bool operator <(ExtremeValue value, ulong value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue < (int)value2;
                case ExtremaValueType.UInt:
                    return value._uintValue < value2;
                case ExtremaValueType.Float:
                    return value._floatValue < (float)value2;
                case ExtremaValueType.Double:
                    return value._doubleValue < value2;
                default:
                    return false;
            }
        }

        public static bool operator <(ulong value2, ExtremeValue value)
        {
            return value > value2;
        }

        public static bool operator <=(ExtremeValue value, float value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue <= value2;
                case ExtremaValueType.UInt:
                    return value._uintValue <= value2;
                case ExtremaValueType.Float:
                    return value._floatValue <= value2;
                case ExtremaValueType.Double:
                    return value._doubleValue <= value2;
                default:
                    return false;
            }
        }

        public static bool operator <=(float value2, ExtremeValue value)
        {
            return value >= value2;
        }

        /// <summary>
        /// Follows the same casting rules as the ulong &lt; overload.
        /// </summary>
        public static bool operator <=(ExtremeValue value, ulong value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue <= (int)value2;
                case ExtremaValueType.UInt:
                    return value._uintValue <= value2;
                case ExtremaValueType.Float:
                    return value._floatValue <= (float)value2;
                case ExtremaValueType.Double:
                    return value._doubleValue <= value2;
                default:
                    return false;
            }
        }

        public static bool operator <=(ulong value2, ExtremeValue value)
        {
            return value >= value2;
        }

        public static bool operator >(ExtremeValue value, float value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue > value2;
                case ExtremaValueType.UInt:
                    return value._uintValue > value2;
                case ExtremaValueType.Float:
                    return value._floatValue > value2;
                case ExtremaValueType.Double:
                    return value._doubleValue > value2;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 5f &gt; v is evaluated as v &lt; 5f.
        /// </summary>
        public static bool operator >(float value2, ExtremeValue value)
        {
            return value < value2;
        }

        public static bool operator >(ExtremeValue value, ulong value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue > (int)value2;
                case ExtremaValueType.UInt:
                    return value._uintValue > value2;
                case ExtremaValueType.Float:
                    return value._floatValue > (float)value2;
                case ExtremaValueType.Double:
                    return value._doubleValue > value2;
                default:
                    return false;
            }
        }

        public static bool operator >(ulong value2, ExtremeValue value)
        {
            return value < value2;
        }

        public static bool operator >=(ExtremeValue value, float value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue >= value2;
                case ExtremaValueType.UInt:
                    return value._uintValue >= value2;
                case ExtremaValueType.Float:
                    return value._floatValue >= value2;
                case ExtremaValueType.Double:
                    return value._doubleValue >= value2;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 5f &gt;= v is evaluated as v &lt;= 5f.
        /// </summary>
        public static bool operator >=(float value2, ExtremeValue value)
        {
            return value <= value2;
        }

        public static bool operator >=(ExtremeValue value, ulong value2)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return value._intValue >= (int)value2;
                case ExtremaValueType.UInt:
                    return value._uintValue >= value2;
                case ExtremaValueType.Float:
                    return value._floatValue >= (float)value2;
                case ExtremaValueType.Double:
                    return value._doubleValue >= value2;
                default:
                    return false;
            }
        }

        public static bool operator >=(ulong value2, ExtremeValue value)
        {
            return value <= value2;
        }

        /// <summary>
        /// For Int and UInt, the float operand is truncated first, so Int 5 + 2.7 gives 7. Float
        /// and Double add it as is. The result keeps the input's type, and an undefined value gives
        /// Empty.
        /// </summary>
        public static ExtremeValue operator +(ExtremeValue value, float v)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return new ExtremeValue(value._intValue + (int)v);
                case ExtremaValueType.UInt:
                    return new ExtremeValue(value._uintValue + (uint)v);
                case ExtremaValueType.Float:
                    return new ExtremeValue(value._floatValue + v);
                case ExtremaValueType.Double:
                    return new ExtremeValue(value._doubleValue + v);
                default:
                    return Empty;
            }
        }

        public static ExtremeValue operator -(ExtremeValue value, float v)
        {
            switch (value._type)
            {
                case ExtremaValueType.Int:
                    return new ExtremeValue(value._intValue - (int)v);
                case ExtremaValueType.UInt:
                    return new ExtremeValue(value._uintValue - (uint)v);
                case ExtremaValueType.Float:
                    return new ExtremeValue(value._floatValue - v);
                case ExtremaValueType.Double:
                    return new ExtremeValue(value._doubleValue - v);
                default:
                    return Empty;
            }
        }

        public static ExtremeValue operator *(ExtremeValue value, float scaleFactor)
        {
            // A factor within 0.00001 of 1 returns the value unchanged, so an Int is neither
            // rounded nor changed in type.
            if (Math.Abs(scaleFactor - 1.0f) < 0.00001f)
            {
                return value;
            }

            switch (value._type)
            {
                case ExtremaValueType.Int:
                    // The product is truncated for integer types: Int 10 * 0.5 gives 5 and 10 * 2.5
                    // gives 25.
                    return new ExtremeValue((int)(value._intValue * scaleFactor));
                case ExtremaValueType.UInt:
                    // The uint product is truncated the same way as Int.
                    return new ExtremeValue((uint)(value._uintValue * scaleFactor));
                case ExtremaValueType.Float:
                    return new ExtremeValue(value._floatValue * scaleFactor);
                case ExtremaValueType.Double:
                    // Float and Double keep fractions: Float 10 * 0.25 gives 2.5.
                    return new ExtremeValue(value._doubleValue * scaleFactor);
                default:
                    return Empty;
            }
        }

        public static ExtremeValue operator /(ExtremeValue value, float scaleFactor)
        {
            // A factor near zero, like one near 1, returns the value unchanged instead of
            // dividing.
            if (Math.Abs(scaleFactor) < 0.00001f || Math.Abs(scaleFactor - 1.0f) < 0.00001f)
            {
                return value;
            }

            switch (value._type)
            {
                case ExtremaValueType.Int:
                    // Int 10 / 2.5 divides by 2 and gives 5; a factor whose magnitude is below 1
                    // divides by the factor itself, so Int 10 / 0.5 gives 20.
                    return (int)scaleFactor == 0
                        ? new ExtremeValue((int)(value._intValue / scaleFactor))
                        : new ExtremeValue(value._intValue / (int)scaleFactor);
                case ExtremaValueType.UInt:
                    // Follows the Int rule: a factor of 1 or more divides by its truncated whole
                    // part.
                    return (uint)scaleFactor == 0
                        ? new ExtremeValue((uint)(value._uintValue / scaleFactor))
                        : new ExtremeValue(value._uintValue / (uint)scaleFactor);
                case ExtremaValueType.Float:
                    // Float 10 / 4 gives 2.5.
                    return new ExtremeValue(value._floatValue / scaleFactor);
                case ExtremaValueType.Double:
                    return new ExtremeValue(value._doubleValue / scaleFactor);
                default:
                    return Empty;
            }
        }

        /// <summary>
        /// Compares as float whatever the stored type, so a Double or a large Int is rounded to
        /// float first; Empty compares as 0.
        /// </summary>
        public int CompareTo(float other)
        {
            return GetValue<float>().CompareTo(other);
        }

        TypeCode IConvertible.GetTypeCode()
        {
            // Undefined values report TypeCode.Empty.
            switch (_type)
            {
                case ExtremaValueType.Int:
                    return TypeCode.Int32;
                case ExtremaValueType.UInt:
                    return TypeCode.UInt32;
                case ExtremaValueType.Float:
                    return TypeCode.Single;
                case ExtremaValueType.Double:
                    return TypeCode.Double;
                default:
                    return TypeCode.Empty;
            }
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            // Only the float, double, int, long, uint, ulong and string conversions are
            // implemented; the others throw NotSupportedException.
            throw new NotSupportedException("Conversion not supported");
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            // Widening a Float is exact, so Float 0.1f gives 0.10000000149011612.
            return GetValue<double>();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            // Float and Double round to the nearest int with halves to even, so 2.5 gives 2;
            // values outside the int range throw OverflowException.
            return GetValue<int>();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return GetValue<long>();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return GetValue<float>();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            // Formats the live field with the given provider; undefined values give an empty
            // string.
            switch (_type)
            {
                case ExtremaValueType.Int:
                    return _intValue.ToString(provider);
                case ExtremaValueType.UInt:
                    return _uintValue.ToString(provider);
                case ExtremaValueType.Float:
                    return _floatValue.ToString(provider);
                case ExtremaValueType.Double:
                    return _doubleValue.ToString(provider);
                default:
                    return "";
            }
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            // Covers the target types that Convert.ChangeType can ask for; ExtremeValue returns a
            // boxed copy of this value.
            if (conversionType == typeof(ExtremeValue))
            {
                return this;
            }

            var convertible = (IConvertible)this;
            if (conversionType == typeof(float))
            {
                return convertible.ToSingle(provider);
            }

            if (conversionType == typeof(double))
            {
                return convertible.ToDouble(provider);
            }

            if (conversionType == typeof(int))
            {
                return convertible.ToInt32(provider);
            }

            if (conversionType == typeof(uint))
            {
                return convertible.ToUInt32(provider);
            }

            if (conversionType == typeof(long))
            {
                return convertible.ToInt64(provider);
            }

            if (conversionType == typeof(ulong))
            {
                return convertible.ToUInt64(provider);
            }

            if (conversionType == typeof(string))
            {
                return convertible.ToString(provider);
            }

            throw new NotSupportedException("Conversion not supported");
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException("Conversion not supported");
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return GetValue<uint>();
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            // A negative Int throws OverflowException when read as ulong.
            return GetValue<ulong>();
        }

        /// <summary>
        /// The parameterless ToString passes invariant culture here, so Double 1.5 prints as "1.5"
        /// whatever the thread culture.
        /// </summary>
        public string ToString(CultureInfo cultureInfo)
        {
            return ((IConvertible)this).ToString(cultureInfo);
        }

        public int ToInt()
        {
            return GetValue<int>();
        }

        /// <summary>
        /// Convert.ChangeType converts with overflow checks, so a negative Int read as uint throws
        /// OverflowException, and float to int rounds halves to even. An undefined value gives
        /// default(T), which is 0 for the numeric types.
        /// </summary>
        private T GetValue<T>()
        {
            switch (_type)
            {
                case ExtremaValueType.Int:
                    return (T)Convert.ChangeType(_intValue, typeof(T));
                case ExtremaValueType.UInt:
                    return (T)Convert.ChangeType(_uintValue, typeof(T));
                case ExtremaValueType.Float:
                    return (T)Convert.ChangeType(_floatValue, typeof(T));
                case ExtremaValueType.Double:
                    return (T)Convert.ChangeType(_doubleValue, typeof(T));
                default:
                    return default(T);
            }
        }

        private enum ExtremaValueType : byte
        {
            /// <summary>
            /// Undefinded is 0, so default values and Empty carry this tag.
            /// </summary>
            Undefinded,
            Int,
            UInt,
            Float,
            Double
        }
    }
}
