using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    /// <summary>
    /// Builds one file-write packet under function code 0x6C with sub-operation 0x04. The header is
    /// nine bytes: code, op, two bytes of transaction id, four bytes of packet id and one length
    /// byte, followed by the payload.
    /// </summary>
    public class WriteFilePacketRequest
        : ModbusRequest
    {
        #region public classes

        public class Return
            : ReturnBase
        {
            #region properties

            public ushort TransactionId => BigEndianConverter.ToUShort(Pdu, 2);

            /// <summary>
            /// The packet id is four big-endian bytes starting at offset 4, and matches the request
            /// layout.
            /// </summary>
            public uint PacketId => BigEndianConverter.ToUInt(Pdu, 4, 4);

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
        private const byte _opCode = 0x04; //4

        private ushort _transactionId;
        private uint _packetId;
        private byte[] _payload;

        #endregion

        #region construction
        
        public WriteFilePacketRequest(ushort transactionId, uint packetId, byte[] payload)
            : base(_functionCode)
        {
            _transactionId = transactionId;
            _packetId = packetId;
            _payload = payload;
            
            var transactionBytes = BigEndianConverter.GetBytes(transactionId).ToArray();
            var packageBytes = BigEndianConverter.GetBytes(packetId).ToArray();

            // The frame is nine header bytes plus the payload, so a 100-byte payload gives a
            // 109-byte frame. A null payload throws here.
            var frame = new byte[9 + payload.Length];
            frame[0] = _functionCode;
            frame[1] = _opCode;
            frame[2] = transactionBytes[0];
            frame[3] = transactionBytes[1];
            frame[4] = packageBytes[0];
            frame[5] = packageBytes[1];
            frame[6] = packageBytes[2];
            frame[7] = packageBytes[3];
            // The length field is a single byte. A payload longer than 255 bytes wraps modulo 256
            // while all bytes are still copied, so callers must keep payloads at or below 255.
            frame[8] = (byte)payload.Length;

            Array.Copy(payload, 0, frame, 9, payload.Length);

            Frame = frame;
        }

        /// <summary>
        /// Wraps an existing PDU without parsing it. The fields used by ToString stay unset, so
        /// ToString throws on an instance built this way.
        /// </summary>
        public WriteFilePacketRequest(byte[] pdu)
            :base(_functionCode)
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
            return string.Format("0x{0:x2},OpCode=WriteFileRequest(0x{1:x2}),PacketId={2},TransactionId={3},PayloadLength={4}", FunctionCode, _opCode, _packetId, _transactionId, _payload.Length);
        }

        #endregion
    }
}
