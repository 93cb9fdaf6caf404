/*
 * Keeps an item's relations to other items. The parent and the gateway parent are held as single
 * ids, and every other relation is held in a list of target and relation pairs. AddAsync,
 * RemoveAsync and RemoveAllAsync keep both directions in step by writing the inverse relation into
 * the target item's links. AddUni and RemoveUni change only this side, and they set
 * IsModifiedLinks only when something actually changed. Listings sort the non-parent links by the
 * target's index in the project's item collection, so most calls need the item to belong to a
 * project.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// A value type, so List.Contains and List.Remove below match links by default struct equality
    /// over target and relation.
    /// </summary>
    [DebuggerDisplay(@"{TargetId} ({RelationId})")]
    public struct ProjectItemLink
    {
        public ObjectId TargetId { get; }

        public RelationId RelationId { get; }

        internal ProjectItemLink(ObjectId targetId, RelationId relationId)
        {
#pragma warning disable IDE0017 // Simplify object initialization
            // Clears the struct before the get-only auto-properties are assigned.
            this = new ProjectItemLink();
            TargetId = targetId;
            RelationId = relationId;
#pragma warning restore IDE0017 // Simplify object initialization
        }
    }

    public class ProjectItemLinks : IProjectItemLinks
    {
        /// <summary>
        /// Null until first read through Links.
        /// </summary>
        private List<ProjectItemLink> _links;

        private readonly IProjectItem _projectItem;
        /// <summary>
        /// Empty means there is no gateway parent.
        /// </summary>
        private ObjectId _gatewayParentId;

        private ObjectId _parentId;

        internal ObjectId ParentId => _parentId; // important for unit testing

        internal ObjectId GatewayParentId => _gatewayParentId; // important for unit testing

        private List<ProjectItemLink> Links => _links ?? (_links = new List<ProjectItemLink>());

        public ProjectItemLinks(IProjectItem projectItem) => _projectItem = projectItem;

        ObjectId IProjectItemLinks.Parent => _parentId;

        void IProjectItemLinks.AddUni(ObjectId targetObjectId, RelationId relationId) => AddUni(targetObjectId, relationId);

        async Task IProjectItemLinks.AddAsync(IProjectItem targetItem, RelationId relationId)
        {
            if (relationId.IsUnique)
            {
                // A unique relation allows only one target, so all existing links of that relation
                // are removed on both sides first.
                await RemoveAllAsync(relationId).ConfigureAwait(false);
            }

            var targetLinks = await targetItem.GetLinksAsync().ConfigureAwait(false);
            // The inverse is written on the target before the link is added on this side.
            targetLinks.AddUni(_projectItem.ObjectId, relationId.Inverse);

            AddUni(targetItem.ObjectId, relationId);
        }

        async Task IProjectItemLinks.AddAsync(ObjectId targetObjectId, RelationId relationId)
        {
            var targetItem = await _projectItem.Project.Items.GetAsync<IProjectItem>(targetObjectId).ConfigureAwait(false);
            // If the target is not found, nothing is added on either side.
            if (targetItem != null)
            {
                var targetLinks = await targetItem.GetLinksAsync().ConfigureAwait(false);
                targetLinks.AddUni(_projectItem.ObjectId, relationId.Inverse);

                AddUni(targetObjectId, relationId);
            }
        }

        void IProjectItemLinks.RemoveUni(ObjectId targetObjectId, RelationId relationId) => RemoveUni(targetObjectId, relationId);

        async Task IProjectItemLinks.RemoveAsync(ObjectId targetObjectId, RelationId relationId)
        {
            var targetItem = await _projectItem.Project.Items.GetAsync<IProjectItem>(targetObjectId).ConfigureAwait(false);
            if (targetItem != null)
            {
                var targetLinks = await targetItem.GetLinksAsync().ConfigureAwait(false);

                targetLinks.RemoveUni(_projectItem.ObjectId, relationId.Inverse);
            }

            // This side is removed even when the target item cannot be found.
            RemoveUni(targetObjectId, relationId);
        }

        Task<IProjectItem> IProjectItemLinks.GetParentAsync() =>
            _projectItem.Project.Items.GetAsync<IProjectItem>(_parentId);

        async Task<IDevice> IProjectItemLinks.GetGatewayParentAsync()
        {
            // An empty id returns null without a lookup.
            if (_gatewayParentId.IsEmpty)
            {
                return null;
            }

            if (_projectItem.Project != null)
            {
                return await _projectItem.Project.Items.GetAsync<IDevice>(_gatewayParentId).ConfigureAwait(false);
            }

            return null;
        }

        IEnumerable<ProjectItemLink> IProjectItemLinks.GetLinks() => GetLinks();

        IEnumerable<ProjectItemLink> IProjectItemLinks.GetChildLinks() => GetLinks(RelationId.Children);

        async Task<IEnumerable<T>> IProjectItemLinks.GetChildrenAsync<T>() => await GetItemsAsync<T>(RelationId.Children).ConfigureAwait(false);

        async Task<IEnumerable<T>> IProjectItemLinks.GetDescendantsAsync<T>()
        {
            var items = new List<T>();

            // Depth first: each child comes before its own descendants. For example, if A has
            // children B and C, and B has child D, the result is B, D, C.
            foreach (var link in GetLinks(RelationId.Children))
            {
                var childItem = await _projectItem.Project.Items.GetAsync<IProjectItem>(link.TargetId).ConfigureAwait(false);

                if (childItem is T item)
                {
                    items.Add(item);
                }

                var childItemLinks = await childItem.GetLinksAsync().ConfigureAwait(false);
                items.AddRange(await childItemLinks.GetDescendantsAsync<T>().ConfigureAwait(false));
            }

            return items;
        }

        IEnumerable<ProjectItemLink> IProjectItemLinks.GetGatewayChildLinks() => GetLinks(RelationId.GatewayChildren);

        async Task<IEnumerable<T>> IProjectItemLinks.GetGatewayChildrenAsync<T>() =>
            await GetItemsAsync<T>(RelationId.GatewayChildren).ConfigureAwait(false);


        async Task<IEnumerable<T>> IProjectItemLinks.GetSelfAndDescendantsAsync<T>()
        {
            var descendants = await ((IProjectItemLinks)this).GetDescendantsAsync<T>().ConfigureAwait(false);

            if (!(_projectItem is T item))
            {
                return descendants;
            }

            // The item itself comes first, followed by its descendants.
            return new List<T>(new[] { item }).Concat(descendants);
        }

        private void AddUni(ObjectId targetId, RelationId relationId)
        {
            // Empty targets are ignored, so AddUni can never clear the parent.
            if (targetId.IsEmpty)
            {
                return;
            }

            var modified = false;

            if (relationId == RelationId.Parent)
            {
                // Replaces the parent; it counts as modified only when the id differs. The old
                // parent's child link is not touched here.
                modified = _parentId != targetId;
                _parentId = targetId;
            }
            else if (relationId == RelationId.GatewayParent)
            {
                modified = _gatewayParentId != targetId;
                _gatewayParentId = targetId;
            }
            else
            {
                var newLink = new ProjectItemLink(targetId, relationId);

                // A link with the same target and relation is not added twice.
                if (!Links.Contains(newLink))
                {
                    modified = true;
                    Links.Add(newLink);
                }
            }

            if (modified)
            {
                _projectItem.Flags.IsModifiedLinks = true;
            }
        }

        private void RemoveUni(ObjectId targetId, RelationId relationId)
        {
            if (targetId.IsEmpty)
            {
                return;
            }

            var modified = false;

            if (relationId == RelationId.Parent)
            {
                // Clears the parent whatever targetId is; it counts as modified only if a parent
                // was set.
                modified = !_parentId.IsEmpty;
                _parentId = ObjectId.Empty;
            }
            else if (relationId == RelationId.GatewayParent)
            {
                modified = !_gatewayParentId.IsEmpty;
                _gatewayParentId = ObjectId.Empty;
            }
            else if (Links != null)
            {
                // Remove returns false when no matching link exists, so no flag is set.
                modified = Links.Remove(new ProjectItemLink(targetId, relationId));
            }

            if (modified)
            {
                _projectItem.Flags.IsModifiedLinks = true;
            }
        }

        private async Task RemoveAllAsync(params RelationId[] relationIds)
        {
            // A snapshot is taken because RemoveUni changes Links during the loop.
            foreach (var link in GetLinks().ToArray())
            {
                // Passing no relation ids removes every link.
                if (relationIds.Length == 0 || relationIds.Contains(link.RelationId))
                {
                    var targetItem = await _projectItem.Project.Items.GetAsync<IProjectItem>(link.TargetId).ConfigureAwait(false);
                    if (targetItem != null)
                    {
                        var targetLinks = await targetItem.GetLinksAsync().ConfigureAwait(false);

                        targetLinks.RemoveUni(_projectItem.ObjectId, link.RelationId.Inverse);
                    }

                    RemoveUni(link.TargetId, link.RelationId);
                }
            }
        }

        /// <summary>
        /// All lookups run at once through Task.WhenAll, and null results are dropped from the
        /// output.
        /// </summary>
        private async Task<IEnumerable<T>> GetItemsAsync<T>(RelationId relationId) where T : class, IProjectItem =>
            (await Task.WhenAll(GetLinks(relationId).Select(
                x => _projectItem.Project.Items.GetAsync<T>(x.TargetId))).ConfigureAwait(false)).Where(x => x != null);

        /// <summary>
        /// Order: parent, then gateway parent, then the other links by target index. Project is
        /// null-checked here, so without a project the sort key is null.
        /// </summary>
        private IEnumerable<ProjectItemLink> GetLinks() => GetLinks(RelationId.Parent).Concat(
            GetLinks(RelationId.GatewayParent)).Concat(
            Links.OrderBy(x => _projectItem.Project?.Items.IndexOf(x.TargetId)));

        private IEnumerable<ProjectItemLink> GetLinks(RelationId relationId)
        {
            if (relationId == RelationId.Parent)
            {
                // The parent field is returned as a one-element link sequence, or as an empty one
                // when no parent is set.
                return !ParentId.IsEmpty ? new[] { new ProjectItemLink(ParentId, relationId) } : new ProjectItemLink[0];
            }

            if (relationId == RelationId.GatewayParent)
            {
                return !GatewayParentId.IsEmpty ? new[] { new ProjectItemLink(GatewayParentId, relationId) } : new ProjectItemLink[0];
            }

            // Unlike the unfiltered overload, this sort dereferences Project without a null check.
            return Links.Where(x => x.RelationId == relationId).OrderBy(x => _projectItem.Project.Items.IndexOf(x.TargetId));
        }
    }
}
