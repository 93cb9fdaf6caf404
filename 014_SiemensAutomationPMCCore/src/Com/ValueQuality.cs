namespace Siemens.Automation.PMC.Core.Com {
  public enum ValueQuality {
    /// <summary>
    /// Valid is 0 and is therefore the default.
    /// </summary>
    Valid,
    Invalid,
    NotSupported,
    Overflow
  }
}
