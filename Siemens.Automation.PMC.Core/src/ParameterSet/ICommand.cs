/*
 * A parameter item that can also serve as a data point address. Its Name and UniformNames hide the
 * inherited ones.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface ICommand : IParameterSetItem, IDataPointAddress
  {
    new string Name { get; }
    new IReadOnlyCollection<string> UniformNames { get; }
    FunctionGroup FunctionGroup { get; }
    string Parameter { get; }
  }
}
