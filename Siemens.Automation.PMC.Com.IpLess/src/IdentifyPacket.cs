/*
 * Builds an 8-byte identify header with version 1, addressed to one MAC address. It also checks
 * received bytes against exactly that length, layout and address.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class IdentifyPacket : Packet
    {
        internal IdentifyPacket(MacAddress macAddressOfRecipient)
            : base(new byte[8])
        {
            Header = new PacketHeader(Bytes, OpcodeIdentify, 1, macAddressOfRecipient);
        }

        internal static bool IsValid(System.Span<byte> bytes, MacAddress macAddress)
        {
            return bytes.Length == 8 &&
                bytes[0] == OpcodeIdentify &&
                bytes[1] == 1 &&
                macAddress == bytes.Slice(2, 6);
        }
    }
}
