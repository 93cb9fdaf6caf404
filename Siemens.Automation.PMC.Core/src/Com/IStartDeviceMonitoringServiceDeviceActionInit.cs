/*
 * Setup for the monitoring service, which streams connection errors, breaker status and arriving
 * messages.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IStartDeviceMonitoringServiceDeviceActionInit : IDeviceActionInit {
    IObservable<IConnectionError> WhenErrorOccured();
    IObservable<BreakerStatus> WhenBreakerStatusUpdated();
    IObservable<IMessageLogEntry> WhenMessageArrived();
  }
}
