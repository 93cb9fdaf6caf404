/*
 * A per-device runtime that runs actions, queues action parts and streams polled channel values.
 * Init binds the device, and StartAsync returns a connection handle for that start.
 * DisconnectDelay can be read and changed at run time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IRuntime : IDisposable {
    TimeSpan DisconnectDelay { get; set; }
    bool IsConnected { get; }

    IRuntime Init(IDevice device);
    Task ExecuteActionAsync(string actionId, Func<CancellationToken, Task> action, CancellationToken token = default);
    /// <summary>
    /// initDeviceAction receives the setup typed as TInit, and the result is the action typed as
    /// TDeviceAction; both type parameters must be classes.
    /// </summary>
    Task<TDeviceAction> ExecuteDeviceActionAsync<TInit, TDeviceAction>(string commandName, Action<TInit> initDeviceAction, IProgress<DeviceActionProgress> progress, CancellationToken token)
      where TInit : class, IDeviceActionInit
      where TDeviceAction : class, IDeviceAction;
    void EnqueueDeviceActionPart(IDeviceActionPart part, DeviceActionContext context);
    /// <summary>
    /// The init callback receives the untyped setup, and progress reports start progress.
    /// </summary>
    Task<IRuntimeConnection> StartAsync(Action<IDeviceActionInit> init, IProgress<RuntimeStartProgress> progress, CancellationToken token);
    /// <summary>
    /// Streams changed values for the given channels, using a cycle time and a delay.
    /// </summary>
    IObservable<ChangedValues> WhenDataAvailable(IEnumerable<IPollable> channels, TimeSpan cycleTime, TimeSpan delay);
  }
}
