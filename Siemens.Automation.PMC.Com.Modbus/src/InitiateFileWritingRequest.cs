/*
 * Builds the request that starts writing a system file, using function code 108 and operation 3
 * with the file id and file size, and parses the reply.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class InitiateFileWritingRequest : ModbusRequest
    {
        private const byte _functionCode = 108;

        private const byte _opCode = 3;

        private const ushort _fileType = 0;

        private SystemFileFileId _fileId;

        private uint _fileSize;

        public InitiateFileWritingRequest(SystemFileFileId fileId, uint fileSize)
            : base(_functionCode)
        {
            _fileId = fileId;
            _fileSize = fileSize;
            var fileIdBytes = fileId.ToByteArray();

            var fileSizeBytes = BigEndianConverter.GetBytes(fileSize).ToArray();
            var functionBytes = BigEndianConverter.GetBytes(_fileType).ToArray();
            // A ten-byte PDU: function code, operation, file type 0 as a big-endian word, the
            // first two bytes of the file id array, and the size as four big-endian bytes.
            Frame = new[] { _functionCode, _opCode,
                functionBytes[0], functionBytes[1],
                fileIdBytes[0], fileIdBytes[1],
                fileSizeBytes[0], fileSizeBytes[1], fileSizeBytes[2], fileSizeBytes[3],
            };
        }

        /// <summary>
        /// The PDU is taken as given. The stored file id and size stay at their defaults, so
        /// ToString shows those values rather than what the frame holds.
        /// </summary>
        public InitiateFileWritingRequest(byte[] pdu)
            : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return Parse(IEnumerable<byte> bytes)
        {
            return new Return(bytes.ToArray());
        }

        public override string ToString()
        {
            return $"0x{FunctionCode:x2},OpCode=InitWriteFileRequest(0x{_opCode:x2}),FileId={_fileId},FileSize={_fileSize}";
        }

        public class Return : ReturnBase
        {
            public byte OpCode => Pdu[1];

            /// <summary>
            /// The transaction id is read from bytes 5 and 6 of the reply.
            /// </summary>
            public ushort TransactionId => BigEndianConverter.ToUShort(Pdu, 5);

            public Return(byte[] pdu)
                : base(_functionCode, pdu)
            {
            }
        }
    }
}
