/*
 * One dependency rule matched by a name pattern. It is evaluated against a device facade together
 * with the names of the changed properties.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IParameterDependencyItem
  {
    string Name { get; }
    string NamePattern { get; }
    IParameterDependenciesInternal ParameterDependencies { get; }

    string GetContext();
    void PopContext();
    void PushContext(string value);

    /// <summary>
    /// changedProperties is a mutable List rather than a read-only view.
    /// </summary>
    Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device, List<string> changedProperties);
    Task<string> GetHandleValueAsync(IParameterSetContainerParameterDependenciesFacade device);
  }
}
