/*
 * Represents a 12-byte identifying packet. Its payload starts right after the 8-byte header and
 * holds a single 'A' or 'N' byte at index 8.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class IdentifyingPacket : Packet
    {
        internal IdentifyingPacket(MacAddress macAddressOfRecipient)
            : base(new byte[12])
        {
            Header = new PacketHeader(Bytes, OpcodeIdentifying, 1, macAddressOfRecipient);
            // Bytes 8 to 11 start zeroed, so a new packet reports neither ack nor nack until one
            // of the setters runs.
            Payload = new IdentifyingPayload(Bytes, 8);
        }

        internal IdentifyingPacket(byte[] bytes)
            : base(bytes)
        {
            Header = new PacketHeader(bytes);
            Payload = new IdentifyingPayload(bytes, 8);
        }

        internal IdentifyingPayload Payload { get; }

        internal class IdentifyingPayload
        {
            private readonly byte[] _bytes;

            private readonly int _offset;

            internal IdentifyingPayload(byte[] bytes, int offset)
            {
                _bytes = bytes;
                _offset = offset;
            }

            internal bool IsAck
            {
                get => _bytes[_offset] == 'A';
                // Both setters write the same byte: setting IsAck to false writes 'N', which makes
                // IsNack true, and the reverse holds for IsNack.
                set => _bytes[_offset] = value ? (byte)'A' : (byte)'N';
            }

            internal bool IsNack
            {
                get => _bytes[_offset] == 'N';
                set => _bytes[_offset] = value ? (byte)'N' : (byte)'A';
            }
        }
    }
}
