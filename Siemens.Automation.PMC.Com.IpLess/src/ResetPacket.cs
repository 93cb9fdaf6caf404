/*
 * A reset request made of the eight-byte header alone, with the reset opcode, version 0x01 and the
 * recipient's MAC address.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class ResetPacket : Packet
    {
        internal ResetPacket(MacAddress macAddressOfRecipient) : base(new byte[8])
        {
            Header = new PacketHeader(Bytes, OpcodeReset, 0x01, macAddressOfRecipient);
        }
    }
}
