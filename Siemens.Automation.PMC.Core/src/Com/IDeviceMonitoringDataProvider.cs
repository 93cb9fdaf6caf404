/*
 * Monitors one device: Init binds the device and ConnectAsync takes an action context. Observables
 * report connection errors, breaker status updates and arriving messages.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceMonitoringDataProvider : IDisposable {
    ConnectionState State { get; set; }
    IDeviceMonitoringDataProvider Init(Project.IDevice device);
    Task ConnectAsync(DeviceActionContext context);
    Task DisconnectAsync();
    IObservable<IConnectionError> WhenErrorOccured();
    IObservable<BreakerStatus> WhenBreakerStatusUpdated();
    IObservable<IMessageLogEntry> WhenMessageArrived();
  }
}
