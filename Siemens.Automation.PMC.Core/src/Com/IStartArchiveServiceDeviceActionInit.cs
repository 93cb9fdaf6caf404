/*
 * Setup for the archive service, which streams connection errors and per-interval archive values.
 */
using System;
using Siemens.Automation.PMC.Core.Archive;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IStartArchiveServiceDeviceActionInit : IDeviceActionInit {
    IObservable<IConnectionError> WhenErrorOccured();
    IObservable<ArchiveValues> WhenIntervalElapsed();
  }
}
