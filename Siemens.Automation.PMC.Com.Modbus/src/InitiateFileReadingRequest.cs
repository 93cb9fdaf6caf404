/*
 * Builds the request that starts reading a system file, using function code 108 and operation 1,
 * and parses the matching reply. The request PDU is six bytes: the function code, the operation,
 * then file type 0 and the file id as big-endian words.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class InitiateFileReadingRequest : ModbusRequest
    {
        private const byte _functionCode = 108;

        private const byte _opCode = 1;

        private const ushort _fileType = 0;

        public byte OpCode => _opCode;

        public ushort FileType => _fileType;

        /// <summary>
        /// Read back from bytes 4 and 5 of the built frame.
        /// </summary>
        public ushort FileId => BigEndianConverter.ToUShort(Frame, 4);


        public InitiateFileReadingRequest(SystemFileFileId fileId)
            : base(_functionCode)
        {
            var funcBytes = BigEndianConverter.GetBytes(_fileType).ToArray();
            var fileIdBytes = BigEndianConverter.GetBytes(fileId.ToUShort()).ToArray();

            Frame = new[] { 
                _functionCode, 
                OpCode, 
                funcBytes[0], funcBytes[1], 
                fileIdBytes[0], fileIdBytes[1] 
            };
        }

        public static Return Parse(IEnumerable<byte> bytes)
        {
            return new Return(bytes.ToArray());
        }

        public override string ToString()
        {
            return $"0x{FunctionCode:x2},OpCode=0x{OpCode:x2},FileType=0x{FileType:x4},FileId=0x{FileId:x4}";
        }

        /// <summary>
        /// The reply has the operation at byte 1, file type at 2–3, file id at 4–5, a four-byte
        /// file size at 6–9 and a transaction id at 10–11, all big-endian. That fills the 12-byte
        /// header length.
        /// </summary>
        public class Return : ReturnBase
        {
            public byte OpCode => Pdu[1];

            public ushort FileType => BigEndianConverter.ToUShort(Pdu, 2);

            public ushort FileId => BigEndianConverter.ToUShort(Pdu, 4);

            public uint FileSize => BigEndianConverter.ToUInt(Pdu, 6, 4);

            public ushort TransactionId => BigEndianConverter.ToUShort(Pdu, 10);
            
            public const byte HeaderLength = 12;

            public Return(byte[] pdu)
                : base(_functionCode, pdu)
            {
            }
        }
    }
}
