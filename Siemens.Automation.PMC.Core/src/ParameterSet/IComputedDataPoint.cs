/*
 * A channel with a mutable list of source data point names.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public interface IComputedDataPoint : IChannel {
    IList<string> SourceDataPointNames { get; }
  }
}
