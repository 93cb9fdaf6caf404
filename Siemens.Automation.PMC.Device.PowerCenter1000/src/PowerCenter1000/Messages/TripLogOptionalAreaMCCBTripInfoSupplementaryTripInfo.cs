/*
 * Holds a 20-byte block of ten unsigned 16-bit values, read and written in the same order with
 * BitConverter, which uses the machine's byte order. Only CurrentL1 and VoltageL1 are exposed. The
 * other eight values are still read and written back, so a parse followed by GetBinary reproduces
 * all 20 bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo
    {
        /// <summary>
        /// The raw value is in hundredths, so 1234 becomes "12.34"; the current culture sets the
        /// decimal separator.
        /// </summary>
        public string CurrentValue => (CurrentL1 / 100f).ToString("0.00");

        public string VoltageValue => (VoltageL1 / 100f).ToString("0.00");

        public UInt16 CurrentL1 { get; set; }

        public UInt16 VoltageL1 { get; set; }

        /// <summary>
        /// These properties are private, but they are still read and written so that the bytes in
        /// these positions are kept.
        /// </summary>
        UInt16 NotUsed1 { get; set; }

        UInt16 NotUsed2 { get; set; }

        UInt16 NotUsed3 { get; set; }

        UInt16 NotUsed4 { get; set; }

        UInt16 NotUsed5 { get; set; }

        UInt16 NotUsed6 { get; set; }

        UInt16 NotUsed7 { get; set; }

        UInt16 NotUsed8 { get; set; }



        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo()

        {
        }

        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo(byte[] content, int offset = 0)

        {
            var s = offset;

            // content needs at least 20 bytes from offset, or BitConverter throws.
            CurrentL1 = BitConverter.ToUInt16(content, s);
            s += 2;
            VoltageL1 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed1 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed2 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed3 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed4 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed5 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed6 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed7 = BitConverter.ToUInt16(content, s);
            s += 2;
            NotUsed8 = BitConverter.ToUInt16(content, s);
            // After this step s is offset + 20, which matches the block size.
            s += 2;
        }

        public IEnumerable<byte> GetBinary()

        {
            // The order here must match the constructor, or a round trip would move the values
            // into the wrong places.
            return BitConverter.GetBytes(CurrentL1)
                               .Concat(BitConverter.GetBytes(VoltageL1))
                               .Concat(BitConverter.GetBytes(NotUsed1))
                               .Concat(BitConverter.GetBytes(NotUsed2))
                               .Concat(BitConverter.GetBytes(NotUsed3))
                               .Concat(BitConverter.GetBytes(NotUsed4))
                               .Concat(BitConverter.GetBytes(NotUsed5))
                               .Concat(BitConverter.GetBytes(NotUsed6))
                               .Concat(BitConverter.GetBytes(NotUsed7))
                               .Concat(BitConverter.GetBytes(NotUsed8));
        }
    }
}
