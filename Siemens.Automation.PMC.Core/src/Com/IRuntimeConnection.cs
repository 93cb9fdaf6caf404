using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  /// <summary>
  /// A started runtime; disposing it stops that start.
  /// </summary>
  public interface IRuntimeConnection : IDisposable, IAsyncDisposable {
  }

  internal interface IRuntimeInternalConnection {
    /// <summary>
    /// Stopping is keyed by the start id, so each stop matches one particular start.
    /// </summary>
    Task StopAsync(Guid startId);
  }

  internal interface IRuntimeInternalSubscription {
    /// <summary>
    /// Removes a single subscription.
    /// </summary>
    void Unregister(RuntimeSubscription subscription);
  }

  internal interface IRuntimeInternalReset {
    void ResetCommunication();
  }
}
