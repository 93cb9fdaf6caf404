/*
 * Renders the project's item tree as indented text. Items whose links report ObjectId.Empty as
 * parent are treated as roots, and each root is rendered recursively through its children. Every
 * item takes one line: two spaces per depth level, the item's ToString text, then a line ending.
 */
using System.Text;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IProjectExtensions
    {
        public static async Task<string> ToHierarchyStringAsync(this IProject project)
        {
            var builder = new StringBuilder();

            var items = await project.Items.GetItemsAsync<IProjectItem>().ConfigureAwait(false);
            foreach (var item in items)
            {
                // Only parentless items start a subtree here; every other item is reached through
                // its parent's children.
                if ((await item.GetLinksAsync().ConfigureAwait(false)).Parent == ObjectId.Empty)
                {
                    var s = await item.ToHierarchyStringAsync(0).ConfigureAwait(false);
                    builder.Append(s);
                }
            }

            return builder.ToString();
        }

        public static async Task<string> ToHierarchyStringAsync(this IProjectItem projectItem, int indent, string next = "\r\n")
        {
            var builder = new StringBuilder();
            // For example, a root A with a child B renders as "A\r\n  B\r\n".
            builder.Append(new string(' ', indent * 2) + projectItem);
            builder.Append(next);

            var children = await (await projectItem.GetLinksAsync().ConfigureAwait(false)).GetChildrenAsync<IProjectItem>().ConfigureAwait(false);
            foreach (var child in children)
            {
                // The recursive call does not pass next, so only the top call's line ending can
                // differ; every child line ends with "\r\n".
                builder.Append(await child.ToHierarchyStringAsync(indent + 1));
            }

            return builder.ToString();
        }
    }
}
