/*
 * Setup that takes the data points to read and streams each changed value.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IReadParametersDeviceActionInit : IDeviceActionInit {
    IReadOnlyCollection<IPollable> DataPoints { set; }
    IObservable<ChangedValue> WhenDataPointRead();
  }
}
