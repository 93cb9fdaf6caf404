/*
 * Holds one parameter value as a plain object, together with the context that gives its format,
 * and converts it on demand into the types the parameter set asks for. Most typed reads pass
 * through a value already of the requested type, parse a non-empty string, or fall back to Convert
 * with the invariant culture, and the IConvertible members forward to these same reads. SetValue
 * stores a new value only when ValueEquals finds it different, then flags the owning project item
 * as modified and records the change. ValueEquals compares arrays element by element and other
 * values by their invariant text.
 */
using System;
using System.Globalization;
using System.Net;
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
	public class ParameterSetItemValueInstance : IParameterSetItemValue, IConvertible, IEquatable<ParameterSetItemValueInstance>
	{
		private readonly IValueContext _context;
		/// <summary>
		/// Holds any object, for example a typed number, a byte array or text; SetValue can store
		/// another value's storage string here, so the typed reads accept strings.
		/// </summary>
		private object _value;

		public ParameterSetItemValueInstance(IValueContext context, object value)
		{
			_context = context;
			_value = value;
		}

		public override string ToString()
		{
			return ((IParameterSetItemValue) this).ToStorageString();
		}

		object ICloneable.Clone()
		{
			// The clone copies the reference, so a byte array value is shared between the original
			// and the clone.
			return new ParameterSetItemValueInstance(_context, _value);
		}

		public bool Equals(ParameterSetItemValueInstance other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;

			return ValueEquals(_value, other._value);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;

			// The stored value is compared with obj itself, so an instance holding int 5 equals
			// the raw string "5", because both have the invariant text "5".
			return ValueEquals(_value, obj);
		}

		public override int GetHashCode()
		{
			return _value?.GetHashCode() ?? 0;
		}

		TypeCode IConvertible.GetTypeCode()
		{
			// The type code follows the declared ValueFormat and not the runtime type of _value;
			// Undefined and any format not listed report Empty.
			switch (_context.ValueFormat)
			{
				case ValueFormat.Binary:
				case ValueFormat.IpAddress:
				case ValueFormat.MacAddress:
				case ValueFormat.MacAddressReversed:
				case ValueFormat.Version:
				case ValueFormat.Version_Ascii:
				case ValueFormat.Version_Bytes:
				case ValueFormat.Version_SalesDev:
				case ValueFormat.Harmonics_3WL:
					return TypeCode.Object;
				case ValueFormat.Bit:
					return TypeCode.Boolean;
				case ValueFormat.GroupMask:
				case ValueFormat.Integer:
					return TypeCode.Int32;
				case ValueFormat.Date_Ymdh_BCD:
				case ValueFormat.DateTime_Unix:
				case ValueFormat.DateTime_UnixMs32:
				case ValueFormat.DateTime_S7Local:
					return TypeCode.UInt32;
				case ValueFormat.Double:
					return TypeCode.Double;
				case ValueFormat.Float:
				case ValueFormat.Float_DateTime_UnixMs32:
				case ValueFormat.Float_DateTime_Unix:
					return TypeCode.Single;
				case ValueFormat.Unsigned:
				case ValueFormat.Unsigned_DateTime_Unix:
					return TypeCode.UInt64;
				case ValueFormat.Text:
					return TypeCode.String;
				case ValueFormat.LowByte:
				case ValueFormat.HighByte:
					return TypeCode.Byte;
				case ValueFormat.LowSByte:
				case ValueFormat.HighSByte:
					return TypeCode.SByte;
				default:
					return TypeCode.Empty;
			}
		}

		bool IConvertible.ToBoolean(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToBool();
		}

		byte IConvertible.ToByte(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToByte();
		}

		char IConvertible.ToChar(IFormatProvider provider)
		{
			// Char and SByte reuse the byte read and then cast it, so a stored value outside
			// 0..255 throws OverflowException inside Convert.ToByte before the cast.
			return (char) ((IParameterSetItemValue) this).ToByte();
		}

		DateTime IConvertible.ToDateTime(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		decimal IConvertible.ToDecimal(IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		double IConvertible.ToDouble(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToDouble();
		}

		short IConvertible.ToInt16(IFormatProvider provider)
		{
			// The int result is cast without a range check, so values outside the short range
			// wrap; for example 40000 becomes -25536.
			return (short) ((IParameterSetItemValue) this).ToInt();
		}

		int IConvertible.ToInt32(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToInt();
		}

		long IConvertible.ToInt64(IFormatProvider provider)
		{
			// Int64 goes through the 32-bit ToInt, so a stored value beyond the int range throws
			// OverflowException from Convert.
			return ((IParameterSetItemValue) this).ToInt();
		}

		sbyte IConvertible.ToSByte(IFormatProvider provider)
		{
			return (sbyte) ((IParameterSetItemValue) this).ToByte();
		}

		float IConvertible.ToSingle(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToFloat();
		}

		string IConvertible.ToString(IFormatProvider provider)
		{
			return ((object) this).ToString(provider as CultureInfo);
		}

		object IConvertible.ToType(Type conversionType, IFormatProvider provider)
		{
			throw new NotSupportedException();
		}

		ushort IConvertible.ToUInt16(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToUShort();
		}

		uint IConvertible.ToUInt32(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToUInt();
		}

		ulong IConvertible.ToUInt64(IFormatProvider provider)
		{
			return ((IParameterSetItemValue) this).ToUInt();
		}


		IValueContext IParameterSetItemValue.Context
		{
			get { return _context; }
		}

		bool IParameterSetItemValue.SetValue(object value, bool forceChangeEvent)
		{
			// A ParameterSetItemValueInstance is unwrapped to its raw object, any other
			// IParameterSetItemValue is stored as its storage string, and anything else is stored
			// as given.
			object v2 = (value as ParameterSetItemValueInstance)?._value ??
			            (value as IParameterSetItemValue)?.ToStorageString() ??
			            value;

			if (forceChangeEvent || !ValueEquals(_value, v2))
			{
				object valueOld = _value;
				_value = v2;

				// With no project item, the value still changes, but no modified flag is set and
				// no change is recorded.
				if (_context.ProjectItem != null)
				{
					_context.ProjectItem.Flags.IsModifiedProperties = true;
					// Changes() may return null, in which case nothing is recorded.
					_context.ProjectItem.Changes()?.Add(this, valueOld, _value);
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		string IParameterSetItemValue.ToDisplayString(CultureInfo culture)
		{
			// The drop-down entry is looked up by storage string, so a stored int 2 and a stored
			// string "2" both find the entry for "2".
			if (_context.DropDownList != null)
			{
				string value = ((IParameterSetItemValue) this).ToStorageString();
				return _context.DropDownList.GetTextByValue(value, culture);
			}
			else
			{
				// A null culture falls back to the invariant culture.
				return _value.ToString(culture ?? CultureInfo.InvariantCulture);
			}
		}

		string IParameterSetItemValue.ToStorageString()
		{
			// A null context matches no case and falls through to the generic conversion below.
			switch (_context?.ValueFormat)
			{
				case ValueFormat.Undefined:
					return "";
				case ValueFormat.Binary:
					if (_value is byte[] bytes)
					{
						// Byte arrays in Binary format become comma-separated hex, while any other
						// value in Binary format falls through to the generic conversion.
						return bytes.ToHexString(",", false);
					}

					break;
			}

			// Enums are stored by their underlying number rather than their name; for example, an
			// int-based member with value 3 is stored as "3".
			if (_value.GetType().IsEnum)
			{
				return Convert.ChangeType(_value, _value.GetType().GetEnumUnderlyingType())
				             .ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				return _value.ToString(CultureInfo.InvariantCulture);
			}
		}

		CultureInfo IParameterSetItemValue.ToCultureInfo()
		{
			switch (_value)
			{
				case CultureInfo c:
					return c;
				// A non-empty string is treated as a culture name, and the CultureInfo constructor
				// throws CultureNotFoundException for a name it does not know.
				case string str when str.IsNotNullOrEmpty():
					return new CultureInfo(str);
				default:
					return CultureInfo.InvariantCulture;
			}
		}

		public DateTimeZone ToDateTimeZone()
		{
			switch (_value)
			{
				case DateTimeZone c:
					return c;
				case string str when str.IsNotNullOrEmpty():
					// Names are looked up in the tz database provider, which returns null for an
					// unknown id; empty strings and other types also yield null.
					return DateTimeZoneProviders.Tzdb.GetZoneOrNull(str);
				default:
					return null;
			}
		}

		DeviceVersion IParameterSetItemValue.ToDeviceVersion()
		{
			switch (_value)
			{
				case DeviceVersion c:
					return c;
				case Version c:
					// Each version part is cast to byte, so parts above 255 wrap; an unset
					// Build is -1 and becomes 255.
					return new DeviceVersion('V', (byte) c.Major, (byte) c.Minor, (byte) c.Build);
				case string str:
					// A null result from Parse becomes DeviceVersion.Empty.
					return DeviceVersion.Parse(str) ?? DeviceVersion.Empty;
				default:
					return DeviceVersion.Empty;
			}
		}

		TEnum IParameterSetItemValue.ToEnum<TEnum>()
		{
			return this.ConvertToEnum<TEnum>();
		}

		IPAddress IParameterSetItemValue.ToIpAddress()
		{
			switch (_value)
			{
				case IPAddress c:
					return c;
				case string str when str.IsNotNullOrEmpty():
					return IPAddress.Parse(str);
				default:
					// Other value types yield IPAddress.None rather than null, and IPAddress.Parse
					// throws FormatException on malformed text.
					return IPAddress.None;
			}
		}

		TcpPort IParameterSetItemValue.ToTcpPort()
		{
			switch (_value)
			{
				case TcpPort c:
					return c;
				case string str when str.IsNotNullOrEmpty():
					return TcpPort.Parse(str);
				default:
					// An empty string also lands here and reads as 0 through ToInt; other non-port
					// values are read as an int and passed to TcpPort.FromInt.
					return TcpPort.FromInt(((IParameterSetItemValue) this).ToInt(), 0);
			}
		}

		MacAddress IParameterSetItemValue.ToMacAddress()
		{
			switch (_value)
			{
				case MacAddress c:
					return c;
				case string str when str.IsNotNullOrEmpty():
					return MacAddress.Parse(str);
				default:
					return MacAddress.Empty;
			}
		}

		bool IParameterSetItemValue.ToBool()
		{
			// Integer strings are tried first, so "0" is false and any other integer such as "2"
			// is true; other text such as "True" goes to Convert.ToBoolean, which throws
			// FormatException for text it cannot read.
			if (_value is string str)
			{
				if (str.IsNullOrEmpty())
					return false;

				if (int.TryParse(str, out var i))
				{
					return Convert.ToBoolean(i, CultureInfo.InvariantCulture);
				}
			}

			return Convert.ToBoolean(_value, CultureInfo.InvariantCulture);
		}

		byte IParameterSetItemValue.ToByte()
		{
			// In every numeric read an empty string gives 0, and other strings are parsed with the
			// invariant culture regardless of the current culture.
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToByte(_value, CultureInfo.InvariantCulture);
		}

		double IParameterSetItemValue.ToDouble()
		{
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToDouble(_value, CultureInfo.InvariantCulture);
		}

		float IParameterSetItemValue.ToFloat()
		{
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToSingle(_value, CultureInfo.InvariantCulture);
		}

		int IParameterSetItemValue.ToInt()
		{
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToInt32(_value, CultureInfo.InvariantCulture);
		}

		ushort IParameterSetItemValue.ToUShort()
		{
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToUInt16(_value, CultureInfo.InvariantCulture);
		}

		uint IParameterSetItemValue.ToUInt()
		{
			if (_value is string str && str.IsNullOrEmpty())
				return 0;

			return Convert.ToUInt32(_value, CultureInfo.InvariantCulture);
		}

		Version IParameterSetItemValue.ToVersion(int count)
		{
			// Parts are taken from the DeviceVersion's Version form. A count of 1 or less gives
			// Major.0, a count of 2 gives Major.Minor, and a larger count gives Major.Minor.Build;
			// Revision is always dropped.
			Version v = ((IParameterSetItemValue) this).ToDeviceVersion().ToVersion();
			if (count <= 1)
				return new Version(v.Major, 0);
			else if (count <= 2)
				return new Version(v.Major, v.Minor);
			else
				return new Version(v.Major, v.Minor, v.Build);
		}

		VersionDesignator IParameterSetItemValue.ToVersionDesignator()
		{
			switch (_value)
			{
				case VersionDesignator c:
					return c;
				case string str:
					// Every string, including an empty one, is passed to Parse, whereas
					// ToIpAddress and ToMacAddress treat empty text separately.
					return VersionDesignator.Parse(str);
				default:
					return VersionDesignator.Empty;
			}
		}

		private bool ValueEquals(object value1, object value2)
		{
			// If either side is an array, both sides are compared as arrays, and a side that is
			// not an array becomes null in the as-cast.
			if (value1 is Array || value2 is Array)
			{
				Array array1 = value1 as Array;
				Array array2 = value2 as Array;
				return array1.SequenceIsEqual(array2);
			}

			// Convertible values are compared by their invariant text, so int 5, long 5 and the
			// string "5" are all equal.
			if (value1 is IConvertible && value2 is IConvertible)
				return Equals(
					Convert.ChangeType(value1, typeof(string), CultureInfo.InvariantCulture),
					Convert.ChangeType(value2, typeof(string), CultureInfo.InvariantCulture));

			// Other objects fall back to ToString, and two nulls compare equal.
			return value1?.ToString() == value2?.ToString();
		}
	}
}
