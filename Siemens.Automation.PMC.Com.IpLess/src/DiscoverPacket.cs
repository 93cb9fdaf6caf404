/*
 * Builds and recognises the discover packet, a bare 8-byte header holding the discover opcode,
 * version 1 and the broadcast MAC address. Received bytes are wrapped by parsing that header.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class DiscoverPacket : Packet
    {
        internal DiscoverPacket()
            : base(new byte[8])
        {
            Header = new PacketHeader(Bytes, OpcodeDiscover, 1, MacAddress.Broadcast);
        }

        internal DiscoverPacket(byte[] bytes)
            : base(bytes)
        {
            Header = new PacketHeader(bytes);
        }

        internal static bool IsValid(System.Span<byte> bytes)
        {
            // Requires exactly 8 bytes, so a longer buffer fails even when its header matches.
            return bytes.Length == 8 &&
                            bytes[0] == OpcodeDiscover &&
                            bytes[1] == 1 &&
                            MacAddress.Broadcast == bytes.Slice(2, 6);
        }
    }
}
