/*
 * A pollable data point that also formats its value. It has settable minimum and maximum extremes
 * and a set of supported connection type ints.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IChannel : IDataPoint, IValueFormat
  {
    ExtremeValue MinValue { get; set; }
    ExtremeValue MaxValue { get; set; }
    HashSet<int> SupportedConnectionTypes { get; }
  }
}
