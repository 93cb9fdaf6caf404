/*
 * A disposable device operation run over a connection. It takes optional progress reporting and
 * separate user and process cancellation tokens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceAction : IDisposable {
    Task ExecuteAsync(ICommunication communication, IDevice device, IProgress<DeviceActionProgress> progress = null, CancellationToken userToken = default, CancellationToken processToken = default);
  }
}
