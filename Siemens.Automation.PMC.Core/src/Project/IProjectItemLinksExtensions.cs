/*
 * Adds or removes one link of a given relation for each target id. The calls are awaited one at a
 * time in array order. An empty array does nothing.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectItemLinksExtensions
    {
        public static async Task AddAsync(this IProjectItemLinks links, RelationId relationId, params ObjectId[] targetIds)
        {
            foreach (var targetId in targetIds)
            {
                // If one call throws, the links handled before it stay in place, and later targets
                // are not processed.
                await links.AddAsync(targetId, relationId).ConfigureAwait(false);
            }
        }

        public static async Task RemoveAsync(this IProjectItemLinks links, RelationId relationId, params ObjectId[] targetIds)
        {
            foreach (var targetId in targetIds)
            {
                await links.RemoveAsync(targetId, relationId).ConfigureAwait(false);
            }
        }
    }
}
