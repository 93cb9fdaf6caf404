/*
 * Exposes a typed value held elsewhere as an IParameterSetItemValue, routing every read and write
 * through a getter and setter pair supplied by the caller. SetValue compares the old and new
 * values, calls the setter, marks the owning project item's properties as modified and records the
 * change. The value can be read back only as display or storage text, and every typed conversion
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Net;
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
	internal class ParameterSetItemValueDelegatingInstance<T> : IParameterSetItemValue
	{
		private readonly IValueContext _context;
		private readonly Func<T> _getter;
		private readonly Action<T> _setter;

		internal ParameterSetItemValueDelegatingInstance(IValueContext context, Func<T> getter, Action<T> setter)
		{
			_context = context;
			_getter = getter;
			_setter = setter;
		}

		public override string ToString()
		{
			return ((IParameterSetItemValue) this).ToStorageString();
		}

		object ICloneable.Clone()
		{
			// The clone keeps the same getter and setter, so writes through either copy reach the
			// same underlying value.
			return new ParameterSetItemValueDelegatingInstance<T>(_context, _getter, _setter);
		}

		IValueContext IParameterSetItemValue.Context
		{
			get { return _context; }
		}

		bool IParameterSetItemValue.SetValue(object value, bool forceChangeEvent)
		{
			T v2;
			// Another delegating instance of the same T is unwrapped by reading its current value;
			// any other input is cast to T, which throws InvalidCastException for a value of
			// another type.
			if (value is ParameterSetItemValueDelegatingInstance<T> p)
			{
				v2 = p._getter();
			}
			else
			{
				v2 = (T) value;
			}

			if (forceChangeEvent || !ValueEquals(_getter(), v2))
			{
				// The old value is read before the setter runs, and the new value is read back
				// through the getter afterwards, so the change record holds what the setter
				// actually stored.
				T valueOld = _getter();
				_setter(v2);

				_context.ProjectItem.Flags.IsModifiedProperties = true;
				_context.ProjectItem.Changes()?.Add(this, valueOld, _getter());
				return true;
			}
			else
			{
				return false;
			}
		}

		string IParameterSetItemValue.ToDisplayString(CultureInfo culture)
		{
			return _getter().ToString(culture);
		}

		string IParameterSetItemValue.ToStorageString()
		{
			// Storage text uses the invariant culture so it does not vary with the current
			// culture.
			return _getter().ToString(CultureInfo.InvariantCulture);
		}

		CultureInfo IParameterSetItemValue.ToCultureInfo()
		{
			throw new NotSupportedException();
		}

		DateTimeZone IParameterSetItemValue.ToDateTimeZone()
		{
			throw new NotSupportedException();
		}

		DeviceVersion IParameterSetItemValue.ToDeviceVersion()
		{
			throw new NotSupportedException();
		}

		TEnum IParameterSetItemValue.ToEnum<TEnum>()
		{
			throw new NotSupportedException();
		}

		IPAddress IParameterSetItemValue.ToIpAddress()
		{
			throw new NotSupportedException();
		}

		TcpPort IParameterSetItemValue.ToTcpPort()
		{
			throw new NotSupportedException();
		}

		MacAddress IParameterSetItemValue.ToMacAddress()
		{
			throw new NotSupportedException();
		}

		bool IParameterSetItemValue.ToBool()
		{
			throw new NotSupportedException();
		}

		byte IParameterSetItemValue.ToByte()
		{
			throw new NotSupportedException();
		}

		double IParameterSetItemValue.ToDouble()
		{
			throw new NotSupportedException();
		}

		float IParameterSetItemValue.ToFloat()
		{
			throw new NotSupportedException();
		}

		int IParameterSetItemValue.ToInt()
		{
			throw new NotSupportedException();
		}

		ushort IParameterSetItemValue.ToUShort()
		{
			throw new NotSupportedException();
		}

		uint IParameterSetItemValue.ToUInt()
		{
			throw new NotSupportedException();
		}

		Version IParameterSetItemValue.ToVersion(int count)
		{
			throw new NotSupportedException();
		}

		VersionDesignator IParameterSetItemValue.ToVersionDesignator()
		{
			throw new NotSupportedException();
		}

		private bool ValueEquals(object value1, object value2)
		{
			return value1.Equals(value2);
		}
	}
}
