/*
 * Wraps one entry of an enumeration read from XML, keeping its Name and Value and exposing English
 * and German text looked up from the UniformNames resources.
 */
using System.Globalization;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class UniformEnumerationEntry
    {
        public UniformEnumerationEntry(UniformEnumeration enumeration, XElement entry)
        {
            Name = entry.GetElement("Name").GetValue<string>();
            Value = entry.GetElement("Value").GetValue<string>();
            // The key joins the enumeration and entry names: enumeration Mode with entry Auto
            // gives Mode___Auto_Text.
            _resourceName = enumeration.Name + "___" + Name + "_Text";
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string EnText => Resources.UniformNames.ResourceManager.GetString(_resourceName, EnCulture);

        public string DeText => Resources.UniformNames.ResourceManager.GetString(_resourceName, DeCulture);

        private static readonly CultureInfo EnCulture = new CultureInfo("en-US");
        private static readonly CultureInfo DeCulture = new CultureInfo("de-DE");

        private readonly string _resourceName;

    }
}
