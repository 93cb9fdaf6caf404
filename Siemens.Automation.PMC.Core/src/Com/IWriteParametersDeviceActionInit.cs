/*
 * Write setup that collects the data points to write and takes a callback that receives an
 * address.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IWriteParametersDeviceActionInit : IDeviceActionInit {
    void AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints);
    void SetCallback(Action<IDataPointAddress> callback);
  }
}
