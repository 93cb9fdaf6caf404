/*
 * Reads and writes the optional area of a trip log entry, where each part is present only when the
 * selector flags it. The constructor reads the MCCB trip info first and then the timestamp, moving
 * a shared cursor past each part. GetBinary writes them back in that same order, so both methods
 * must change together.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class TripLogOptionalArea
    {
        public TripLogOptionalAreaMCCBTripInfo MCCBTripInfo { get; set; }

        public DateTimeMs32 Timestamp { get; set; }



        public TripLogOptionalArea()

        {
        }

        public TripLogOptionalArea(TripLogSelector selector, byte[] content, int offset = 0) : this()

        {
            var s = offset;

            if (selector.IsMCCBTripInfoSet())
            {
                MCCBTripInfo = new TripLogOptionalAreaMCCBTripInfo(content, s);
                // The cursor moves by 23 bytes, the fixed size that
                // TripLogOptionalAreaMCCBTripInfo.GetSize returns.
                s += MCCBTripInfo.GetSize();
            }

            if (selector.IsTimestampSet())
            {
                Timestamp = new DateTimeMs32(content, s);
                s += Timestamp.GetSize();
            }
        }

        public IEnumerable<byte> GetBinary()

        {
            IEnumerable<byte> s = new byte[] { };

            if (MCCBTripInfo != null)
            {
                s = s.Concat(MCCBTripInfo.GetBinary());
            }

            // A timestamp equal to DateTimeMs32.Empty counts as absent and adds no bytes.
            if (Timestamp != DateTimeMs32.Empty)
            {
                s = s.Concat(Timestamp.GetBinary());
            }

            return s;
        }

        public int GetSize()

        {
            // The full byte sequence is built and counted, so only the parts that are present
            // count toward the size.
            return GetBinary().Count();
        }
    }
}
