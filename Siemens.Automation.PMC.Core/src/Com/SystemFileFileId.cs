/*
 * Packs a device id and a stream id into one 16-bit file id, with the device in the high byte and
 * the stream in the low byte. Both constructors and the conversions round-trip: 0x1234 splits into
 * device 0x12 and stream 0x34, and ToUShort gives 0x1234 back.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
	public struct SystemFileFileId : IEquatable<SystemFileFileId>
	{
		private readonly SystemFileDeviceId _deviceId;
		private readonly SystemFileStreamId _streamId;

		public SystemFileDeviceId DeviceId => _deviceId;
		public SystemFileStreamId StreamId => _streamId;

		/// <summary>
		/// Only device 0 with stream 0, which is also the struct's default value, counts as
		/// invalid.
		/// </summary>
		public bool IsValid => ToUShort() != 0;

		public SystemFileFileId(ushort fileId)
		{
			_deviceId = new SystemFileDeviceId((byte)(fileId >> 8));
			_streamId = new SystemFileStreamId((byte)(fileId & 0xff));
		}

		public SystemFileFileId(SystemFileDeviceId deviceId, SystemFileStreamId streamId)
		{
			_deviceId = deviceId;
			_streamId = streamId;
		}

		public static bool operator ==(SystemFileFileId left, SystemFileFileId right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(SystemFileFileId left, SystemFileFileId right)
		{
			return !left.Equals(right);
		}

		public bool Equals(SystemFileFileId other)
		{
			return _deviceId.Equals(other._deviceId) && _streamId.Equals(other._streamId);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
				return false;

			return obj is SystemFileFileId && Equals((SystemFileFileId)obj);
		}

		public override int GetHashCode()
		{
			// Multiplying by 397 before the XOR separates swapped pairs. For example, (1,2) hashes
			// to 399 while (2,1) hashes to 795.
			return (_deviceId.GetHashCode() * 397) ^ _streamId.GetHashCode();
		}

		public override string ToString()
		{
			// For example, "0x12,0x34 (0x1234)".
			return $"{_deviceId},{_streamId} (0x{ToUShort():x4})";
		}

		public ushort ToUShort()
		{
			// The maximum is 0xFF00 + 0xFF = 0xFFFF, so the cast never truncates.
			return (ushort)((_deviceId.ToByte() << 8) + _streamId.ToByte());
		}

		public byte[] ToByteArray()
		{
			// The device byte comes first, matching the high-byte-first order of ToUShort.
			return new[] { _deviceId.ToByte(), _streamId.ToByte() };
		}
	}
}
