namespace Siemens.Automation.PMC.Core.Com {
  public enum MonitoringPollingRate {
    Quick,
    Slow,
    // Names the callers use for the same values.
    Fast = Quick,
    PollingRateFast = Quick,
    Vsfast = Quick,
    Automatic = Quick,
    PollingRateNormal = Slow,
    Medium = Slow
  }
}
