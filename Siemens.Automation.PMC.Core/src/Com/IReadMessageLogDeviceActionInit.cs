/*
 * Reads the message log within a set range and exposes the entries as a stream.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IReadMessageLogDeviceActionInit : IDeviceActionInit {
    EventOidRange Range { set; }
    IObservable<IMessageLogEntry> WhenMessageRead { get; }
  }
}
