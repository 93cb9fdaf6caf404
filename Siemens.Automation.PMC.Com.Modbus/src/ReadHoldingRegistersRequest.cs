/*
 * Builds and parses Read Holding Registers (function code 3). The request is 5 bytes: function
 * code, big-endian start address and big-endian register count. The response is the function code,
 * a byte count and the register bytes, and Return can also build one from a slice of a buffer.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;

    public class ReadHoldingRegistersRequest : ModbusRequest
    {
        /// <summary>
        /// 0x7D is 125 registers.
        /// </summary>
        public const byte MaxQuantityOfRegister = 0x7D;
        private const byte _functionCode = 3;
        /// <summary>
        /// Returns the address as written to the frame, which is one less than the address passed
        /// to the constructor.
        /// </summary>
        public ushort StartingAddress => BigEndianConverter.ToUShort(Frame, 1);
        public ushort QuantityOfRegisters => BigEndianConverter.ToUShort(Frame, 3);

        public ReadHoldingRegistersRequest(ushort registerAddress, ushort quantityOfRegisters) : base(_functionCode)
        {
            // The given address is reduced by one before it is written. For example, 100 becomes
            // 99 (0x0063), and 0 wraps to 65535.
            var startAddress = BigEndianConverter.GetBytes((ushort)(registerAddress - 1)).ToArray();
            var registerCount = BigEndianConverter.GetBytes(quantityOfRegisters).ToArray();
            Frame = new[] {FunctionCode, startAddress[0], startAddress[1], registerCount[0], registerCount[1]};
        }

        public ReadHoldingRegistersRequest(byte[] pdu) : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return Parse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() => $"0x{FunctionCode:x2},StartingAddress={StartingAddress}(0x{StartingAddress:x4}),QuantityOfRegisters={QuantityOfRegisters}";

        public class Return : ReturnBase
        {
            public const byte HeaderLength = 2;

            public byte ByteCount => Pdu[1];
            public IEnumerable<byte> Bytes => Pdu.Skip(2);

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {
            }

            /// <summary>
            /// Copies count bytes from bytes starting at offset. The count is stored as a single
            /// byte, so counts above 255 wrap.
            /// </summary>
            public Return(byte[] bytes, int offset, int count) : base(_functionCode, null)
            {
                Pdu = new byte[2 + count];
                Pdu[0] = _functionCode;
                Pdu[1] = (byte)count;
                System.Array.Copy(bytes, offset, Pdu, 2, count);
            }
        }
    }
}
