/*
 * Builds the Read File Record request (function code 20) from sub-requests and parses its
 * response. The constructor checks two size limits and then writes each sub-request as 7 bytes
 * after a 2-byte header. Return splits the response into one byte array per sub-response by
 * following each sub-response's length byte.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    // Modbus protocol definition V2.3 page 37
    public class ReadFileRecordRequest : ModbusRequest
    {
        public const byte MaxByteCount = 0xF5;

        private const byte _functionCode = 20;
        public byte ByteCount => Frame[1];

        private IEnumerable<ReadFileRecordSubRequest> SubRequests
        {
            get
            {
                // Steps through the frame in 7-byte sub-request slots starting at index 2. For
                // example, ByteCount 14 visits 2 and 9, which gives two sub-requests; ToString
                // uses this only to count them.
                for (int i = 2; i < ByteCount; i += ReadFileRecordSubRequest.RequestByteCount)
                {
                    yield return new ReadFileRecordSubRequest(Frame, i);
                }
            }
        }

        public ReadFileRecordRequest(ReadFileRecordSubRequest[] subRequests, IReadFileRecordConfiguration configuration = null) : base(_functionCode)
        {
            // When no configuration is given, record numbers are written unchanged.
            int recordNumberOffset = configuration?.RecordNumberOffset ?? 0;

            // Ensure that the requested number of record does not exceed the limit of 253 byte
            // The first byte with value 0x14 won't be counted
            // Two sufficient bytes with the fixed value 0x06 will be counted
            int requestByteCount = 2
                + subRequests.Aggregate(0, (count, x) => count + 2 + x.RecordLength * 2); // Two sufficient bytes with the fixed value 0x06 form subrequest and count of two bytes for each requested register
            // For example, two sub-requests of 10 registers each give 2 + 22 + 22 = 46 bytes,
            // which passes; the sum must not exceed 253.
            if (requestByteCount > 253)
            {
                throw new System.ArgumentException($"Too many records requested, {requestByteCount} bytes (max is 253");
            }

            // The sub-request bytes must fit in the one-byte byte count field.
            int subRequestsByteCount = subRequests.Length * ReadFileRecordSubRequest.RequestByteCount;
            // At 7 bytes per sub-request, 36 fit (252 bytes) and 37 throw (259 bytes).
            if (subRequestsByteCount > byte.MaxValue)
            {
                throw new System.ArgumentException($"Too many sub-requests, {subRequestsByteCount} bytes (max is {byte.MaxValue})");
            }
            byte subRequestsLength = (byte)subRequestsByteCount;
            // The frame holds the function code, the byte count and then 7 bytes per sub-request.
            Frame = new byte[2 + subRequestsLength];
            Frame[0] = FunctionCode;
            Frame[1] = subRequestsLength;
            int offset = 2;
            foreach (var subRequest in subRequests)
            {
                Frame[offset] = subRequest.ReferenceType;
                offset++;
                BigEndianConverter.WriteBytes(subRequest.FileNumber, Frame, offset);
                offset += sizeof(ushort);
                // The offset is added before the cast, so a sum above 65535 wraps.
                BigEndianConverter.WriteBytes((ushort)(subRequest.RecordNumber + recordNumberOffset), Frame, offset);
                offset += sizeof(ushort);
                BigEndianConverter.WriteBytes(subRequest.RecordLength, Frame, offset);
                offset += sizeof(ushort);
            }
        }

        public ReadFileRecordRequest(byte[] pdu) : base(_functionCode)
        {
            Frame = pdu;
        }

        public static Return ParseResponse(IEnumerable<byte> bytes) => new Return(bytes.ToArray());

        public override string ToString() =>$"0x{FunctionCode:x2},ByteCount={ByteCount}(0x{ByteCount:x2}),SubRequests={SubRequests.Count()}";

        public class Return : ReturnBase
        {
            public byte ResponseDataLength => Pdu[1];
            public IEnumerable<BigEndianByteArray> Bytes
            {
                get
                {
                    int remainder = 2; // function code, response data length
                    int subRequestRecordDataOffset = 2;
                    // Each sub-response is a length byte, a reference type byte and data, and the
                    // length byte counts the reference type. For example, [20,6,5,6,d0,d1,d2,d3]
                    // yields 4 bytes from index 4, then jumps to index 8, which ends the loop
                    // because 8 is not below 6.
                    for (int index = remainder; index < ResponseDataLength; index += Pdu[index] + subRequestRecordDataOffset - 1)
                    {
                        // The data starts after the length and reference type bytes, and its count
                        // is the length byte minus the reference type byte.
                        yield return new BigEndianByteArray(Pdu, index + subRequestRecordDataOffset, Pdu[index] - (subRequestRecordDataOffset - 1));
                    }
                }
            }

            public Return(byte[] pdu) : base(_functionCode, pdu)
            {
            }

            /// <summary>
            /// Builds a response with a single sub-response that carries count data bytes after
            /// reference type 6.
            /// </summary>
            public Return(byte[] bytes, int offset, int count) : base(_functionCode, null)
            {
                Pdu = new byte[4 + count];
                Pdu[0] = _functionCode;
                // The response data length counts the sub-response length byte, the reference type
                // and the data; the next byte counts the reference type and the data.
                Pdu[1] = (byte)(count + 2);
                Pdu[2] = (byte)(count + 1);
                Pdu[3] = 6;
                System.Array.Copy(bytes, offset, Pdu, 4, count);
            }
        }
    }
}
