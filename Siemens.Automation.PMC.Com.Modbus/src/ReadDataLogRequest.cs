/*
 * Builds and parses the data log read (function code 100). The request frame is 8 bytes: function
 * code, data log id, a selector written as 0, a big-endian start OID and a record count. Return
 * reads the matching response, whose header is 9 bytes and is followed by records, each prefixed
 * with its size. Return can also assemble a response from raw record bytes.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    using Core.Com;

    public class ReadDataLogRequest : ModbusRequest
    {
        public const int MaxPayloadSize = 240;
        /// <summary>
        /// 233 equals 240 minus the 7 header bytes that Return counts in PayloadSize (id, selector,
        /// four OID bytes and record count).
        /// </summary>
        public const int MaxRecordSize = 233;
        private const byte _functionCode = 100;

        public DataLogId DataLogIdentifier => new DataLogId(Frame[1]);
        public byte DataLogSelector => Frame[2];
        public uint StartOID => BigEndianConverter.ToUInt(Frame, 3, 4);
        public byte NumberOfRecords => Frame[7];

        public ReadDataLogRequest(DataLogId dataLogIdentifier, uint eventOid, byte numberOfRecords) : base(_functionCode)
        {
            var startOid = BigEndianConverter.GetBytes(eventOid).ToArray();
            // Layout by index: 0 function code, 1 data log id, 2 selector, 3 to 6 the OID
            // big-endian, 7 record count, which the getters above read back.
            Frame = new byte[] {
                FunctionCode, dataLogIdentifier.ToByte(),
                0, startOid[0], startOid[1], startOid[2], startOid[3],
                numberOfRecords
            };
        }

        public ReadDataLogRequest(byte[] pdu) : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return Parse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() => string.Format("0x{0:x2},DataLogIdentifier={1},DataLogSelector=0x{2:x2},StartOID={3}(0x{4:x8}),NumberOfRecords=0x{5:x2}", FunctionCode, DataLogIdentifier, DataLogSelector, StartOID, StartOID, NumberOfRecords);

        public class Return : ReturnBase
        {
            public byte PayloadSize => Pdu[1];
            public DataLogId DataLogIdentifier => new DataLogId(Pdu[2]);
            public byte DataLogSelector => Pdu[3];
            public uint OidOfFirstRecord => BigEndianConverter.ToUInt(Pdu, 4, 4);
            public byte NumberOfRecords => Pdu[8];
            /// <summary>
            /// Parsed again on every access. One enumerator runs over the bytes after index 9 and
            /// is shared by all records, so each Record consumes its own bytes and the next record
            /// starts right after them.
            /// </summary>
            public Record[] Records
            {
                get
                {
                    var results = new Record[NumberOfRecords];
                    var enumerator = Pdu.Skip(9).GetEnumeratorMoveNext();
                    for (int it = 0; it < NumberOfRecords; it++)
                    {
                        results[it] = new Record(enumerator);
                    }
                    return results;
                }
            }

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {

            }

            /// <summary>
            /// Builds the response PDU directly: the 9 header bytes, then recordsBytes copied from
            /// index 9.
            /// </summary>
            public Return(DataLogId dataLogIdentifier, uint startOid, int count, byte[] recordsBytes) : base(_functionCode, null)
            {
                var startOidBytes = BigEndianConverter.GetBytes(startOid).ToArray();
                Pdu = new byte[9 + recordsBytes.Length];
                Pdu[0] = _functionCode;
                // The payload size counts everything after itself: 7 header bytes plus the
                // records. For example, 10 record bytes give 17 here and a 19-byte PDU.
                Pdu[1] = (byte)(7 + recordsBytes.Length);
                Pdu[2] = dataLogIdentifier.ToByte();
                Pdu[3] = 0; // reserved
                Pdu[4] = startOidBytes[0];
                Pdu[5] = startOidBytes[1];
                Pdu[6] = startOidBytes[2];
                Pdu[7] = startOidBytes[3];
                // The count is cast to byte, so values above 255 wrap.
                Pdu[8] = (byte)count; // record count
                System.Array.Copy(recordsBytes, 0, Pdu, 9, recordsBytes.Length);
            }

            public class Record
            {
                public byte RecordSize { get; }
                public byte[] RecordData { get; }
                public Record(IEnumerator<byte> bytes)
                {
                    RecordSize = bytes.CurrentAndMoveNext();
                    // The size byte counts itself, so a record with RecordSize 5 carries 4 data
                    // bytes.
                    RecordData = bytes.CurrentsAndMoveNext(RecordSize - 1).ToArray();
                }
            }
        }
    }
}
