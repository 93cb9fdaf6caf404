/*
 * Identifies a PC-side communication interface by a string id and offers predefined values
 * alongside free parsing of others. Equality and hashing use only that string, compared ordinally
 * and case-sensitively, so Parse("Ethernet") equals Ethernet but Parse("ethernet") does not.
 */
using System;
using System.Diagnostics;

namespace Siemens.Automation.PMC.Core.Project
{
	[DebuggerDisplay("Id={" + nameof(_id) + "}")]
	public struct PcInterfaceId : IEquatable<PcInterfaceId>
	{
		/// <summary>
		/// Empty holds a null id, so its ToString returns null and its hash is 0; Parse(null) gives
		/// a value equal to Empty.
		/// </summary>
		public static PcInterfaceId Empty = default(PcInterfaceId);
		public static PcInterfaceId Ethernet = new PcInterfaceId("Ethernet");
		public static PcInterfaceId OverBds = new PcInterfaceId("OverBDS");
		public static PcInterfaceId OverPowerCenter1000 = new PcInterfaceId("OverPowerCenter1000");
		public static PcInterfaceId OverGateway = new PcInterfaceId("OverGateway");
		public static PcInterfaceId Bluetooth = new PcInterfaceId("Bluetooth");
		public static PcInterfaceId OverTD400 = new PcInterfaceId("OverTD400");

		private readonly string _id;

		private PcInterfaceId(string id)
		{
			_id = id;
		}

		/// <summary>
		/// Any string is accepted without checking it against the predefined ids.
		/// </summary>
		public static PcInterfaceId Parse(string s)
		{
			return new PcInterfaceId(s);
		}

		public static bool operator ==(PcInterfaceId left, PcInterfaceId right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(PcInterfaceId left, PcInterfaceId right)
		{
			return !left.Equals(right);
		}

		public bool Equals(PcInterfaceId other)
		{
			return _id == other._id;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (obj is PcInterfaceId)
			{
				PcInterfaceId other = (PcInterfaceId) obj;
				return Equals(other);
			}

			return false;
		}

		public override int GetHashCode()
		{
			return _id?.GetHashCode() ?? 0;
		}

		public override string ToString()
		{
			return _id;
		}
	}
}
