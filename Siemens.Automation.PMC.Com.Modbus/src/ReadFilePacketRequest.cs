/*
 * Builds the file packet read request (function code 108, opcode 2) and parses its response. The
 * request is 8 bytes: function code, opcode, a big-endian ushort transaction id and a big-endian
 * uint packet id. The response has a 9-byte header followed by the payload.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;

    public class ReadFilePacketRequest : ModbusRequest
    {
        private const byte _functionCode = 108;
        private const byte _opCode = 0x2;
        public byte OpCode => _opCode;
        public ushort TransactionId => BigEndianConverter.ToUShort(Frame, 2);
        public ushort PacketId => BigEndianConverter.ToUShort(Frame, 4);

        public ReadFilePacketRequest(ushort transactionId, uint packetId) : base(_functionCode)
        {
            var transactionIdBytes = BigEndianConverter.GetBytes(transactionId).ToArray();
            var packetIdBytes = BigEndianConverter.GetBytes(packetId).ToArray();
            // Layout by index: 0 function code, 1 opcode, 2 to 3 transaction id, 4 to 7 packet id.
            Frame = new[] {FunctionCode, _opCode,
                transactionIdBytes[0], transactionIdBytes[1],
                packetIdBytes[0], packetIdBytes[1], packetIdBytes[2], packetIdBytes[3]
            };
        }

        public static Return Parse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() => $"0x{FunctionCode:x2},OpCode=0x{OpCode:x2},TransactionId=0x{TransactionId:x4},PacketId=0x{PacketId:x4}";

        public class Return : ReturnBase
        {
            /// <summary>
            /// Function code, opcode, two transaction id bytes, four packet id bytes and one
            /// payload size byte make 9.
            /// </summary>
            public const byte HeaderLength = 9;

            public byte OpCode => Pdu[1];
            public ushort TransactionId => BigEndianConverter.ToUShort(Pdu, 2);
            public uint PacketId => BigEndianConverter.ToUInt(Pdu, 4, 4);
            public byte PayloadSize => Pdu[8];
            /// <summary>
            /// Takes every byte after the header; the result is not limited by PayloadSize.
            /// </summary>
            public IEnumerable<byte> Payload => Pdu.Skip(HeaderLength);

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {
            }
        }
    }
}
