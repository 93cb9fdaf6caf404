/*
 * Wraps a packaged project made of one version part, one project part, one index part and a set of
 * XML parts per project item. FromFile and FromStream copy the bytes into a MemoryStream and open
 * the package over that copy. The constructor then builds one SplxProjectItem for each part that
 * passes SplxProjectItem.IsValidPath. Content objects keep edits in memory, and Flush pushes them
 * into the package in a fixed order. ConvertAsync, SetModifiedItemsAsync, GarbageCollect and
 * Validate all change that in-memory state, but only ConvertAsync and a repairing Validate call
 * Flush themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Storage.Splx.Conversion;

namespace Siemens.Automation.PMC.Storage.Splx
{
    /// <summary>
    /// Class representing the contents of a .splx file. Notes:
    /// - The file name contains the Name of the Project
    /// - Contains an index.xml file
    /// - Contains a ProjectItems subfolder with a folder per Project Item Id
    /// </summary>
    public class SplxProject
    {
        /// <summary>
        /// Shared logger; Validate reports each issue it finds through it.
        /// </summary>
        private static readonly ILog _logger = Log.GetLogger(typeof(SplxProject));
        /// <summary>
        /// This single package is behind every part lookup, creation and deletion done by this
        /// class, and Flush commits it last.
        /// </summary>
        private readonly Package _package;

        /// <summary>
        /// Content of index.xml
        /// </summary>
        public IndexSplxContent Index { get; }

        /// <summary>
        /// Content of project.xml
        /// </summary>
        public ProjectSplxContent Project { get; }

        /// <summary>
        /// Content of version.xml
        /// </summary>
        public VersionSplxContent Version { get; }

        /// <summary>
        /// Read access to the content of ProjectItems
        /// </summary>
        public IReadOnlyCollection<SplxProjectItem> Items => _items;

        /// <summary>
        /// Write access to the content of ProjectItems
        /// </summary>
        private readonly List<SplxProjectItem> _items = new List<SplxProjectItem>();

        /// <summary>
        /// Create a SplxProject from an existing Package
        /// </summary>
        public SplxProject(Package package)
        {
            // The version, project and index contents get this instance before any item is built,
            // so they can reach the package through it.
            _package = package;
            Version = new VersionSplxContent(this);
            Project = new ProjectSplxContent(this);
            Index = new IndexSplxContent(this);
            

            // Fill the content collections
            foreach (var p in package.GetParts().Where(x => SplxProjectItem.IsValidPath(x.Uri)))
            {
                // Only parts accepted by IsValidPath produce an item, so there is one item per
                // properties part. The item's other parts are not enumerated here.
                _items.Add(new SplxProjectItem(this, p.Uri));
            }
        }

        /// <summary>
        /// Create a SplxProject from a splx file
        /// </summary>
        public static SplxProject FromFile(string fileName)
        {
            // The whole file is read into memory and the package is opened read-write over that
            // copy. Flush therefore writes into the memory stream, and this class never writes the
            // file on disk.
            return new SplxProject(Package.Open(new MemoryStream(File.ReadAllBytes(fileName)), FileMode.OpenOrCreate, FileAccess.ReadWrite));
        }

        /// <summary>
        /// Copies the stream from its current position into a private MemoryStream. The caller's
        /// stream is neither disposed nor written to by the package.
        /// </summary>
        public static SplxProject FromStream(Stream stream)
        {
            var targetStream = new MemoryStream();
            stream.CopyTo(targetStream);

            return new SplxProject(Package.Open(targetStream, FileMode.OpenOrCreate, FileAccess.ReadWrite));
        }

        /// <summary>
        /// Convert the project (in memory) to the required format version
        /// </summary>
        public async Task ConvertAsync(Version fromVersion, Version toVersion, IProjectConverterFactory projectConverterFactory)
        {
            // System.Version compares by value, so equal versions skip both the conversion and the
            // final Flush.
            if (fromVersion == toVersion)
            {
                return;
            }

            foreach (var item in Items)
            {
                // The factory is asked once per item using the item's type id, so items of
                // different types can get different converter chains. The converters then run in
                // sequence on the same item, each awaited before the next starts.
                var converter = projectConverterFactory.Create(item.Properties.TypeId, fromVersion, toVersion);
                foreach (var x in converter)
                {
                    await x.ConvertAsync(item).ConfigureAwait(false);
                }
            }

            // A single Flush after every item is converted, so the converted content reaches the
            // package.
            Flush();
        }

        /// <summary>
        /// Removes the part from the package only. Cached content objects and Items are left as
        /// they are, which is why GarbageCollect and Validate also edit _items themselves.
        /// </summary>
        public void DeletePart(Uri uri)
        {
            _package.DeletePart(uri);
        }

        /// <summary>
        /// Write the cached contents back to the project file
        /// </summary>
        public void Flush()
        {
            // Each cached content writes itself first, and the package flush comes last so all
            // pending part writes are committed. Items are flushed between the project content and
            // the index.
            Version.Flush();
            Project.Flush();
            foreach (var item in _items)
            {
                item.Flush();
            }
            Index.Flush();
            _package.Flush();
        }

        /// <summary>
        /// As the project file becomes polluted with old content use this method to delete all items which are not
        /// part of the project anymore.
        /// </summary>
        /// <param name="items">Items to keep</param>
        public void GarbageCollect(IProjectItems items)
        {
            // Collects the object id of every item properties part currently in the package.
            var projectIds = _package.GetParts()
                .Where(x => SplxProjectItem.IsValidPath(x.Uri))
                .Select(x => SplxProjectItem.GetObjectIdFromUri(x.Uri))
                .ToHashSetSafe();

            foreach (var objectId in projectIds)
            {
                // An id missing from the kept items loses its index entry, its cached item and all
                // four of its parts. If _items holds no match, Find returns null and Remove does
                // nothing.
                if (!items.Contains(objectId))
                {
                    Index.Remove(objectId);
                    _items.Remove(_items.Find(x => x.ObjectId == objectId));
                    DeletePart(CloudDataSplxContent.GetUri(objectId));
                    DeletePart(CommunicationSplxContent.GetUri(objectId));
                    DeletePart(PropertiesSplxContent.GetUri(objectId));
                    DeletePart(WidgetsSplxContent.GetUri(objectId));
                }
            }

            // Runs after the removals, so the index order is updated against the kept items only.
            Index.UpdateOrder(items);
        }

        /// <summary>
        /// Builds a new wrapper on each call. The result is neither looked up in nor added to
        /// Items.
        /// </summary>
        public SplxProjectItem GetItem(ObjectId objectId)
        {
            return new SplxProjectItem(this, objectId);
        }

        /// <summary>
        /// Return a package part
        /// </summary>
        public PackagePart GetPart(Uri path)
        {
            // Returns null instead of failing when the part is absent.
            if (_package.PartExists(path))
            {
                return _package.GetPart(path);
            }

            return null;
        }

        /// <summary>
        /// Return a package part
        /// </summary>
        public PackagePart GetOrCreatePart(Uri path)
        {
            // Returns the existing part if there is one. Otherwise it creates an XML part when the
            // package is writable, and returns null only for a missing part in a read-only
            // package. Packages from FromFile and FromStream are opened read-write, so for them a
            // missing part is created.
            PackagePart part = null;
            if (_package.PartExists(path))
            {
                part = _package.GetPart(path);
            }
            else if (_package.FileOpenAccess != FileAccess.Read)
            {
                part = _package.CreatePart(path, "application/xml");
            }

            return part;
        }

        public bool HasPart(Uri path)
        {
            return _package.PartExists(path);
        }

        public async Task SetModifiedItemsAsync(IEnumerable<IProjectItem> items, bool isResetModified)
        {
            // Only items flagged as modified are processed. For each one, the index entry is added
            // or updated first, then the cached item is found or created and appended to Items.
            // Flush is not called here.
            foreach (var item in items.Where(x => x.Flags.IsModified))
            {
                Index.AddOrUpdate(item);
                var splxItem = _items.FirstOrDefault(x => x.ObjectId == item.ObjectId);
                if (splxItem == null)
                {
                    splxItem = new SplxProjectItem(this, item.ObjectId);
                    _items.Add(splxItem);
                }

                await splxItem.SetModifiedItemPartsAsync(item).ConfigureAwait(false);
                // Clearing the flag after the parts are written means a later call skips the item
                // until it is modified again.
                if (isResetModified)
                {
                    item.Flags.IsModified = false;
                }
            }
        }

        /// <summary>
        /// Validate the file consistency
        /// </summary>
        public int Validate(Version projectFormatVersion, bool isRepair = false)
        {
            int issueCount = 0;
            // ToDictionary throws if two items share an ObjectId. The map is built once, before
            // any repair, and is not updated when items are removed later in this method.
            Dictionary<ObjectId, SplxProjectItem> items = Items.ToDictionary(x => x.ObjectId, x => x);

            // Verify version format
            _logger.Info("Validate: Version ...");
            // Only an older format counts as an issue; a newer one is accepted. Repair sets the
            // expected version, which marks the version content as modified.
            if (Version.Format < projectFormatVersion)
            {
                _logger.Warn($"Old project format version found '{Version.Format}', expected is '{projectFormatVersion}'");
                if (isRepair)
                {
                    Version.Format = projectFormatVersion;
                }
                ++issueCount;
            }


            // Make sure that all items are in the index
            foreach (var item in Items)
            {
                // Each item without an index entry counts as one issue, and in repair mode its id
                // is passed to Index.Remove.
                if (!Index.HasEntry(item.ObjectId))
                {
                    var msg = $"Project entry not found in index {item.ObjectId}";
                    if (isRepair)
                    {
                        msg += " - removing entry in index ...";
                        Index.Remove(item.ObjectId);
                    }

                    _logger.Warn(msg);
                    ++issueCount;
                }
            }

            _logger.Info("Validate: Index ...");
            foreach (var item in Items)
            {
                if (!Index.HasEntry(item.ObjectId))
                {
                    var msg = $"Project entry not found in index {item.ObjectId}";
                    if (isRepair)
                    {
                        msg += " - removing entry in index ...";
                        Index.Remove(item.ObjectId);
                    }

                    _logger.Warn(msg);
                    ++issueCount;
                }
            }

            // Verify bi-directional relations
            _logger.Info("Validate: Bi-directional relations ...");
            foreach (var item in Items)
            {
                // Relationships are copied to an array because the repair path removes entries
                // from this item's list while looping, and enumerating a live List during removal
                // would throw.
                var itemRelations = item.Relationships.ToArray();
                foreach (var rel in itemRelations)
                {
                    // Each relationship adds at most one issue, because the helper stops at the
                    // first problem it finds.
                    if (HandleBidirectionalRelations(items, item, rel, isRepair))
                    {
                        ++issueCount;
                    }
                }

                // Verify relations to Parent
                var parentRelations = item.Relationships
                    .GroupBy(x => x.Type)
                    .Where(x => x.Key == RelationshipType.Parent || x.Key == RelationshipType.GatewayParent)
                    .Where(x => x.Count() > 1);
                // Only Parent and GatewayParent groups with more than one member are reported. For
                // example, three Parent relations form one group and count as a single issue.
                foreach (var parentRel in parentRelations)
                {
                    var msg = $"Duplicate parent relation '{parentRel.Key}->{parentRel.Select(x => x.TargetUri).ToString(";")}' found ";
                    if (isRepair)
                    {
                        msg += " - removing last entry ...";
                        // Repair keeps the first relation of the group and removes the rest, so
                        // three Parent relations lose two. For each removed relation, the matching
                        // inverse on the target that points back at this item's source URI is
                        // removed too. The arrays are snapshots taken before these removals.
                        var relations = parentRel.Skip(1).ToArray();
                        foreach (var relationship in relations)
                        {
                            item.Relationships.Remove(relationship);
                            if (items.TryGetValue(relationship.GetTargetObjectId(), out var related))
                            {
                                var relatedRelations = related.Relationships
                                    .Where(x => x.Type == relationship.Type.Inverse)
                                    .Where(x => x.TargetUri == relationship.SourceUri)
                                    .ToArray();
                                foreach (var relatedRelation in relatedRelations)
                                {
                                    related.Relationships.Remove(relatedRelation);
                                }
                            }
                        }
                    }

                    _logger.Warn(msg);
                    ++issueCount;
                }
            }

            // Check that all items have a valid parent
            _logger.Info("Validate: Unlinked objects ...");
            // Orphans are attached below the first index entry whose type is Project. Without one,
            // this whole section is skipped and counted as a single issue.
            var projectEntry = Index.Entries.FirstOrDefault(x => x.TypeId == TypeId.Project);
            if (projectEntry == null)
            {
                _logger.Warn("Project entry not found - skipping");
                ++issueCount;
            }
            else
            {
                // The project entry must also be among the loaded items; otherwise this indexer
                // throws KeyNotFoundException.
                var project = items[projectEntry.ObjectId];
                foreach (var entry in Index.Entries)
                {
                    items.TryGetValue(entry.ObjectId, out var item);
                    // Index entries with no loaded item are skipped, and so is the project entry
                    // itself.
                    if (item == null || entry.TypeId == TypeId.Project)
                    {
                        continue;
                    }

                    // Only the first Parent relation is checked; GatewayParent relations are not
                    // looked at in this step.
                    var itemParentRel = item.Relationships.FirstOrDefault(x => x.Type == RelationshipType.Parent);
                    if (itemParentRel != null && !Index.HasEntry(itemParentRel.GetTargetObjectId()))
                    {
                        var msg = $"{item.ObjectId}: non existing parent {itemParentRel.GetTargetObjectId()}";
                        if (isRepair)
                        {
                            msg += " - moving below project ...";
                            item.Relationships.Remove(itemParentRel);
                            // A parent missing from the index is replaced by a Parent relation to
                            // the project. The project gets a Children relation to the item unless
                            // it already has one, so the link stays two-way.
                            item.Relationships.Add(new SplxRelationship(item.Properties, RelationshipType.Parent, project.ObjectId));
                            if (project.Relationships.Where(x => x.Type == RelationshipType.Children).All(x => x.GetTargetObjectId() != item.ObjectId))
                            {
                                project.Relationships.Add(new SplxRelationship(project.Properties, RelationshipType.Children, item.ObjectId));
                            }
                        }

                        _logger.Warn(msg);
                        ++issueCount;
                    }
                    else if (itemParentRel == null)
                    {
                        // An item with no Parent relation at all is attached below the project in
                        // the same way.
                        var msg = $"{item.ObjectId}: unlinked item";
                        if (isRepair)
                        {
                            msg += " - moving below project ...";
                            item.Relationships.Add(new SplxRelationship(item.Properties, RelationshipType.Parent, project.ObjectId));
                            if (project.Relationships.Where(x => x.Type == RelationshipType.Children).All(x => x.GetTargetObjectId() != item.ObjectId))
                            {
                                project.Relationships.Add(new SplxRelationship(project.Properties, RelationshipType.Children, item.ObjectId));
                            }
                        }

                        _logger.Warn(msg);
                        ++issueCount;
                    }
                }
            }

            // Remove objects which are in the project package but not in the project index file
            _logger.Info("Validate: Garbage collect items ...");
            // Part URIs are copied to an array first because repair deletes parts inside the loop.
            // Any .xml part under /ProjectItems/ is checked, not only properties parts, so an
            // orphaned item with four parts counts four issues.
            foreach (var part in _package.GetParts().Select(x => x.Uri).ToArray())
            {
                var partStr = part.ToString();
                if (!partStr.StartsWith("/ProjectItems/") || !partStr.EndsWith(".xml"))
                {
                    continue;
                }

                var objectId = SplxProjectItem.GetObjectIdFromUri(part);
                if (Index.HasEntry(objectId))
                {
                    continue;
                }

                _logger?.Warn($"{partStr}: Garbage object");
                if (isRepair)
                {
                    DeletePart(part);
                    // Only the properties part maps to an entry in _items, so the cached item is
                    // dropped once per orphaned id. Remove(null) does nothing when no item was
                    // cached.
                    if (SplxProjectItem.IsValidPath(part))
                    {
                        var item = _items.FirstOrDefault(x => x.ObjectId == objectId);
                        _items.Remove(item);
                    }
                }

                ++issueCount;
            }

            // Repairs stay in memory until this Flush. Without repair nothing was changed, so
            // nothing is written.
            if (isRepair)
            {
                Flush();
            }

            _logger.Info($"Validate: {issueCount} issues found");
            // The count covers every issue found, including those that were repaired.
            return issueCount;
        }

        /// <summary>
        /// Checks one relationship and stops at the first problem, in this order: target absent
        /// from the index or the item map, relation to self, missing inverse, more than one
        /// inverse. It returns true when a problem was found.
        /// </summary>
        private bool HandleBidirectionalRelations(Dictionary<ObjectId, SplxProjectItem> items, SplxProjectItem sourceItem, SplxRelationship rel, bool isRepair)
        {
            // A target must be both in the index and among the loaded items. Repair drops the
            // relation from the source, which the caller tolerates because it loops over a copy.
            if (!Index.HasEntry(rel.GetTargetObjectId()) || !items.TryGetValue(rel.GetTargetObjectId(), out var targetItem))
            {
                var msg = $"{sourceItem}: Target item for relation {rel.GetTargetObjectId()} not found";
                if (isRepair)
                {
                    msg += " - removing relation ...";
                    sourceItem.Relationships.Remove(rel);
                }
                _logger.Warn(msg);
                return true;
            }

            // Verify no relation to self
            if (sourceItem.ObjectId == targetItem.ObjectId)
            {
                // A relation whose target is its own item is removed in repair mode.
                var msg = $"{sourceItem}: Relation to self found";
                if (isRepair)
                {
                    msg += " - removing ...";
                    sourceItem.Relationships.Remove(rel);
                }
                _logger.Warn(msg);
                return true;
            }

            // Verify the relationship is duplex
            var inverseRel = rel.Type.Inverse;
            // Searches the target for relations of the inverse type that point back at the source;
            // exactly one is expected.
            var inverseRels = targetItem.Relationships.Where(x => x.Type == inverseRel && x.GetTargetObjectId() == sourceItem.ObjectId).ToArray();
            if (inverseRels.Length == 0)
            {
                var msg = $"{targetItem.ObjectId}: Missing {inverseRel} relation to {sourceItem.ObjectId}";
                if (isRepair)
                {
                    msg += " - adding relation ...";
                    // Repair creates the missing inverse on the target, pointing at the source
                    // item.
                    targetItem.Relationships.Add(new SplxRelationship(targetItem.Properties, inverseRel, sourceItem.ObjectId));
                }

                _logger.Warn(msg);
                return true;
            }

            if (inverseRels.Length > 1)
            {
                var msg = $"{targetItem.ObjectId}: Too many {inverseRel} relations ({inverseRels.Length}) to {sourceItem.ObjectId}";
                if (isRepair)
                {
                    msg += " - removing all but one ...";
                    // Keeps the first inverse in list order and removes the others, so three found
                    // leaves one.
                    foreach (var relationship in inverseRels.Skip(1))
                    {
                        targetItem.Relationships.Remove(relationship);
                    }
                }

                _logger.Warn(msg);
                return true;
            }

            return false;
        }
    }
}
