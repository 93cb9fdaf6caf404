/*
 * Quality byte: bits 0 and 1 describe write access, and both together give ReadOnly, 3. Bits 4 to
 * 6 together form Valid, 112.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public enum PropertyByteQuality : byte {
    ReadWrite = 0,
    ReadOnlyResettable = 1 << 0,
    ReadOnlyWriteInFactory = 1 << 1,
    ReadOnly = ReadOnlyResettable | ReadOnlyWriteInFactory,
    ValueIsInValidRange = 1 << 4,
    OptionIsTurnedOn = 1 << 5,
    OptionIsAvailable = 1 << 6,
    Valid = ValueIsInValidRange | OptionIsTurnedOn | OptionIsAvailable,
    Okay = Valid
  }
}
