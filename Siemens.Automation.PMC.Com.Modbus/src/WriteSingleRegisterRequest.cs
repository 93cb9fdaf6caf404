using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Builds a Write Single Register request, function code 0x06, for exactly one 2-byte register
    /// value.
    /// </summary>
    public class WriteSingleRegisterRequest
        : ModbusRequest
    {
        #region public classes

        public class Return
            : ReturnBase
        {
            #region properties

            /// <summary>
            /// Adds 1 to turn the device's 0-based address back into the 1-based form callers use.
            /// Wire address 0x0009 reports 10.
            /// </summary>
            public ushort RegisterAddress => (ushort)(BigEndianConverter.ToUShort(Pdu, 1) + 1);

            public byte[] RegisterValue => Pdu.Skip(3).Take(2).ToArray();

            #endregion

            #region construction

            public Return(byte[] pdu)
                : base(_functionCode, pdu)
            {
            }

            /// <summary>
            /// Writes the address exactly as given, with no shift. Only the request constructor
            /// subtracts one.
            /// </summary>
            public Return(ushort registerAddress, byte[] registerValue)
                : base(_functionCode, Create(registerAddress, registerValue))
            {
            }

            #endregion

            #region private methods

            private static byte[] Create(ushort registerAddress, byte[] registerValue)
            {
                var registerAddressBytes = BigEndianConverter.GetBytes(registerAddress).ToArray();

                return new byte[]
                {
                    _functionCode,
                    registerAddressBytes[0],
                    registerAddressBytes[1],
                    registerValue[0],
                    registerValue[1]
                };
            }

            #endregion
        }

        #endregion

        #region private members

        private const byte _functionCode = 0x06;

        #endregion

        #region properties

        /// <summary>
        /// Unlike Return.RegisterAddress, this returns the 0-based value from the frame. A request
        /// built for address 10 reports 9.
        /// </summary>
        public ushort RegisterAddress => BigEndianConverter.ToUShort(Frame, 1);

        public byte[] RegisterValue => Frame.Skip(3).Take(2).ToArray();

        #endregion

        #region construction

        /// <summary>
        /// Only the first two bytes of registerValue are sent. Fewer than two bytes throws.
        /// </summary>
        public WriteSingleRegisterRequest(ushort registerAddress, byte[] registerValue)
            : base(_functionCode)
        {
            // adjust address to 0-based start
            var registerAddressBytes = BigEndianConverter.GetBytes((ushort)(registerAddress - 1)).ToArray();

            Frame = new byte[]
            {
                FunctionCode,
                registerAddressBytes[0],
                registerAddressBytes[1],
                registerValue[0],
                registerValue[1]
            };
        }

        public WriteSingleRegisterRequest(byte[] pdu)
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
                "0x{0:x2},RegisterAddress={1}(0x{2:x4}),RegisterValue=[0x{3}]",
                FunctionCode,
                RegisterAddress,
                RegisterAddress,
                RegisterValue.Select(b => string.Format("{0:x2}", b)).ToString(""));
        }

        #endregion
    }
}
