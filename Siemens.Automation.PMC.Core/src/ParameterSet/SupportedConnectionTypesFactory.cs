/*
 * Turns a SupportedConnectionTypes attribute into a set of integer network type values. Each
 * semicolon-separated name is looked up in the document's NetworkTypeList drop-down, which maps
 * Name to ValueMember. Both that map and each resulting set are cached per parameter set Name, so
 * every caller with the same input receives the same HashSet instance. Clear drops both caches.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Can give static reference to the same collection, if has been seen before.
    /// </summary>
    internal static class SupportedConnectionTypesFactory
    {
        /// <summary>
        /// Returned to every caller that has no connection types, so it is one shared instance.
        /// </summary>
        internal static readonly HashSet<int> Empty = new HashSet<int>();
        /// <summary>
        /// Maps a parameter set name to its NetworkTypeList, from item Name to ValueMember.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Dictionary<string, int>> _networkTypeLists = new ConcurrentDictionary<string, Dictionary<string, int>>();
        /// <summary>
        /// Maps a parameter set name, then the raw attribute text, to the set built from it.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, HashSet<int>>> _values = new ConcurrentDictionary<string, ConcurrentDictionary<string, HashSet<int>>>();

        /// <summary>
        /// Clears the current state. No further model class shall be loaded after.
        /// </summary>
        internal static void Clear()
        {
            _networkTypeLists.Clear();
            _values.Clear();
        }

        internal static HashSet<int> Get(XElement elementItem)
        {
            // A missing or empty attribute returns Empty before the document is read.
            var supportedConnectionTypesValueString = elementItem.GetAttributeValue<string>("SupportedConnectionTypes", null);
            if (supportedConnectionTypesValueString.IsNullOrEmpty())
            {
                return Empty;
            }

            // The caches are keyed by this Name, so documents with the same parameter set name
            // share one network type map.
            var elementParameterSet = elementItem.Document.GetElement("ParameterSet");
            var parameterSetName = elementParameterSet.GetAttributeValue("Name", "");

            // Built only on the first request for a parameter set name, from the Item children of
            // the drop-down named NetworkTypeList.
            var networkTypeList = _networkTypeLists.GetOrAdd(parameterSetName,
                name => elementItem.Document.XPathSelectElement("/ParameterSet/DropDownTree/Item[@Name='NetworkTypeList']").GetElements("Item").ToDictionary(x => x.GetAttributeValue("Name", ""), x => x.GetAttributeValue("ValueMember", 0)));

            // With no network types defined, no name can be mapped, so the result is Empty.
            if (networkTypeList.Count == 0)
            {
                return Empty;
            }

            // The inner dictionary caches per attribute text, so "A;B" is split and mapped once
            // per parameter set name, and each name is read from the map by indexer.
            return _values
                .GetOrAdd(parameterSetName, new ConcurrentDictionary<string, HashSet<int>>())
                .GetOrAdd(supportedConnectionTypesValueString,
                    x => x.SplitTrim(";").ToHashSetSafe(y => networkTypeList[y]));
        }
    }
}
