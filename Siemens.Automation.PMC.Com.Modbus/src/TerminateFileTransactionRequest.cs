using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Builds the request that ends a file transaction: function code 0x6C, sub-operation 0x05 and
    /// a two-byte big-endian transaction id, four bytes in all.
    /// </summary>
    public class TerminateFileTransactionRequest
        : ModbusRequest
    {
        #region public classes

        /// <summary>
        /// Reply to the terminate request. The layout is read as function code, operation code,
        /// then the transaction id at offset 2.
        /// </summary>
        public class Return
            : ReturnBase
        {
            public const byte HeaderLength = 4;

            #region properties

            public byte OpCode => Pdu[1];

            /// <summary>
            /// Reads bytes 2 and 3 of the reply as big-endian. The reply must be at least
            /// HeaderLength bytes long, or this read fails.
            /// </summary>
            public ushort TransactionId => BigEndianConverter.ToUShort(Pdu, 2);

            #endregion

            #region construction

            public Return(byte[] pdu)
                : base(_functionCode, pdu)
            {
            }

            #endregion
        }

        #endregion

        #region private members

        private const byte _functionCode = 0x6C; //108
        private const byte _opCode = 0x05; //5

        #endregion

        #region properties

        public byte OpCode => _opCode;

        /// <summary>
        /// Read back from the frame, so it returns the id given to the constructor. For example,
        /// 0x1234 is stored as 0x12, 0x34.
        /// </summary>
        public ushort TransactionId => BigEndianConverter.ToUShort(Frame, 2);

        #endregion

        #region construction

        public TerminateFileTransactionRequest(ushort transactionId)
            : base(_functionCode)
        {
            var transactionBytes = BigEndianConverter.GetBytes(transactionId).ToArray();

            Frame = new byte[4]
            {
                _functionCode,
                _opCode,
                transactionBytes[0],
                transactionBytes[1]
            };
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
            // TransactionId is printed as four hex digits, so an id of 5 shows as 0x0005.
            return string.Format("0x{0:x2},OpCode=0x{1:x2},TransactionId=0x{2:x4}", FunctionCode, OpCode, TransactionId);
        }

        #endregion
    }
}
