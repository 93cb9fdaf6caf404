/*
 * Represents a dotted event identifier as an array of unsigned parts. It is parsed from text such
 * as "1.2.3", compared part by part like a version number, and formatted back with dots or by a
 * supplied formatter. Invalid is the single-part identifier 0.
 */
using System;
using System.Linq;

namespace Siemens.Automation.PMC.Core.Com
{
	public struct EventOid : IComparable<EventOid>
	{
		public static readonly EventOid Invalid = FromUInt(0);

		/// <summary>
		/// Every member indexes this array, so instances need a factory method or Parse to set it.
		/// </summary>
		private uint[] _id;
		public bool IsValid => this != Invalid;

		public static EventOid FromUInt(uint value)
		{
			var oid = new EventOid
			{
				_id = new[] { value }
			};
			return oid;
		}

		public static EventOid FromUInt(uint v1, uint v2, uint v3)
		{
			var oid = new EventOid
			{
				_id = new[] { v1, v2, v3 }
			};
			return oid;
		}

		public static EventOid Parse(string value)
		{
			if (value.IsNotNullOrEmpty())
			{
				// Each part that fails to parse becomes 0, so "1.x.3" gives 1.0.3.
				var array = value.Split('.').Select(x => uint.TryParse(x, out var y) ? y : 0).ToArray();
				return new EventOid { _id = array };
			}

			// Null or empty text gives Invalid.
			return Invalid;
		}

		/// <summary>
		/// The shared prefix is compared first, and then the longer one is greater. 1.2 against
		/// 1.2.5 finds no difference and gives -1; 1.3 against 1.2.5 gives +1 at index 1.
		/// </summary>
		public int CompareTo(EventOid other)
		{
			for (var index = 0; index < _id.Length; index++)
			{
				if (other._id.Length <= index)
					return +1;

				var res = _id[index].CompareTo(other._id[index]);
				if (res != 0)
					return res;
			}

			return other._id.Length <= _id.Length ? 0 : -1;
		}

		public static bool operator ==(EventOid lhs, EventOid rhs) => lhs.Equals(rhs);
		public static bool operator !=(EventOid lhs, EventOid rhs) => !lhs.Equals(rhs);
		public static bool operator <(EventOid lhs, EventOid rhs) => lhs.CompareTo(rhs) < 0;
		public static bool operator >(EventOid lhs, EventOid rhs) => lhs.CompareTo(rhs) > 0;
		public static bool operator <=(EventOid lhs, EventOid rhs) => lhs.CompareTo(rhs) <= 0;
		public static bool operator >=(EventOid lhs, EventOid rhs) => lhs.CompareTo(rhs) >= 0;

		public override bool Equals(object obj)
		{
			if (obj is null)
				return false;

			return obj is EventOid && Equals((EventOid)obj);
		}

		public bool Equals(EventOid other)
		{
			if (_id.Length != other._id.Length)
				return false;

			for (var index = 0; index < _id.Length; index++)
			{
				if (_id[index] != other._id[index])
					return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Folds the parts with the multiplier 397, so equal arrays hash equally.
			var hashCode = (int)_id[0];
			for (var index = 1; index < _id.Length; index++)
				hashCode = (hashCode * 397) ^ (int)_id[index];
			return hashCode;
		}

		public override string ToString()
		{
			return _id.Select(x => $"{x}").ToString(".", null);
		}

		public string ToString(IEventOidFormatter formatter)
		{
			if (formatter is null)
				return ToString();

			return formatter.Format(_id);
		}

		public uint ToUInt()
		{
			// Returns only the first part, so 1.2.3 gives 1.
			return _id[0];
		}
	}
}
