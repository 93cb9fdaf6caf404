/*
 * Indexes a tree of parameter set items by name, compare id, uniform name, mnemonic and source id.
 * Load sizes the indexes by counting Item elements in the XML, then loads each top-level Item and
 * passes it to Add. Add records parent-less items as roots and recursively walks the item and its
 * descendants into every lookup dictionary, setting each item's ItemTree to this tree. String keys
 * compare case-insensitively, and text lookups are forwarded to the owning ParameterSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class ParameterSetItemTree : IEnumerable<ParameterSetItem>
    {
        private readonly ParameterSet _parameterSet;
        private readonly List<ParameterSetItem> _rootItems;
        /// <summary>
        /// Keyed by item name and holding every item at every depth. Its values are what Count and
        /// enumeration use.
        /// </summary>
        private readonly Dictionary<string, ParameterSetItem> _allItems;
        /// <summary>
        /// The first item registered for a compare id keeps it, and later items with the same id
        /// are not indexed.
        /// </summary>
        private readonly Dictionary<string, ParameterSetItem> _allItemsByCompareId;
        /// <summary>
        /// Several items may share a uniform name, so each entry holds one item or several.
        /// </summary>
        private readonly Dictionary<string, ObjectOrArray<ParameterSetItem>> _allItemsByUniformName;
        private readonly Dictionary<string, ParameterSetItem> _allItemsByMnemonic;
        private readonly Dictionary<int, ParameterSetItem> _allItemsBySourceId;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get { return _allItems.Count; }
        }

        public int CountOfCompareIds
        {
            get { return _allItemsByCompareId.Count; }
        }

        public int CountOfUniformNames
        {
            get
            {
                // Counts item entries, not distinct names: uniform name A on two items plus B on
                // one item gives 3.
                return _allItemsByUniformName.Values.Aggregate(0, (i, x) => i + x.Count);
            }
        }

        public int CountOfMnemonics
        {
            get { return _allItemsByMnemonic.Count; }
        }

        public int CountOfSourceIds
        {
            get { return _allItemsBySourceId.Count; }
        }

        public ParameterSet ParameterSet
        {
            get { return _parameterSet; }
        }

        /// <summary>
        /// Starts with empty indexes, and items arrive only through later Add or AddUnique calls.
        /// </summary>
        public ParameterSetItemTree(ParameterSet parameterSet)
            : this(parameterSet, (XElement)null)
        {
            _parameterSet = parameterSet;
        }

        /// <summary>
        /// The XPath counts only set initial capacities; no items are created from the XML here.
        /// </summary>
        private ParameterSetItemTree(ParameterSet parameterSet, XElement elementTree)
        {
            _parameterSet = parameterSet;

            var countItems = 0;
            var countItemsAll = 0;
            var countUniformNames = 0;
            var countMnemonics = 0;
            var countSourceIds = 0;

            if (elementTree != null)
            {
                // Counts direct Item children only, which are the top-level items Load adds as
                // roots.
                countItems = Convert.ToInt32(elementTree.XPathEvaluate("count(./Item)"));
                // Counts all descendant Item elements plus one, used as capacity for both the name
                // and compare id indexes.
                countItemsAll = Convert.ToInt32(elementTree.XPathEvaluate("count(.//Item)")) + 1;
                countUniformNames = Convert.ToInt32(elementTree.XPathEvaluate("count(.//Item[@UniformNames])"));
                countMnemonics = Convert.ToInt32(elementTree.XPathEvaluate("count(.//Item[@Mnemonic])"));
                countSourceIds = Convert.ToInt32(elementTree.XPathEvaluate("count(.//Item[@SourceID])"));
            }

            _rootItems = new List<ParameterSetItem>(countItems);
            _allItems = new Dictionary<string, ParameterSetItem>(countItemsAll, StringComparer.OrdinalIgnoreCase);
            _allItemsByCompareId = new Dictionary<string, ParameterSetItem>(countItemsAll, StringComparer.OrdinalIgnoreCase);
            _allItemsByUniformName = new Dictionary<string, ObjectOrArray<ParameterSetItem>>(countUniformNames, StringComparer.OrdinalIgnoreCase);
            _allItemsByMnemonic = new Dictionary<string, ParameterSetItem>(countMnemonics, StringComparer.OrdinalIgnoreCase);
            _allItemsBySourceId = new Dictionary<int, ParameterSetItem>(countSourceIds);
        }

        /// <summary>
        /// A null elementTree gives an empty tree. Each top-level Item is loaded with a null
        /// parent, so Add records it as a root, and its children are indexed by the recursion in
        /// AddAll.
        /// </summary>
        public static ParameterSetItemTree Load(ParameterSet parameterSet, XElement elementTree, IParameterSetLoadContext context)
        {
            var list = new ParameterSetItemTree(parameterSet, elementTree);

            if (elementTree != null)
            {
                foreach (var elementItem in elementTree.Elements("Item"))
                {
                    list.Add(ParameterSetItem.Load(elementItem, null, context));
                }
            }

            return list;
        }

        /// <summary>
        /// Yields every registered item at every depth, not just the roots.
        /// </summary>
        public IEnumerator<ParameterSetItem> GetEnumerator()
        {
            return GetAllItems().GetEnumerator();
        }

        /// <summary>
        /// Throws from the name index when the item or any descendant has a name already present.
        /// </summary>
        public void Add(ParameterSetItem item)
        {
            AddRoot(item);
            AddAll(item, null);
        }

        /// <summary>
        /// Before each item in the subtree is keyed, a name already in use is replaced with
        /// NameFactory's unique variant, so name clashes are renamed instead of rejected.
        /// </summary>
        public void AddUnique(ParameterSetItem item)
        {
            AddRoot(item);
            AddAll(item,
                parameterSetItem =>
                {
                    if (_allItems.ContainsKey(parameterSetItem.Name))
                    {
                        parameterSetItem.Name = NameFactory.Create<ParameterSetItem>(_allItems).MakeUnique(parameterSetItem.Name);
                    }
                });
        }

        public ParameterSetItem Get(string name)
        {
            ParameterSetItem result = null;
            // Null or empty names return null without reaching the dictionary, which would reject
            // a null key.
            if (name.IsNotNullOrEmpty())
            {
                _allItems.TryGetValue(name, out result);
            }
            return result;
        }

        public T Get<T>(string name) where T : class
        {
            // Returns null both when the name is unknown and when the item is not a T.
            return Get(name) as T;
        }

        public IEnumerable<ParameterSetItem> GetAllItems()
        {
            return _allItems.Values;
        }

        public IEnumerable<T> GetAllItems<T>()
        {
            return _allItems.Values.OfType<T>();
        }

        public IEnumerable<ParameterSetItem> GetRootItems()
        {
            return _rootItems;
        }

        public T GetByCompareId<T>(string compareId) where T : class
        {
            ParameterSetItem result = null;
            if (compareId.IsNotNullOrEmpty())
            {
                _allItemsByCompareId.TryGetValue(compareId, out result);
            }
            return result as T;
        }

        public ObjectOrArray<ParameterSetItem> GetByUniformName(string uniformName)
        {
            // Unknown, null or empty names give the shared Empty value rather than null.
            if (uniformName.IsNotNullOrEmpty() && _allItemsByUniformName.TryGetValue(uniformName, out var result))
            {
                return result;
            }
            return ObjectOrArray<ParameterSetItem>.Empty;
        }

        public T GetByMnemonic<T>(string mnemonic) where T : class
        {
            ParameterSetItem result = null;
            if (mnemonic.IsNotNullOrEmpty())
            {
                _allItemsByMnemonic.TryGetValue(mnemonic, out result);
            }
            return result as T;
        }

        public T GetBySourceId<T>(int sourceId) where T : class
        {
            // No guard is needed for an int key. Because -1 is never indexed, asking for -1 always
            // returns null.
            _allItemsBySourceId.TryGetValue(sourceId, out var result);
            return result as T;
        }

        public string GetAbbreviation(string name, CultureInfo culture = null)
        {
            // Without a culture English is used; otherwise the language is looked up by the
            // culture name, such as de-DE.
            var language = culture != null ? Languages.Instance.GetLanguage(culture.Name) : Language.EN;

            return GetAbbreviation(name, language);
        }

        public string GetAbbreviation(string name, Language language)
        {
            return _parameterSet.GetAbbreviation(name, language);
        }

        public string GetDescription(string name, CultureInfo culture = null)
        {
            var language = culture != null ? Languages.Instance.GetLanguage(culture.Name) : Language.EN;

            return GetDescription(name, language);
        }

        public string GetDescription(string name, Language language)
        {
            return _parameterSet.GetDescription(name, language);
        }

        public string GetText(string name, CultureInfo culture = null)
        {
            var language = culture != null ? Languages.Instance.GetLanguage(culture.Name) : Language.EN;

            return GetText(name, language);
        }

        public string GetText(string name, Language language)
        {
            return _parameterSet.GetText(name, language);
        }

        private void AddRoot(ParameterSetItem item)
        {
            // Only the item passed in is tested, and descendants reached through AddAll are never
            // added as roots.
            if (item.Parent == null)
            {
                _rootItems.Add(item);
            }
        }

        private void AddAll(ParameterSetItem item, Action<ParameterSetItem> onAdd)
        {
            // Runs first so that a name changed by AddUnique is the one used as the key below.
            onAdd?.Invoke(item);

            item.ItemTree = this;
            // Dictionary.Add throws ArgumentException on a duplicate name. Items of this call that
            // were added earlier stay indexed.
            _allItems.Add(item.Name, item);

            void AddCompareId(string compareId)
            {
                if (compareId.IsNotNullOrEmpty() && !_allItemsByCompareId.ContainsKey(compareId))
                {
                    _allItemsByCompareId.Add(compareId, item);
                }
            }

            void AddUniformName(string uniformName)
            {
                if (uniformName.IsNotNullOrEmpty())
                {
                    // A uniform name may refer to multiple parameter set items.

                    if (_allItemsByUniformName.TryGetValue(uniformName, out var uniformNameItems))
                    {
                        // Replaces the entry with one holding the existing items plus this one.
                        // For example, a second item named SPEED turns a one-item entry into a
                        // two-item entry.
                        _allItemsByUniformName[uniformName] = new ObjectOrArray<ParameterSetItem>(uniformNameItems, item);
                    }
                    else
                    {
                        _allItemsByUniformName.Add(uniformName, new ObjectOrArray<ParameterSetItem>(item));
                    }
                }
            }

            void AddMnemonic(string mnemonic)
            {
                if (mnemonic.IsNotNullOrEmpty())
                {
                    // Uses Add, so a second item with the same mnemonic throws.
                    _allItemsByMnemonic.Add(mnemonic, item);
                }
            }

            void AddSourceId(int sourceId)
            {
                // -1 marks an item without a source id and is skipped.
                if (sourceId != -1)
                {
                    // Uses indexer assignment, so a later item with the same source id replaces
                    // the earlier one.
                    _allItemsBySourceId[sourceId] = item;
                }
            }

            AddCompareId(item.CompareId);

            // These are independent ifs, not else-if, so an item matching several of the types is
            // indexed once per match. Only DataPoint contributes a mnemonic, and ComputedDataPoint
            // and Widget add uniform names but no source id.
            if (item is DataPoint dataPoint)
            {
                foreach (var uniformName in dataPoint.UniformNames)
                {
                    AddUniformName(uniformName);
                }

                AddMnemonic(dataPoint.Mnemonic);
                AddSourceId(dataPoint.SourceId);
            }

            if (item is Command command)
            {
                foreach (var uniformName in command.UniformNames)
                {
                    AddUniformName(uniformName);
                }

                AddSourceId(command.SourceId);
            }

            if (item is CompoundElement compoundElement)
            {
                foreach (var uniformName in compoundElement.UniformNames)
                {
                    AddUniformName(uniformName);
                }

                AddSourceId(compoundElement.SourceId);
            }

            if (item is ComputedDataPoint computedDataPoint)
            {
                foreach (var uniformName in computedDataPoint.UniformNames)
                {
                    AddUniformName(uniformName);
                }
            }

            if (item is Widget widget)
            {
                foreach (var uniformName in widget.UniformNames)
                {
                    AddUniformName(uniformName);
                }
            }

            // Depth-first: each parent is indexed before its children. onAdd is passed down so
            // that AddUnique renames clashes at every level.
            foreach (var child in item)
            {
                AddAll(child, onAdd);
            }
        }
    }
}
