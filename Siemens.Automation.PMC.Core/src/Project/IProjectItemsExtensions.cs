/*
 * Convenience overloads on IProjectItems: a typed add, and single-item forms of the batch move and
 * remove calls, which wrap the item in a one-element array.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectItemsExtensions
    {
        public static async Task<T> AddAsync<T>(this IProjectItems projectItems, TypeId typeId, IDeviceStorage storage, IProjectItem parent = null) where T : class
        {
            // The cast uses as, so null comes back when the added item is not a T.
            return await projectItems.AddAsync(typeId, storage, parent).ConfigureAwait(false) as T;
        }

        public static async Task MoveBelowAsync(this IProjectItems items, IProjectItem item, IProjectItem newParent)
        {
            await items.MoveBelowAsync(new IProjectItem[] { item }, newParent);
        }

        public static async Task<ICollection<IProjectItem>> RemoveAsync(this IProjectItems projectItems, IProjectItem item, params RelationId[] relationIds)
        {
            // The collection comes unchanged from the batch overload, which may include more items
            // than the one passed.
            return await projectItems.RemoveAsync(new IProjectItem[] { item }, relationIds);
        }
    }
}
