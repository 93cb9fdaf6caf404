/*
 * Adds a whole ParameterSetItemTree to the instances in one call.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IParameterSetItemInstancesEdit: IParameterSetItemInstances
    {
        void AddTree(ParameterSetItemTree tree);
    }
}
