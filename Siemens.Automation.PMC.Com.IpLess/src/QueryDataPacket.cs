/*
 * A query-reply packet: an eight-byte header followed by one of two payload layouts, chosen by the
 * opcode version in byte 1. The byte-array constructor parses a received reply. The version
 * constructor builds a zeroed reply of the matching size, with the opcode and version already set.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public class QueryDataPacket : Packet
    {
        #region Nested Types

        /// <summary>
        /// COM35 is an alias of OpCode_0x03 and selects QueryDataPacketPayloadCOM35; 0x01, 0x12 and
        /// 0x20 share QueryDataPacketPayload, whose version fields depend on the version.
        /// </summary>
        public enum OpcodeVersion : byte
        {
            Undefined = 0x00,
            OpCode_0x01 = 0x01,
            OpCode_0x03 = 0x03,
            OpCode_0x12 = 0x12,
            OpCode_0x20 = 0x20,
            COM35 = OpCode_0x03
        }

        #endregion


        #region Constructor

        public QueryDataPacket(byte[] bytes) : base(bytes)
        {
            Bytes = bytes;
            Header = new PacketHeader(bytes);
            // A version outside the four handled cases, Undefined included, leaves Payload null.
            switch ((OpcodeVersion)Header.OpcodeVersion)
            {
                case OpcodeVersion.OpCode_0x01:
                case OpcodeVersion.OpCode_0x12:
                case OpcodeVersion.OpCode_0x20:
                    // Offset 8 puts the payload directly after the eight-byte header.
                    Payload = new QueryDataPacketPayload(bytes, 8, Header.OpcodeVersion);
                    break;
                case OpcodeVersion.OpCode_0x03:
                    Payload = new QueryDataPacketPayloadCOM35(bytes);
                    break;
            }
        }


        public QueryDataPacket(OpcodeVersion version) : base(null)
        {
            switch(version)
            {
                case OpcodeVersion.OpCode_0x01:
                    Bytes = new byte[146];
                    Payload = new QueryDataPacketPayload(Bytes, 8, (byte)version);
                    break;
                case OpcodeVersion.OpCode_0x03:
                    Bytes = new byte[122];
                    Payload = new QueryDataPacketPayloadCOM35(Bytes);
                    break;
                case OpcodeVersion.OpCode_0x12:
                    Bytes = new byte[154];
                    Payload = new QueryDataPacketPayload(Bytes, 8, (byte)version);
                    break;
                case OpcodeVersion.OpCode_0x20:
                    Bytes = new byte[148];
                    Payload = new QueryDataPacketPayload(Bytes, 8, (byte)version);
                    break;
            }
            // This constructor leaves the recipient MAC in bytes 2 to 7 as zeros.
            Header = new PacketHeader(Bytes)
            {
                Opcode = OpcodeQueryData,
                OpcodeVersion=(byte)version
            };
        }

        #endregion


        #region Properties

        internal IQueryDataPacketPayload Payload { get; }

        #endregion
    }
}
