/*
 * Asynchronously returns the dependency rules for a device type.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IParameterDependenciesFactory
  {
    Task<IParameterDependencies> GetAsync(TypeId typeId);
  }
}
