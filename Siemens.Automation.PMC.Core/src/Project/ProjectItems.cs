/*
 * Keeps a project's items in an ordered list paired with an ObjectId lookup, and AddInternal and
 * RemoveInternal update both together under one lock. The public add paths register an item, link
 * it to a parent (or the project's master data when none is given) and publish an Added
 * notification. Removal walks child relations to gather a set, cuts links leaving that set, drops
 * the members, disposes them and publishes Removed. Moving between projects chains the internal
 * remove and add paths, renumbering ObjectIds that clash in the target collection. Project must be
 * assigned through IProjectItemsInit before adding with a null parent; without a publisher,
 * notifications are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ProjectItems : IProjectItems, IEnumerable<IProjectItem>, IEnumerable, IDisposable, IProjectItemsInit, IProjectItemsInternal
    {
        /// <summary>
        /// Taken by Get, Contains and the add/remove helpers around the dictionary and the paired
        /// list updates.
        /// </summary>
        private readonly object _lock = new object();

        private readonly IProjectItemFactory _projectItemFactory;

        /// <summary>
        /// Holds insertion order for enumeration, IndexOf and lookup by name.
        /// </summary>
        private readonly List<IProjectItem> _items = new List<IProjectItem>(128);

        /// <summary>
        /// Maps each ObjectId to the one instance currently registered under it; AddInternal
        /// replaces, never duplicates.
        /// </summary>
        private readonly Dictionary<ObjectId, IProjectItem> _itemsObjectId = new Dictionary<ObjectId, IProjectItem>(128);

        private IProject _project;

        private INotificationPublisher _notificationPublisher;

        public ProjectItems(IProjectItemFactory projectItemFactory)
        {
            _projectItemFactory = projectItemFactory;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes every listed item before emptying both collections; with disposing false
        /// nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _items.DisposeAll();
                _items.Clear();
                _itemsObjectId.Clear();
            }
        }

        /// <summary>
        /// Stamped onto every item added here, and its MasterData becomes the parent when none is
        /// given.
        /// </summary>
        IProject IProjectItemsInit.Project { set => _project = value; }
        INotificationPublisher IProjectItemsInit.NotificationPublisher { set => _notificationPublisher = value; }

        /// <summary>
        /// Registers only: no parent link and no notification; returns false when this exact
        /// instance is already registered under its ObjectId.
        /// </summary>
        bool IProjectItemsInit.Add(IProjectItem item)
        {
            return AddInternal(item);
        }

        public IEnumerator<IProjectItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        int IProjectItems.Count => _items.Count;

        /// <summary>
        /// The parent link is made before subscribers hear of the item, and the same instance is
        /// returned.
        /// </summary>
        async Task<IProjectItem> IProjectItems.AddAsync(IProjectItem item, IProjectItem parent)
        {
            await AddAsync(item, parent).ConfigureAwait(false);
            _notificationPublisher?.FireItemsChanged(new ItemsChanged(ItemsChanged.Type.Added, item));
            return item;
        }

        /// <summary>
        /// The factory builds the item from typeId and storage; it is then linked and announced
        /// exactly like the overload above.
        /// </summary>
        async Task<IProjectItem> IProjectItems.AddAsync(TypeId typeId, IDeviceStorage storage, IProjectItem parent)
        {
            var newItem = await _projectItemFactory.CreateAsync<IProjectItem>(typeId, storage).ConfigureAwait(false);
            await AddAsync(newItem, parent).ConfigureAwait(false);
            _notificationPublisher?.FireItemsChanged(new ItemsChanged(ItemsChanged.Type.Added, newItem));
            return newItem;
        }

        /// <summary>
        /// Removed items are disposed before the notification, which is raised only when at least
        /// one item really left the list.
        /// </summary>
        async Task<ICollection<IProjectItem>> IProjectItems.RemoveAsync(IEnumerable<IProjectItem> items, params RelationId[] relationIds)
        {
            var removedItems = await ((IProjectItemsInternal)this).RemoveAsync(items, relationIds).ConfigureAwait(false);
            removedItems.DisposeAll();
            if (removedItems.Count > 0)
            {
                _notificationPublisher?.FireItemsChanged(new ItemsChanged(ItemsChanged.Type.Removed, removedItems.ToArray()));
            }
            return removedItems;
        }

        async Task IProjectItems.MoveBelowAsync(IEnumerable<IProjectItem> items, IProjectItem newParent)
        {
            // Items already in newParent's project are only re-parented; items from another
            // project are collected here and moved as one set afterwards.
            var externalItems = new List<IProjectItem>(32);
            // move internal items
            foreach (var item in items)
            {
                if (item.Project == newParent.Project)
                {
                    // Passing the item as its own internal set keeps the ObjectId check trivial,
                    // since the registered instance is the item itself.
                    await ((IProjectItemsInternal)this).AddAsync(item, newParent, new[] { item }).ConfigureAwait(false);
                }
                else
                {
                    externalItems.Add(item);
                }
            }

            // move external items
            var removedItems = await ((IProjectItemsInternal)this).RemoveAsync(externalItems, RelationId.Children).ConfigureAwait(false);

            // The target is the new parent's project collection; each external item is added with
            // the whole removed set, so any clashing ObjectId is renumbered consistently across
            // that set.
            var projectItemsInternalDst = (IProjectItemsInternal)newParent.Project.Items;
            foreach (var item in externalItems)
            {
                await projectItemsInternalDst.AddAsync(item, newParent, removedItems).ConfigureAwait(false);
            }

            foreach (var movedItem in removedItems)
            {
                await ((IProjectItemInternal)movedItem).LoadAsync().ConfigureAwait(false);
                // loading clears the modified flag, so set it again
                movedItem.Flags.IsModified = true;
            }
        }

        bool IProjectItems.Contains(ObjectId objectId)
        {
            lock (_lock)
            {
                return _itemsObjectId.ContainsKey(objectId);
            }
        }

        Task<T> IProjectItems.GetAsync<T>(ObjectId objectId)
        {
            return Task.FromResult(Get(objectId) as T);
        }

        Task<T> IProjectItems.GetAsync<T>(string name)
        {
            // First match in list order by exact name comparison; null when nothing of type T has
            // that name.
            return Task.FromResult(_items.OfType<T>().FirstOrDefault(x => x.Name == name));
        }

        Task<IEnumerable<T>> IProjectItems.GetItemsAsync<T>()
        {
            // Returns a lazy view over the live list, so it reflects the list when enumerated and
            // throws if the list changes during enumeration.
            return Task.FromResult(_items.OfType<T>());
        }

        Task<IEnumerable<T>> IProjectItems.GetItemsAsync<T>(IEnumerable<ObjectId> objectIds)
        {
            // A null id sequence yields an empty result; unknown ids and items not of type T are
            // skipped.
            return Task.FromResult(objectIds?.Select(x => Get(x) as T).Where(x => x != null) ?? Enumerable.Empty<T>());
        }

        string IProjectItems.GetName(ObjectId objectId)
        {
            // Unknown ids give an empty string rather than null.
            return Get(objectId)?.Name ?? "";
        }

        int IProjectItems.IndexOf(ObjectId objectId)
        {
            // Returns -1 when no item has that ObjectId.
            return _items.FindIndex(x => x.ObjectId == objectId);
        }

        // IProjectItemsInternal

        async Task IProjectItemsInternal.AddAsync(IProjectItem item, IProjectItem parent, ICollection<IProjectItem> internalItems)
        {
            // ToDictionary throws if two internal items share an ObjectId; the cache lets link
            // targets inside the set be found by id.
            var internalItemsCache = internalItems.ToDictionary(x => x.ObjectId, x => x);
            // check if objectIds are already used
            foreach (var internalItem in internalItems)
            {
                bool occupied;
                lock (_lock)
                {
                    // Occupied means a different instance already holds this id here; the same
                    // instance being re-added does not count.
                    occupied = _itemsObjectId.TryGetValue(internalItem.ObjectId, out var current) && internalItem != current;
                }

                if (occupied)
                {
                    var oldObjectId = internalItem.ObjectId;
                    var newObjectId = ObjectId.Create();
                    ((IProjectItemInternal)internalItem).ObjectId = newObjectId;
                    // The old key is left in the cache, so links elsewhere in the set that still
                    // name the old id keep resolving.
                    internalItemsCache[newObjectId] = internalItem;

                    var internalItemLinks = await internalItem.GetLinksAsync().ConfigureAwait(false);
                    foreach (var internalItemLink in internalItemLinks.GetLinks().ToArray())
                    {
                        // Every link target must be in the internal set or the indexer throws; the
                        // remove path has already cut links leaving the set.
                        var internalItemWithinLink = internalItemsCache[internalItemLink.TargetId];
                        var linksWithinLinkItem = await internalItemWithinLink.GetLinksAsync().ConfigureAwait(false);
                        // for all internal Items:
                        // 1. remove link to old ObjectId
                        // 2. add link to new ObjectId
                        linksWithinLinkItem.RemoveUni(oldObjectId, internalItemLink.RelationId.Inverse);
                        // The partner's back-link uses the inverse relation: if the renumbered
                        // item has a Children link to X, X's Parent link to the old id is replaced
                        // by one to the new id.
                        linksWithinLinkItem.AddUni(newObjectId, internalItemLink.RelationId.Inverse);

                    }
                }
            }
            // The root is registered and linked first; the loop below then returns false for it,
            // so it is not added twice.
            await AddAsync(item, parent).ConfigureAwait(false);

            foreach (var internalItem in internalItems)
            {
                AddInternal(internalItem);
            }

            // The notification lists the whole internal set, root included.
            _notificationPublisher?.FireItemsChanged(new ItemsChanged(ItemsChanged.Type.Added, internalItems.ToArray()));
        }

        async Task<ICollection<IProjectItem>> IProjectItemsInternal.RemoveAsync(IEnumerable<IProjectItem> items, params RelationId[] relationIds)
        {
            // start building the delete set
            // (doesn't matter if master data/projectitem)
            RelationId[] relationIdsTmp = relationIds;
            // With no relations given, both Children and GatewayChildren are followed.
            if (relationIdsTmp == null || relationIdsTmp.Length == 0)
            {
                relationIdsTmp = new[] { RelationId.Children, RelationId.GatewayChildren };
            }


            var objectSet = new List<IProjectItem>(32);
            var objectSetObjectIds = new HashSet<ObjectId>();

            // The requested items seed both the list and the id set that later decides which links
            // point outside.
            foreach (var item in items)
            {
                objectSet.Add(item);
                objectSetObjectIds.Add(item.ObjectId);
            }

            foreach (var item in items)
            {
                await BuildObjectSet(item, relationIdsTmp, objectSet, objectSetObjectIds).ConfigureAwait(false);
            }

            // now all connected items are within the object set
            // remove all links which point outside the object set
            foreach (var item in objectSet)
            {
                var objectSetItemLinks = await item.GetLinksAsync().ConfigureAwait(false);
                // Snapshotted with ToArray because links are removed while iterating.
                foreach (var link in objectSetItemLinks.GetLinks().ToArray())
                {
                    // Links between members stay, so the set can be added elsewhere with its inner
                    // structure intact.
                    if (!objectSetObjectIds.Contains(link.TargetId))
                    {
                        // remove the links of items to delete (the backward links are not needed)
                        // this could cause problems, if the deleted item itself is linked by mastedata and the item does not get a
                        // broken link
                        await objectSetItemLinks.RemoveAsync(link.TargetId, link.RelationId).ConfigureAwait(false);
                    }
                }
            }

            // delete the objects
            var result = new List<IProjectItem>(objectSet.Count);
            foreach (var item in objectSet)
            {
                // Only items actually found in the list are reported and flagged deleted; an item
                // reached twice is reported once.
                if (RemoveInternal(item))
                {
                    result.Add(item);
                    item.Flags.IsDeleted = true;
                }
            }

            return result;
        }

        async Task IProjectItemsInternal.ChangeObjectIdAsync(IProjectItem item, ObjectId newObjectId)
        {
            // All links are removed while the old id is current and re-added after the re-key, so
            // they are recreated against the new id.
            var links = await item.GetLinksAsync().ConfigureAwait(false);
            var oldLinks = links.GetLinks().ToArray();
            foreach (var link in oldLinks)
            {
                await links.RemoveAsync(link.TargetId, link.RelationId).ConfigureAwait(false);
            }

            lock (_lock)
            {
                _itemsObjectId.Remove(item.ObjectId);
                ((IProjectItemInternal)item).ObjectId = newObjectId;
                // Dictionary.Add throws if newObjectId is already registered, leaving the item
                // under the new id but out of the lookup.
                _itemsObjectId.Add(newObjectId, item);
            }

            foreach (var link in oldLinks)
            {
                await links.AddAsync(link.TargetId, link.RelationId).ConfigureAwait(false);
            }

            item.Flags.IsModified = true;
        }

        // private

        private async Task AddAsync(IProjectItem item, IProjectItem parent)
        {
            // An item can never be its own parent.
            if (item == parent) throw new ArgumentException($"item == parent is invalid ({item})");
            // A null parent defaults to the project's master data, so _project must be set
            // beforehand.
            var parentTmp = parent ?? _project.MasterData;
            AddInternal(item);
            // Keeps the master data itself from linking to itself when it is added with a null
            // parent.
            if (item != parentTmp)
            {
                var links = await item.GetLinksAsync().ConfigureAwait(false);
                // Items without a link list are registered without a parent link.
                if (links != null)
                {
                    await links.AddAsync(parentTmp, RelationId.Parent).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns false only when this same instance is already registered. A different instance
        /// with the same ObjectId takes over the old one's list slot, keeping order: with [A(id1),
        /// B(id2)], adding B2 with id2 gives [A, B2]; a new id is appended.
        /// </summary>
        private bool AddInternal(IProjectItem item)
        {
            lock (_lock)
            {
                _itemsObjectId.TryGetValue(item.ObjectId, out var current);
                if (item == current)
                {
                    return false; // not added
                }

                _itemsObjectId[item.ObjectId] = item;

                var index = _items.IndexOf(current);
                if (index != -1)
                {
                    _items[index] = item;
                }
                else
                {
                    _items.Add(item);
                }

                item.Project = _project;
                return true;
            }
        }

        /// <summary>
        /// Clears Project even when the item is not listed; the result reports only whether the
        /// list held it.
        /// </summary>
        private bool RemoveInternal(IProjectItem item)
        {
            lock (_lock)
            {
                item.Project = null;
                var ret = _items.Remove(item);
                _itemsObjectId.Remove(item.ObjectId);
                return ret;
            }
        }

        /// <summary>
        /// Depth-first walk following only links whose relation is listed, resolving targets by
        /// ObjectId in the item's own project; targets not found there are skipped.
        /// </summary>
        private async Task BuildObjectSet(IProjectItem item, RelationId[] relationIds, List<IProjectItem> objectSet, HashSet<ObjectId> objectSetObjectIds)
        {
            // add all items to the delete set which are linked in childlinks
            // this is a recursive algorhyhtm
            var links = await item.GetLinksAsync().ConfigureAwait(false);
            foreach (var link in links.GetLinks())
            {
                if (relationIds.Contains(link.RelationId))
                {
                    // the link list of the (to be deleted) children must not modified!!!
                    // so we are not allowed to use SafeGetAsync because of lazy loading
                    var childItem = await item.Project.Items.GetAsync<IProjectItem>(link.TargetId).ConfigureAwait(false);
                    if (childItem != null)
                    {
                        objectSet.Add(childItem);
                        objectSetObjectIds.Add(childItem.ObjectId);
                        await BuildObjectSet(childItem, relationIds, objectSet, objectSetObjectIds).ConfigureAwait(false);
                    }
                }
            }
        }


        // helper methods
        private IProjectItem Get(ObjectId objectId)
        {
            // Null when the id is not registered.
            lock (_lock)
            {
                _itemsObjectId.TryGetValue(objectId, out var cachedItem);
                return cachedItem;
            }
        }
    }
}
