/*
 * Timestamp quality from 0 to 3, where 3 equals 1 plus 2. Because aliases share values,
 * Enum.ToString may return any of the names for a value.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public enum TimestampQuality {
    Valid = 0,
    Inaccurate = 1,
    Supplement = 2,
    InaccurateSupplement = 3,
    // Names the callers use for the same values.
    Ok = Valid,
    Current = Valid,
    Device = Valid,
    LocalTimeBased = Valid,
    Untrusted = Inaccurate,
    Null = Inaccurate,
    Extern = Supplement,
    Archived = Supplement,
    InaccurateOrigin = InaccurateSupplement
  }
}
