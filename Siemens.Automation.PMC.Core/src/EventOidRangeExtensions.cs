/*
 * Turns an event OID range into a starting OID and record count for a data log read, and picks the
 * OID to start from when the range has no valid start.
 */
using System;
using System.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core
{
    public static class EventOidRangeExtensions
    {
        public static (uint startOid, int numberOfEvents) GetReadDataLogData(this EventOidRange range)
        {
            uint rangeStartOid = range.StartOid.ToUInt();
            uint rangeEndOid = range.EndOid.ToUInt();
            int maxNumberOfRecords = range.MaxNumberOfRecords;

            // A zero start reads the last N records. With end 100 and max 10 this gives (91, 10).
            // With end 5 the start is clamped to OID 1. A negative max is passed through with
            // start 0.
            if (rangeStartOid == 0)
            {
                if (maxNumberOfRecords < 0)
                    return (0, maxNumberOfRecords);
                else if (rangeEndOid == 0)
                    return (0, maxNumberOfRecords); // Read LastN
                else
                    return ((uint) Math.Max((long) rangeEndOid - maxNumberOfRecords + 1, 1), maxNumberOfRecords); // Read LastN
            }
            else if (rangeEndOid == 0)
            {
                // A nonzero start is exclusive, so reading begins one past it. With start 20, end
                // 50 and max 10, the final branch gives (21, 10).
                return (rangeStartOid + 1, maxNumberOfRecords); // Read to buffer end
            }
            else
            {
                // Read from start to end
                if (maxNumberOfRecords > 0)
                    return (rangeStartOid + 1, (int) Math.Min(rangeEndOid - rangeStartOid, maxNumberOfRecords));
                else return (rangeStartOid + 1, (int) (rangeEndOid - rangeStartOid));
            }
        }

        public static EventOid GetFirstOidToRead(this EventOidRange range, uint valueLastOid = 0)
        {
            EventOid firstOid = range.StartOid;
            if (firstOid == EventOid.Invalid)
            {
                firstOid = EventOid.FromUInt(valueLastOid);
            }

            return firstOid;
        }
    }
}
