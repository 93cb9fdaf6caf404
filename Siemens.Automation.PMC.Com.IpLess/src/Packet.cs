/*
 * Base type for IP-less packets: it holds the raw buffer and parsed header, and defines the opcode
 * byte values that subclasses such as OfferPacket write into byte 0.
 */
using System.Buffers.Binary;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class Packet
    {
        internal const byte OpcodeDiscover = 0x31;
        internal const byte OpcodeOffer = 0x32;
        internal const byte OpcodeQuery = 0x35;
        internal const byte OpcodeQueryData = 0x36;
        internal const byte OpcodeIdentify = 0x49;
        internal const byte OpcodeIdentifying = 0x69;
        internal const byte OpcodeConfigdata = 0x42;
        internal const byte OpcodeConfigured = 0x43;
        internal const byte OpcodeReset = 0x44;

        internal PacketHeader Header { get; set; }

        protected Packet(byte[] bytes)
        {
            Bytes = bytes;
        }

        protected byte[] Bytes;

        /// <summary>
        /// Returns the backing array itself, not a copy.
        /// </summary>
        internal byte[] ToBytes()
        {
            return Bytes;
        }
    }
}
