/*
 * Exposes a category definition through the ICategory interface for a parameter set instance,
 * passing its uniform names and icon straight through from the underlying Category item.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CategoryInstance : ParameterSetItemInstance, ICategory
    {
        internal Category Category => (Category)Item;

        public CategoryInstance(IParameterSetItemInstances instances, ParameterSetItem item) 
            : base(instances, item) {}

        IReadOnlyCollection<string> ICategory.UniformNames => Category.UniformNames;

        string ICategory.Icon => Category.Icon;
    }
}
