/*
 * A data point address that can also list the pollables that depend on it.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IPollable : IDataPointAddress {
    IEnumerable<IPollable> GetDependantPollables();
  }
}
