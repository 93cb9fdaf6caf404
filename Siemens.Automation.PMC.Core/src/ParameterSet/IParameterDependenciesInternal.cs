/*
 * Registers a dependency item under a name pattern.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IParameterDependenciesInternal
  {
    void AddReference(string namePattern, IParameterDependencyItem item);
  }
}
