/*
 * Streams archive data from one device: Init takes the device and returns a provider, and the
 * connect methods manage the link. Two observables deliver connection errors and per-interval
 * archive values. State can be set from outside.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IArchiveDataProvider : IDisposable {
    ConnectionState State { get; set; }
    IArchiveDataProvider Init(IDevice device);
    Task ConnectAsync(CancellationToken token);
    Task DisconnectAsync();
    IObservable<IConnectionError> WhenErrorOccured();
    IObservable<ArchiveValues> WhenIntervalElapsed();
  }
}
