/*
 * Internal item operations. AddAsync requires a parent and a collection of internal items with no
 * defaults. RemoveAsync takes params relation ids. ChangeObjectIdAsync gives an item a new
 * ObjectId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    internal interface IProjectItemsInternal
    {
        Task AddAsync(IProjectItem item, IProjectItem parent, ICollection<IProjectItem> internalItems);
        Task<ICollection<IProjectItem>> RemoveAsync(IEnumerable<IProjectItem> items, params RelationId[] relationIds);
        Task ChangeObjectIdAsync(IProjectItem item, ObjectId newObjectId);
    }
}
