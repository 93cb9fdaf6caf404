/*
 * Builds a case-insensitive catalogue of uniform names and enumerations from XML, by default from
 * the embedded resource whose name ends in UniformNames.xml. Names come from the Parameter,
 * Channels and Commands sections, in that order, and enumerations come from the Enumerations
 * section. Each name's category is recorded, so Exists accepts categories as well as names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class UniformNames : IEnumerable<UniformName>
    {
        private readonly Dictionary<string, UniformEnumeration> _uniformEnumerations =
            new Dictionary<string, UniformEnumeration>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Names from all three sections share one dictionary. The same name in two sections, or
        /// two names differing only in case, makes Dictionary.Add throw ArgumentException during
        /// loading.
        /// </summary>
        private readonly Dictionary<string, UniformName> _uniformNames =
            new Dictionary<string, UniformName>(StringComparer.OrdinalIgnoreCase);

        private readonly HashSet<string> _categories=new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private UniformNames(XDocument xml)
        {
            var uniformNamesXml = xml.GetElement("UniformNames");
            foreach (var parameter in uniformNamesXml.GetElement("Parameter").GetElements("UniformName"))
            {
                AddUniformName(parameter);
            }

            foreach (var channel in uniformNamesXml.GetElement("Channels").GetElements("UniformName"))
            {
                AddUniformName(channel);
            }

            foreach (var command in uniformNamesXml.GetElement("Commands").GetElements("UniformName"))
            {
                AddUniformName(command);
            }

            foreach (var enumeration in uniformNamesXml.GetElement("Enumerations").GetElements("Enumeration"))
            {
                AddEnumerationName(enumeration);
            }
        }

        public static UniformNames Load()
        {
            // The stream is disposed when the using block ends, after XDocument.Load has read it
            // into memory.
            using (var stream = typeof(UniformNames).Assembly.GetManifestResourceStreamEndsWith("UniformNames.xml"))
            {
                return Load(stream);
            }
        }

        public static UniformNames Load(Stream stream)
        {
            return Load(XDocument.Load(stream));
        }

        public static UniformNames Load(XDocument xml)
        {
            return new UniformNames(xml);
        }

        public IEnumerator<UniformName> GetEnumerator()
        {
            // Dictionary value order is not guaranteed, so enumeration need not follow the XML
            // order.
            return _uniformNames.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public UniformName Get(string name)
        {
            // TryGetValue leaves uniformName null for an unknown name, so Get returns null rather
            // than throwing.
            _uniformNames.TryGetValue(name, out var uniformName);
            return uniformName;
        }

        public bool Exists(string name)
        {
            // A category name passes Exists, yet Get returns null for it unless a uniform name has
            // the same text.
            return _uniformNames.ContainsKey(name) || _categories.Contains(name);
        }

        public IReadOnlyCollection<UniformEnumeration> Enumerations => _uniformEnumerations.Values;

        private void AddEnumerationName(XElement uniformEnumeration)
        {
            var ue = new UniformEnumeration(uniformEnumeration);
            // Duplicate enumeration names, compared ignoring case, throw here as well.
            _uniformEnumerations.Add(ue.Name, ue);
        }

        private void AddUniformName(XElement uniformName)
        {
            var un = new UniformName(uniformName);
            _uniformNames.Add(un.Name, un);
            if (!_categories.Contains(un.Category))
            {
                _categories.Add(un.Category);
            }
        }
    }
}
