using System;
using NodaTime;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    /// <summary>
    /// Bit flags, so values can be combined; bits 0x01 and 0x02 are reserved.
    /// </summary>
    [Flags]
    //This decoding follows the IEC 60870-5-103 specification chapter 6.1 OI1 to OI8.
    public enum TripLogSelector : byte
    {
        Nothing = 0,
        Reserved0 = 0x01,
        Reserved1 = 0x02,
        ReferenceOID = 0x04,
        Timestamp = 0x08,
        MCCBTripInfo = 0x10,
        TestDeviceTrip = 0x20,
        SupplementalEntry = 0x40,
        TripLogExtension = 0x80,
        PowerArcTripInfo = MCCBTripInfo
    }
}
