/*
 * Loads an item's name and its links from storage as two separate asynchronous steps.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItemStorage
    {
        Task LoadNameAsync(IProjectItem projectItem);
        Task LoadLinksAsync (IProjectItem projectItem);
    }
}
