/*
 * Gives a parameter-set loader the set's name and a lookup of other parameter sets by TypeId.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IParameterSetLoadContext
    {
        string ParameterSetName { get; }
        ParameterSet GetParameterSet(TypeId typeId);
    }
}
