/*
 * Extends item storage with asynchronous loads of a container's properties and widgets, each into
 * a supplied instances object. IWidgetInstances extends IParameterSetItemInstancesEdit, which
 * extends IParameterSetItemInstances.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IParameterSetContainerStorage: IProjectItemStorage
    {
        Task LoadPropertiesAsync(IParameterSetContainer parameterSetContainer, IParameterSetItemInstances properties);
        Task LoadWidgetsAsync(IParameterSetContainer parameterSetContainer, IWidgetInstances widgets);
    }
}
