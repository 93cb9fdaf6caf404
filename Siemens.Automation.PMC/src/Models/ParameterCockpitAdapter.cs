/*
 * Groups parameter entries by category key and keeps a parallel list of category rows.
 * AddOrUpdateItem either inserts a new entry, placed after a named predecessor when one is given,
 * or refreshes an existing entry's values and re-marks its category. RemoveItem deletes an entry
 * and drops its category once the category is empty. The flags report whether any entry's online
 * value differs from its project value.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Models
{
    public class ParameterCockpitAdapter
    {
        private readonly List<ParameterCategoryEntry> _categories = new();
        private readonly Dictionary<string, List<ParameterEntry>> _entries = new();

        public Dictionary<string, List<ParameterEntry>> Entries => _entries;

        public IList<ParameterCategoryEntry> Categories => _categories;

        /// <summary>
        /// ParameterEntry.OnlineValue is empty unless it differs from the project value, so this is
        /// true when any entry differs.
        /// </summary>
        public bool IsDifference => _entries.Any(x => x.Value.Any(y => y.OnlineValue.IsNotNullOrEmpty()));

        public bool IsDifferenceToWrite => _entries.Any(x =>
            x.Value.Any(y =>
                y.OnlineValue.IsNotNullOrEmpty() && !y.IsReadonly));

        public IEnumerable<string> Items => _entries.SelectMany(x => x.Value).Select(x => x.Name);

        public void AddOrUpdateItem(ParameterDataItem dataItem)
        {
            // A name is matched across all categories, but UpdateItem searches only the item's own
            // category.
            if (_entries.Any(x => x.Value.Any(y => y.Name == dataItem.Name)))
            {
                UpdateItem(dataItem);
            }
            else
            {
                AddItem(dataItem);
            }
        }

        public void RemoveItem(string name)
        {
            var entry = _entries.SelectMany(x => x.Value).FirstOrDefault(x => x.Name == name);
            if (entry == null)
            {
                return;
            }

            var category = _entries.First( x => x.Value.Contains(entry) );
            category.Value.Remove(entry);

            // Removing the last entry of a category removes both its dictionary key and its
            // category row, keeping the two collections aligned.
            if (category.Value.Count == 0)
            {
                _entries.Remove(category.Key);
                var categoryEntry = _categories.FirstOrDefault(x => x.CategoryKey == category.Key);
                if (categoryEntry == null)
                {
                    return;
                }

                _categories.Remove(categoryEntry);
            }
        }

        public (string displayText, string description, string projectValue, string onlineValue, bool isReadonly,
            IParameterSetItem parameterSetItem) GetParameterDetails(int groupNr, int childNr)
        {
            // Groups and children are indexed in dictionary enumeration order. Indices at or
            // beyond the counts return empty strings, false and null.
            if (groupNr < _entries.Count)
            {
                if (childNr < _entries.ElementAt(groupNr).Value.Count)
                {
                    var item = _entries.ElementAt(groupNr).Value.ElementAt(childNr);

                    return (item.DisplayText, item.Description, item.ProjectValue, item.OnlineValue, item.IsReadonly,
                        item.ParameterSetItem);
                }
            }

            return (string.Empty, string.Empty, string.Empty, string.Empty, false, null);
        }

        private void AddItem(ParameterDataItem dataItem)
        {
            // The category row is added only when the key is first seen, so the category list
            // follows first-seen order.
            if (!_entries.ContainsKey(dataItem.CategoryKey))
            {
                _categories.Add(new ParameterCategoryEntry(dataItem));
            }

            var entryItem = new ParameterEntry(dataItem);

            // If LastPropertyName "B" sits at index 1, the new entry is inserted at index 2, right
            // after B. If the name is empty or not found, the entry goes at the end.
            var index = -1;
            if (dataItem.LastPropertyName.IsNotNullOrEmpty())
            {
                index = _entries.GetOrAdd(dataItem.CategoryKey, _ => new List<ParameterEntry>()).FindIndex(x => x.Name == dataItem.LastPropertyName);
            }

            if (index != -1)
            {
                _entries.GetOrAdd(dataItem.CategoryKey, _ => new List<ParameterEntry>()).Insert(index + 1, entryItem);
            }
            else
            {
                _entries.GetOrAdd(dataItem.CategoryKey, _ => new List<ParameterEntry>()).Add(entryItem);
            }
        }

        private void UpdateItem(ParameterDataItem dataItem)
        {
            var entryItem = _entries[dataItem.CategoryKey].First(x => x.Name == dataItem.Name);
            entryItem.ProjectValue = dataItem.ProjectValue;
            entryItem.OnlineValue = dataItem.OnlineValue;
            entryItem.IsReadonly = dataItem.IsReadOnly;

            var categoryEntry = _categories.Find(x => x.CategoryKey == dataItem.CategoryKey);
            // The category text gets a superscript asterisk in colour markup when any entry's
            // online value differs from its project value; otherwise the text is the plain key.
            var orange = _entries[dataItem.CategoryKey].Any(entry =>
                entry.OnlineValue.IsNotNullOrEmpty() && entry.OnlineValue != entry.ProjectValue);
            categoryEntry.CategoryText =
                orange ? $"{dataItem.CategoryKey}<sup><font color='#D51D5C'>*</font></sup>" : dataItem.CategoryKey;
        }
    }
}
