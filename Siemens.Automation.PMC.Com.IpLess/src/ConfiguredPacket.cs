/*
 * Represents a 12-byte configured packet: an 8-byte header followed by a payload. Byte 8 holds an
 * ack or nack letter, byte 9 a nack reason, and bytes 10 to 11 a big-endian reserved value.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class ConfiguredPacket : Packet
    {
        internal ConfiguredPacket(byte[] bytes)
            : base(bytes)
        {
            Header = new PacketHeader(bytes);
            Payload = new ConfiguredPayload(bytes);
        }

        internal ConfiguredPacket()
            : base(new byte[12])
        {
            // A new packet gets version 1 and MacAddress.Empty in its header; its payload bytes
            // stay zero until set.
            Header = new PacketHeader(Bytes, OpcodeConfigured, 1, MacAddress.Empty);
            Payload = new ConfiguredPayload(Bytes);
        }

        internal ConfiguredPayload Payload { get; }

        internal class ConfiguredPayload
        {
            private readonly int _headerOffset = 8;

            private readonly byte[] _bytes;

            internal ConfiguredPayload(byte[] bytes)
            {
                _bytes = bytes;
            }

            /// <summary>
            /// Any byte other than 'A' or 'N' makes both IsAck and IsNack false.
            /// </summary>
            internal bool IsAck => _bytes[_headerOffset] == 'A';

            internal bool IsNack => _bytes[_headerOffset] == 'N';

            internal AckNack AckNack
            {
                get
                {
                    return (AckNack)_bytes[_headerOffset];
                }

                set
                {
                    _bytes[_headerOffset] = (byte)value;
                }
            }

            public NackReason NackReason
            {
                get => (NackReason)_bytes[_headerOffset + 1];
                set => _bytes[_headerOffset + 1] = (byte)value;
            }

            public ushort Reserved => BigEndianConverter.ToUShort(_bytes, _headerOffset + 2);
        }
    }
}
