/*
 * Setup for reading all parameters. It takes the points to poll and factories for the project,
 * device and interface, and it streams changed values.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IReadAllParametersDeviceActionInit : IDeviceActionInit {
    IReadOnlyCollection<IPollable> DataPoints { set; }
    void SetFactories(Func<IProject> projectFactory, Func<IDevice> deviceFactory, Func<IComInterface> comInterfaceFactory);
    IObservable<ChangedValue> WhenDataPointRead();
  }
}
