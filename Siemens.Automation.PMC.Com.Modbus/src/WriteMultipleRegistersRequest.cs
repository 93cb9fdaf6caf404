using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Builds a Write Multiple Registers request, function code 0x10. Callers pass 1-based register
    /// addresses, and the frame carries them 0-based.
    /// </summary>
    public class WriteMultipleRegistersRequest
        : ModbusRequest
    {
        #region public classes

        public class Return
            : ReturnBase
        {
            #region properties

            /// <summary>
            /// Raw 0-based address as the device echoes it. Unlike the single-register reply, one
            /// is not added back here.
            /// </summary>
            public ushort StartingAddress => BigEndianConverter.ToUShort(Pdu, 1);

            public ushort QuantityOfRegisters => BigEndianConverter.ToUShort(Pdu, 3);

            #endregion

            #region construction

            public Return(byte[] pdu)
                : base(_functionCode, pdu)
            {
            }

            /// <summary>
            /// Builds a reply from given values, with the address written as passed and not
            /// shifted. The address is expected to be 0-based already.
            /// </summary>
            public Return(ushort startingAddress, ushort quantityOfRegisters)
                : base(_functionCode, Create(startingAddress, quantityOfRegisters))
            {
            }

            #endregion

            #region private methods

            private static byte[] Create(ushort startingAddress, ushort quantityOfRegisters)
            {
                var startingAddressBytes = BigEndianConverter.GetBytes(startingAddress).ToArray();
                var quantityBytes = BigEndianConverter.GetBytes(quantityOfRegisters).ToArray();

                return new byte[5]
                {
                    _functionCode,
                    startingAddressBytes[0],
                    startingAddressBytes[1],
                    quantityBytes[0],
                    quantityBytes[1],
                };
            }

            #endregion
        }

        #endregion

        #region private members

        private const byte _functionCode = 0x10;

        #endregion

        #region properties

        public ushort StartingAddress => BigEndianConverter.ToUShort(Frame, 1);

        public ushort QuantityOfRegisters => BigEndianConverter.ToUShort(Frame, 3);

        public byte ByteCount => Frame[5];

        /// <summary>
        /// Takes the data bytes by the byte count at offset 5. A frame shorter than 6 + ByteCount
        /// simply yields fewer bytes.
        /// </summary>
        public byte[] RegistersValue => Frame.Skip(6).Take(ByteCount).ToArray();

        #endregion

        #region construction

        public WriteMultipleRegistersRequest(ushort startingAddress, ushort quantityOfRegisters, byte[] value)
            : base(_functionCode)
        {
            // Converts the address to 0-based on the wire. Address 1 becomes 0, and address 0
            // wraps to 0xFFFF.
            var startingAddressBytes = BigEndianConverter.GetBytes((ushort)(startingAddress - 1)).ToArray();
            var quantityBytes = BigEndianConverter.GetBytes(quantityOfRegisters).ToArray();

            // Each register is two bytes. Three registers give 6 + 6 = 12 bytes, and value must
            // hold exactly quantityOfRegisters * 2 bytes or CopyTo throws.
            byte[] frame = new byte[6 + quantityOfRegisters * 2];
            frame[0] = FunctionCode;
            frame[1] = startingAddressBytes[0];
            frame[2] = startingAddressBytes[1];
            frame[3] = quantityBytes[0];
            frame[4] = quantityBytes[1];
            // The byte count is one byte, so this holds only up to 127 registers. Above that the
            // count wraps.
            frame[5] = (byte)(quantityOfRegisters * 2);

            value.CopyTo(frame, 6);

            Frame = frame;
        }

        public WriteMultipleRegistersRequest(byte[] pdu)
            : base(_functionCode)
        {
            Frame = pdu;
        }

        #endregion

        #region public methods

        public static Return Parse(IEnumerable<byte> bytes)
        {
            return new Return(bytes.ToArray());
        }

        #endregion

        #region overrides of Object

        public override string ToString()
        {
            return string.Format(
                "0x{0:x2},StartingAddress={1}(0x{2:x2}),QuantityOfRegisters={3},ByteCount=0x{4:x2},RegistersValue=[0x{5}]",
                FunctionCode,
                StartingAddress,
                StartingAddress,
                QuantityOfRegisters,
                ByteCount,
                RegistersValue.Select(b => string.Format("{0:x2}", b)).ToString(""));
        }

        #endregion
    }
}
