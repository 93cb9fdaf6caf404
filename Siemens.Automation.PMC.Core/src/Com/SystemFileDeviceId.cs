/*
 * Wraps a one-byte device identifier with value equality and hashing on that byte; it supplies the
 * high byte of a SystemFileFileId.
 */
using System;
using System.Diagnostics;

namespace Siemens.Automation.PMC.Core.Com
{
	[DebuggerDisplay("{" + nameof(_id) + "}")]
	public struct SystemFileDeviceId : IEquatable<SystemFileDeviceId>
	{
		private readonly byte _id;

		public SystemFileDeviceId(byte deviceId)
		{
			_id = deviceId;
		}

		public static bool operator ==(SystemFileDeviceId left, SystemFileDeviceId right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(SystemFileDeviceId left, SystemFileDeviceId right)
		{
			return !left.Equals(right);
		}

		public bool Equals(SystemFileDeviceId other)
		{
			return _id == other._id;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;

			return obj is SystemFileDeviceId && Equals((SystemFileDeviceId)obj);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			// Two lowercase hex digits, so 5 prints as "0x05" and 171 as "0xab".
			return $"0x{_id:x2}";
		}

		public byte ToByte()
		{
			return _id;
		}
	}
}
