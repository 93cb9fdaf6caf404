/*
 * A data point built from elements, which GetElements enumerates. Its Name hides the inherited
 * one.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface ICompound : IDataPoint, IValueFormat
  {
    new string Name { get; }

    IEnumerable<ICompoundElement> GetElements();
  }
}
