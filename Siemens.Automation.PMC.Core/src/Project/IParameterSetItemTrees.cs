/*
 * Exposes the items of a set of trees as one flat sequence.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IParameterSetItemTrees
    {
        IEnumerable<ParameterSetItem> GetAllItems();
    }
}
