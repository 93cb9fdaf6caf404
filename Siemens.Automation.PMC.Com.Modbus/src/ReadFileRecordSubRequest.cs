/*
 * Describes one Read File Record sub-request: a fixed reference type of 6, a file number, a start
 * record and a record length. Instances can be read from a frame slot, sized for the response they
 * produce, and merged with a following sub-request of the same file when the merged read stays
 * under the response byte limit.
 */
namespace Siemens.Automation.PMC.Com.Modbus
{
    using Core;

    public struct ReadFileRecordSubRequest
    {
        /// <summary>
        /// A computed constant, so it is never stored and cannot differ between instances.
        /// </summary>
        public byte ReferenceType => 0x6;
        public ushort FileNumber { get; set; }
        public ushort RecordNumber { get; set; }
        public ushort RecordLength { get; set; }

        /// <summary>
        /// Reads from a 7-byte slot, skipping the reference type byte at the offset itself.
        /// </summary>
        public ReadFileRecordSubRequest(byte[] bytes, int offset)
        {
            FileNumber = BigEndianConverter.ToUShort(bytes, offset + 1);
            RecordNumber = BigEndianConverter.ToUShort(bytes, offset + 3);
            RecordLength = BigEndianConverter.ToUShort(bytes, offset + 5);
        }

        private ReadFileRecordSubRequest(ReadFileRecordSubRequest subRequest)
        {
            FileNumber = subRequest.FileNumber;
            RecordNumber = subRequest.RecordNumber;
            RecordLength = subRequest.RecordLength;
        }

        public override string ToString() => $"0x{ReferenceType:x2},0x{FileNumber:x4},0x{RecordNumber:x4},0x{RecordLength:x4}";

        /// <summary>
        /// One reference type byte plus three ushorts gives 7 bytes per sub-request in a request
        /// frame.
        /// </summary>
        public const int RequestByteCount = 1 + sizeof(ushort) + sizeof(ushort) + sizeof(ushort);
        /// <summary>
        /// In the response, each sub-request takes a length byte and a reference type byte plus 2
        /// bytes per register. For example, a length of 10 gives 22.
        /// </summary>
        internal int GetResponseSize() => ResponseHeaderByteCount + RecordLength * 2;
        private const int ResponseHeaderByteCount = sizeof(ushort);

        private const int MaxResponseDataLength = 0xF5;
        public bool TryMerge(ReadFileRecordSubRequest subRequest, out ReadFileRecordSubRequest mergedSubRequest)
        {
            // Merges only when the files match and the other sub-request starts no later than
            // where this one ends, so adjacent or overlapping ranges qualify.
            if(FileNumber == subRequest.FileNumber && RecordNumber + RecordLength >= subRequest.RecordNumber)
            {
                // The merged range keeps this RecordNumber as its start. For example, record 10
                // with length 5 and record 15 with length 3 give max(15, 18) - 10 = 8; that is 16
                // bytes, which is under 245, so the merge succeeds.
                int mergedRecordLength = System.Math.Max(RecordNumber + RecordLength, subRequest.RecordNumber + subRequest.RecordLength) - RecordNumber;
                // Compares the merged data size in bytes against the byte limit, so merged results
                // stay within what a response can carry.
                if (mergedRecordLength * 2 < MaxResponseDataLength)
                {
                    // Copies this instance's file and record number and replaces only the length.
                    mergedSubRequest = new ReadFileRecordSubRequest(this){RecordLength = (ushort)mergedRecordLength };
                    return true;
                }
            }
            mergedSubRequest = default(ReadFileRecordSubRequest);
            return false;
        }
    }
}
