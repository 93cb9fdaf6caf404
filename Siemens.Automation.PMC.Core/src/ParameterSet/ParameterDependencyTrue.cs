/*
 * A condition that always evaluates to true and reports no referenced parameter names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  internal class ParameterDependencyTrue : ParameterDependencyIfExpression
  {
    public ParameterDependencyTrue(IParameterDependencyItem item)
      : base ( item )
    {
    }

    internal override IEnumerable<string> GetReferencedNames() { yield break; }

    internal override Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
    {
      return Task.FromResult(true);
    }
  }
}
