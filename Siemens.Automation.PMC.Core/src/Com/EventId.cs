/*
 * Wraps a 16-bit event number as an equatable value. It is built from text or a ushort, compared
 * by number, and written as invariant text or as two bytes in either byte order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
	[DebuggerDisplay("EventId={_id}")]
	public struct EventId : IEquatable<EventId>
	{
		private readonly ushort _id;

		private EventId(ushort id)
		{
			_id = id;
		}

		public static EventId FromDefault(string defaultString)
		{
			// Text that fails to parse (null, empty, non-numeric or above 65535) leaves id at 0,
			// so the result equals Invalid.
			ushort.TryParse(defaultString, out var id);
			return new EventId(id);
		}

		public static EventId FromUShort(ushort id)
		{
			return new EventId(id);
		}

		public static EventId Invalid = new EventId(0);

		public static bool operator ==(EventId left, EventId right) => left.Equals(right);
		public static bool operator !=(EventId left, EventId right) => !left.Equals(right);

		public bool Equals(EventId other)
		{
			return _id == other._id;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			// Only a boxed EventId can be equal; other types, including a plain ushort, give
			// false.
			return obj is EventId && Equals((EventId)obj);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public IEnumerable<byte> GetBinary(Endianess endianess)
		{
			switch (endianess)
			{
				case Endianess.LittleEndian:
					// Both branches yield the two bytes of the number; only their order differs.
					return BitConverter.GetBytes(_id);
				case Endianess.BigEndian:
					return BigEndianConverter.GetBytes(_id);
				default:
					throw new ArgumentOutOfRangeException(nameof(endianess));
			}
		}

		public override string ToString()
		{
			return _id.ToString(CultureInfo.InvariantCulture);
		}

		public string ToDisplayString()
		{
			return _id.ToString(CultureInfo.InvariantCulture);
		}

		public ushort ToUShort()
		{
			return _id;
		}
	}
}
