/*
 * Keeps the project's index part, /Index.xml, which lists project items by id, name and type id in
 * a set order. Entries are read lazily: each public member first calls EnsureEntries, which runs
 * the base class's one-time load and fills both collections from the "H" elements under the
 * "Index" root. A dictionary serves lookups by ObjectId, and a parallel list holds the order that
 * GetXml writes, so adds and removals touch both. Changes set IsModified, which tells the base
 * Flush to rewrite the part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class IndexSplxContent : SplxContent
    {
        /// <summary>
        /// Keyed view of the same entry objects held in _orderedEntries; null means nothing has
        /// been loaded yet.
        /// </summary>
        private Dictionary<ObjectId, IndexSplxContentEntry> _entries = null;
        private List<IndexSplxContentEntry> _orderedEntries = null;

        public IReadOnlyCollection<IndexSplxContentEntry> Entries
        {
            get
            {
                EnsureEntries();
                // If loading produced no list, an empty one is created and kept, so callers get a
                // collection rather than null.
                return _orderedEntries ?? (_orderedEntries = new List<IndexSplxContentEntry>());
            }
        }

        public IndexSplxContent(SplxProject project)
            : base(project)
        { }

        public override Uri GetUri()
        {
            return new Uri("/Index.xml", UriKind.Relative);
        }

        public override XDocument GetXml()
        {
            return new XDocument(
                    new XElement(@"Index",
                        new XAttribute(@"version", "1.0"),
                        Entries.Select(x => new XElement("H",
                            new XAttribute(@"id", x.ObjectId.ToString()),
                            new XAttribute(@"name", x.Name),
                            new XAttribute(@"typeId", x.TypeId.ToString()))))
                );
        }

        protected override void LoadContent(XDocument xml)
        {
            // Entries already built in memory are left alone rather than replaced by the stored
            // content.
            if (_entries == null)
            {
                _entries = new Dictionary<ObjectId, IndexSplxContentEntry>(64);
                _orderedEntries = new List<IndexSplxContentEntry>(64);
                foreach (var elem in xml.GetElement("Index").GetElements("H"))
                {
                    var entry = new IndexSplxContentEntry(elem);
                    // Dictionary.Add throws if the stored index repeats an id.
                    _entries.Add(entry.ObjectId, entry);
                    _orderedEntries.Add(entry);
                }
            }
        }

        public void AddOrUpdate(IProjectItem item)
        {
            EnsureEntries();
            IndexSplxContentEntry entry;
            // For a known id, only the name is compared and copied; the type id of an existing
            // entry is not refreshed here.
            if (_entries.TryGetValue(item.ObjectId, out entry))
            {
                // update item
                if (entry.Name != item.Name)
                {
                    entry.Name = item.Name;
                    IsModified = true;
                }
            }
            else
            {
                // add new item
                var newEntry = new IndexSplxContentEntry(item);
                _entries.Add(item.ObjectId, newEntry);
                // New items go to the end of the order until UpdateOrder sorts them.
                _orderedEntries.Add(newEntry);
                IsModified = true;
            }
        }

        public IndexSplxContentEntry GetEntry(ObjectId objectId)
        {
            EnsureEntries();
            _entries.TryGetValue(objectId, out IndexSplxContentEntry entry);
            return entry;
        }

        public bool HasEntry(ObjectId objectId)
        {
            EnsureEntries();
            return _entries.ContainsKey(objectId);
        }

        public void Remove(ObjectId objectId)
        {
            EnsureEntries();
            if (_entries.TryGetValue(objectId, out IndexSplxContentEntry entry))
            {
                _entries.Remove(objectId);
                // The list finds the entry by reference, since it is the same object that was
                // taken from the dictionary.
                _orderedEntries.Remove(entry);
                IsModified = true;
            }
        }

        public void UpdateOrder(IProjectItems items)
        {
            // Items that items.IndexOf does not find sort by its returned value, which is -1 for
            // the usual IndexOf convention, so they land first. The sort is stable and keeps ties
            // in their old order. The entries are loaded first so the new order applies to them.
            EnsureEntries();
            _orderedEntries = _orderedEntries?.OrderBy(x => items.IndexOf(x.ObjectId)).ToList();
            IsModified = true;
        }

        private void EnsureEntries()
        {
            if (_entries == null)
            {
                LoadContent();
            }
        }
    }
}
