/*
 * Byte flags for the arc-protection algorithms that were used. Bits 0x01, 0x02, 0x40 and 0x80 have
 * no member. The four PascalCase members share values with the upper-case ones, so either name may
 * appear when a value is formatted.
 */
using System;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    [Flags]
    // This decoding follows the IEC 60870-5-103 specification chapter 6.1 OI1 to OI8.
    public enum UsedAlgorythm : byte
    {
        NotSet = 0,
        LF_CURRENT_PARALLEL_ARC_PROTECTION = 0x04,
        LF_CURRENT_SERIES_ARC_PROTECTION = 0x08,
        HF_SLOPES_SERIES_ARC_PROTECTION = 0x10,
        HF_SW_TRIPS_SERIES_ARC_PROTECTION = 0x20,
        LFCurrentParallelArcProtectionActive = LF_CURRENT_PARALLEL_ARC_PROTECTION,
        LFCurrentSeriesArcProtectionActive = LF_CURRENT_SERIES_ARC_PROTECTION,
        HFSlopesSeriesArcProtectionActive = HF_SLOPES_SERIES_ARC_PROTECTION,
        HFHwTripsSeriesArcProtectionActive = HF_SW_TRIPS_SERIES_ARC_PROTECTION
    }
}
