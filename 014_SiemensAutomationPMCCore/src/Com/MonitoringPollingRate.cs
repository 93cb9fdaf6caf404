namespace Siemens.Automation.PMC.Core.Com {
  public enum MonitoringPollingRate {
    Quick,
    Slow
  }
}
