/*
 * Builds and parses Read/Write Multiple Registers (function code 23). The request starts with a
 * 10-byte header of function code, the read address and quantity, the write address and quantity
 * as big-endian ushorts, and a write byte count; the values to write follow. The response is the
 * function code, a byte count and the read register bytes.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;

    public class ReadWriteMultipleRegistersRequest : ModbusRequest
    {
        private const byte _functionCode = 23;

        public ushort ReadStartingAddress => BigEndianConverter.ToUShort(Frame, 1);
        public ushort QuantityToRead => BigEndianConverter.ToUShort(Frame, 3);
        public ushort WriteStartingAddress => BigEndianConverter.ToUShort(Frame, 5);
        public ushort QuantityToWrite => BigEndianConverter.ToUShort(Frame, 7);

        public byte WriteByteCount => Frame[9];
        /// <summary>
        /// Takes WriteByteCount bytes from index 10, so this returns all of value only when
        /// value.Length equals twice the write quantity.
        /// </summary>
        public IEnumerable<byte> WriteRegistersValue => Frame.Skip(10).Take(WriteByteCount);

        public ReadWriteMultipleRegistersRequest(ushort readRegisterAddress, ushort readQuantityOfRegisters, ushort writeRegisterAddress, ushort writeQuantityOfRegisters, byte[] value) : base(_functionCode)
        {
            // Both addresses are reduced by one before they are written, the same way as in
            // ReadHoldingRegistersRequest; an address of 0 wraps to 65535.
            var readStartAddress = BigEndianConverter.GetBytes((ushort)(readRegisterAddress - 1)).ToArray();
            var readRegisterCount = BigEndianConverter.GetBytes(readQuantityOfRegisters).ToArray();

            var writeStartAddress = BigEndianConverter.GetBytes((ushort)(writeRegisterAddress - 1)).ToArray();
            var writeRegisterCount = BigEndianConverter.GetBytes(writeQuantityOfRegisters).ToArray();

            Frame = new byte[10 + value.Length];
            // The write byte count comes from the quantity, not from value.Length. For example, 3
            // registers give 6, and a 6-byte value gives a 16-byte frame.
            new[] {FunctionCode, readStartAddress[0], readStartAddress[1], readRegisterCount[0], readRegisterCount[1], writeStartAddress[0], writeStartAddress[1], writeRegisterCount[0], writeRegisterCount[1], (byte)(writeQuantityOfRegisters * 2)}.CopyTo(Frame, 0);
            // The value bytes fill the frame from index 10 onward.
            value.CopyTo(Frame, 10);
        }

        public ReadWriteMultipleRegistersRequest(byte[] pdu) : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return Parse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() => $"0x{FunctionCode:x2},ReadStartingAddress={ReadStartingAddress}(0x{ReadStartingAddress:x4}),"
            + $"ReadQuantityOfRegisters={QuantityToRead},"
            + $"WriteStartingAddress={WriteStartingAddress}(0x{WriteStartingAddress:x2})"
            + $",WriteQuantityOfRegisters={QuantityToWrite},"
            + $"WriteByteCount=0x{WriteByteCount:x2},"
            + $"WriteRegistersValue=[0x{WriteRegistersValue.ToHexString(string.Empty, false)}]";


        public class Return : ReturnBase
        {
            public const byte HeaderLength = 2;

            public byte ByteCount => Pdu[1];
            public IEnumerable<byte> Bytes => Pdu.Skip(2);

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {
            }

            /// <summary>
            /// Copies count bytes from bytes starting at offset after a 2-byte header; the count is
            /// stored as a byte.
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
