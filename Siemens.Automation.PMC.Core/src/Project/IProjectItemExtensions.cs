/*
 * Helpers for project items: one returns a change handler that is never null, and one searches the
 * gateway-parent chain for a service.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectItemExtensions
    {
        public static IChangeHandler Changes(this IProjectItem projectItem)
        {
            // If the item, its project or the project's Changes is null, a ChangeHandlerNullObject
            // is returned.
            return projectItem?.Project?.Changes ?? new ChangeHandlerNullObject();
        }

        public static async Task<T> GetGatewayServiceAsync<T>(this IProjectItem projectItem) where T : class
        {
            var parent = projectItem;
            while (parent != null)
            {
                // The search begins with the item's gateway parent, so a service on the item
                // itself is never returned.
                parent = await (await parent.GetLinksAsync().ConfigureAwait(false)).GetGatewayParentAsync().ConfigureAwait(false);
                // Reached with parent null at the end of the chain; the lookup is skipped then.
                var item = parent?.GetService<T>();
                if (item != null)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
