using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// UniformEnumeration
    /// </summary>
    public class UniformEnumeration
    {
        /// <summary>
        /// name of UniformEnumeration defined by element Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// data type defined by element DataType
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// the entries listed in element UniformEnumeration
        /// </summary>
        public IReadOnlyCollection<UniformEnumerationEntry> Entries { get; set; }

        /// <summary>
        /// Create a instance with a given element in xml file.
        /// </summary>
        /// <param name="uniformEnumeration">A xml element</param>
        public UniformEnumeration(XElement uniformEnumeration)
        {
            Name = uniformEnumeration.GetElement("Name").GetValue(null);
            DataType = uniformEnumeration.GetElement("DataType").GetValue(null);
            Entries = uniformEnumeration.GetElements("Entry")
                .Select(x => new UniformEnumerationEntry(this, x)).ToArray();
        }
    }
}
