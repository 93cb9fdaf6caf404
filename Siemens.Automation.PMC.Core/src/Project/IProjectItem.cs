using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Item stored in a project, known by name, type and object id.
    /// </summary>
    public interface IProjectItem: IDisposable, IAsyncDisposable, IServiceProvider
    {
        IProject Project { get; set; }
        string Name { get; set; }
        TypeId TypeId { get; }
        ObjectId ObjectId { get; }
        ProjectItemFlags Flags { get; }

        /// <summary>
        /// Changing the id is async, since links refer to it.
        /// </summary>
        Task ChangeObjectIdAsync(ObjectId objectId);
        Task<IProjectItemLinks> GetLinksAsync();

        /// <summary>
        /// Move project item below new parent.
        /// </summary>
        /// <param name="newParent">Add project items below this parent. Pass null for root.</param>
        Task MoveBelowAsync(IProjectItem newParent);
        /// <summary>
        /// Returns the items the removal took out.
        /// </summary>
        Task<ICollection<IProjectItem>> RemoveAsync();
    }
}
