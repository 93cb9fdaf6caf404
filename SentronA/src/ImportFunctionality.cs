using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace SentronA
{
    public static class ImportFunctionality
    {
        /// <summary>
        /// The items directly under the project node of an imported project. Their sub-devices are
        /// not listed; copying a device brings its sub-devices along.
        /// </summary>
        public static async Task<IEnumerable<IProjectItem>> GetFirstLevelDevicesInProjectTree(IProject project)
        {
            var links = await project.MasterData.GetLinksAsync().ConfigureAwait(false);
            return await links.GetChildrenAsync<IProjectItem>().ConfigureAwait(false);
        }
    }
}
