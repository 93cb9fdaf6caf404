/*
 * Setup for reading the given addresses. Results come as message log entries, optionally formatted
 * with a value format and a culture.
 */
using System;
using System.Globalization;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IReadDataPointsDeviceActionInit : IDeviceActionInit {
    IDataPointAddress[] DataPointAddresses { get; set; }
    IObservable<IMessageLogEntry> WhenDisplayValueRead(IValueFormat format = null, CultureInfo culture = null);
  }
}
