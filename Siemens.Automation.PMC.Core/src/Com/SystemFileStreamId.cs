/*
 * One-byte stream identifier, the low byte of a SystemFileFileId, with equality and hashing on
 * that byte alone.
 */
using System;
using System.Diagnostics;

namespace Siemens.Automation.PMC.Core.Com
{
	[DebuggerDisplay("{" + nameof(_id) + "}")]
	public struct SystemFileStreamId : IEquatable<SystemFileStreamId>
	{
		private readonly byte _id;

		public SystemFileStreamId(byte streamId)
		{
			_id = streamId;
		}

		public static bool operator ==(SystemFileStreamId id1, SystemFileStreamId id2)
		{
			// Compares the raw bytes directly, giving the same result as Equals.
			return id1._id == id2._id;
		}

		public static bool operator !=(SystemFileStreamId id1, SystemFileStreamId id2)
		{
			return id1._id != id2._id;
		}

		public bool Equals(SystemFileStreamId other)
		{
			return _id == other._id;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;

			return obj is SystemFileStreamId && Equals((SystemFileStreamId)obj);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			// Always two lowercase hex digits, so stream 10 prints as "0x0a".
			return $"0x{_id:x2}";
		}

		public byte ToByte()
		{
			return _id;
		}
	}
}
