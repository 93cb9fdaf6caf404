using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal partial class ParameterDependencyValue
    {
        internal override Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            throw new System.NotImplementedException("TODO");
        }
    }
}
