namespace Siemens.Automation.PMC.Core.Com {
  public enum ValueQuality {
    /// <summary>
    /// Valid is 0 and is therefore the default.
    /// </summary>
    Valid,
    Invalid,
    NotSupported,
    Overflow,
    // Names the callers use for the same values.
    OK = Valid,
    Ok = Valid,
    Good = Valid,
    Bad = Invalid,
    Error = Invalid,
    NoData = Invalid,
    Uncertain = Invalid
  }
}
