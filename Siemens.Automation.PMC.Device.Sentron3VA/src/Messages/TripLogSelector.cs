/*
 * Bit flags of a trip-log entry's selector byte; values combine, and the entry reads test-trip,
 * trip-info and supplemental bits.
 */
using System;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  [Flags]
  public enum TripLogSelector : byte
  {
    Nothing = 0,
    Reserved0 = 1,
    Reserved1 = 2,
    ReferenceOID = 4,
    Timestamp = 8,
    MCCBTripInfo = 16, // 0x10
    TestTrip = 32, // 0x20
    SupplementalEntry = 64, // 0x40
    TripLogExtension = 128, // 0x80
  }
}
