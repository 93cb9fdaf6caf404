/*
 * Applies dependency rules to a container, either as a whole or after one named property's value
 * is set.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IParameterDependencies
  {
    Task AdjustAsync(IParameterSetContainer container);
    Task EvaluateSetValueAsync(IParameterSetContainer container, string propertyName);
  }
}
