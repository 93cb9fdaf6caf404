/*
 * Reads and writes a fixed 23-byte MCCB trip info block: a two-byte PS2 value, one byte for
 * UsedAlgorythm, then a 20-byte supplementary block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class TripLogOptionalAreaMCCBTripInfo
    {
        public UInt16 PS2 { get; set; }

        public UsedAlgorythm UsedAlgorythm { get; set; }

        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo SupplementaryTripInfo { get; set; }



        public TripLogOptionalAreaMCCBTripInfo()

        {
            // Creates an empty supplementary block, so GetBinary still emits all 23 bytes.
            SupplementaryTripInfo = new TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo();
        }

        public TripLogOptionalAreaMCCBTripInfo(byte[] content, int offset = 0)

        {
            var s = offset;

            PS2 = BitConverter.ToUInt16(content, s);
            s += 2;

            // The byte is cast straight to the enum, so a value that no member names is kept as it
            // is.
            UsedAlgorythm = (UsedAlgorythm) content[s];
            s += 1;

            SupplementaryTripInfo = new TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo(content, s);
        }

        public IEnumerable<byte> GetBinary()

        {
            return BitConverter.GetBytes(PS2).Concat(new[] {(byte) UsedAlgorythm})
                               .Concat(SupplementaryTripInfo?.GetBinary() ?? Enumerable.Empty<byte>());
        }

        public int GetSize()

        {
            // 2 bytes for PS2, plus 1 for UsedAlgorythm, plus 20 for the ten UInt16 values in the
            // supplementary block.
            return 23;
        }
    }
}
