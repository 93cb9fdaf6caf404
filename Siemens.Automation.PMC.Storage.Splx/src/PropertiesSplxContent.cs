/*
 * Holds one project item's properties part: its type id and an ordered list of name/value pairs,
 * each value written as CDATA. The TypeId and Entries getters load the part on first use, and
 * LoadContent fills only fields that are still null, so a value set or replaced before loading is
 * kept. SetModifiedItemPartsAsync copies properties and links from a live item when its flags say
 * they changed, and the edit methods set IsModified only on a real change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class PropertiesSplxContent : SplxContent
    {
        private readonly ObjectId _objectId;
        /// <summary>
        /// Null until loaded or set; the getter reports TypeId.Empty when loading gives nothing.
        /// </summary>
        private TypeId? _typeId = null;
        private List<(string, string)> _entries = null;

        public TypeId TypeId
        {
            get
            {
                if (_typeId == null) LoadContent();
                return _typeId ?? TypeId.Empty;
            }
            set
            {
                // Assigning the current value leaves the part unmodified; assigning before any
                // load also keeps the later load from replacing it.
                if (_typeId != value)
                {
                    _typeId = value;
                    IsModified = true;
                }
            }
        }

        public IEnumerable<(string Key, string Value)> Entries
        {
            get
            {
                if (_entries == null) LoadContent();
                return _entries ?? (_entries = new List<(string, string)>());
            }
        }

        public PropertiesSplxContent(SplxProject project, ObjectId objectId)
            : base(project)
        {
            _objectId = objectId;
        }

        public static Uri GetUri(ObjectId objectId)
        {
            return new Uri($"/ProjectItems/{objectId}/Properties.xml", UriKind.Relative);
        }

        /// <summary>
        /// Only the suffix is checked, so any path ending in /Properties.xml passes whatever its
        /// folder or id.
        /// </summary>
        public static bool IsValidPath(Uri partPath)
        {
            return partPath.OriginalString.EndsWith(@"/Properties.xml");
        }

        public override Uri GetUri()
        {
            return GetUri(_objectId);
        }

        public override XDocument GetXml()
        {
            return new XDocument(
                    new XElement("ProjectItem",
                        new XAttribute("typeId", TypeId),
                        new XAttribute("version", "1.0"),
                        new XElement("Properties",
                        Entries?.Select(x =>
                            new XElement("Property", new XAttribute("n", x.Item1), new XCData(x.Item2)))))
            );
        }

        protected override void LoadContent(XDocument xml)
        {
            var projItemElem = xml.GetElement("ProjectItem");
            if (_typeId == null)
            {
                _typeId = projItemElem.GetAttributeValue("typeId", default(TypeId));
            }
            if (_entries == null)
            {
                var properties = projItemElem.GetElement("Properties");
                _entries = properties.GetElements("Property").Select(x => (x.GetAttributeValue("n", ""), x.GetValue())).ToList();
            }
        }

        public void RemoveEntry(string name)
        {
            // RemoveEntry and UpdateEntry read Entries first, so that _entries is loaded.
            _ = Entries;
            // Every entry with that name is removed, and IsModified is set only when at least one
            // was.
            if (_entries.RemoveAll(x => x.Item1 == name) > 0)
            {
                IsModified = true;
            }
        }

        public async Task SetModifiedItemPartsAsync(IProjectItem item)
        {
            // properties el.
            if (item is Siemens.Automation.PMC.Core.ParameterSet.IParameterSetContainer psc)
            {
                if (item.Flags.IsModifiedProperties)
                {
                    // The whole list is rebuilt from the item's storage items, each name paired
                    // with its value's storage string; because _entries is no longer null, a later
                    // load keeps this list.
                    _typeId = item.TypeId;
                    var props = await psc.GetPropertiesAsync().ConfigureAwait(false);
                    _entries = props.GetAllItems<Core.ParameterSet.IStorageItem>()
                        .Select(x => (((Core.ParameterSet.IParameterSetItem)x).Name, x.Value.ToStorageString())).ToList();
                    IsModified = true;
                }
            }

            // relationships
            if (item.Flags.IsModifiedLinks)
            {
                // Links are rebuilt from scratch, dropping those with an empty target id, and
                // IsRelModified makes Flush write the relationship set.
                Relationships.Clear();
                var links = await item.GetLinksAsync().ConfigureAwait(false);
                if (links != null)
                {
                    foreach (var link in links.GetLinks().Where(x => !x.TargetId.IsEmpty))
                    {
                        Relationships.Add(new SplxRelationship(this, link));
                    }
                }
                IsRelModified = true;
            }
        }

        public void UpdateEntry(string name, Func<string, string> updateValue)
        {
            _ = Entries;
            // FindIndex takes the first entry with that name; if there is none, updateValue is not
            // called and nothing changes.
            var idx = _entries.FindIndex(x => x.Item1 == name);
            if (idx != -1)
            {
                var (_, val) = _entries[idx];
                var newVal = updateValue(val);
                if (val != newVal)
                {
                    // Replacing at the same index keeps the property's position; e.g. with
                    // [("a","1"),("b","2")], UpdateEntry("b", v => v + "x") finds index 1 and puts
                    // ("b","2x") back there.
                    _entries.RemoveAt(idx);
                    _entries.Insert(idx, (name, newVal));
                    IsModified = true;
                }
            }
        }
    }
}
