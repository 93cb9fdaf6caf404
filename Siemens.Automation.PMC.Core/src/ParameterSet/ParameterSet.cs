/*
 * Holds one loaded parameter set: eight item trees, firmware revision and version mapping data,
 * and per-language texts. OpenFromName finds the set among the assembly's embedded resources,
 * trying four name and packing variants in turn. Each variant parses the XML with XDocument and
 * fills the trees and mappings through the private Load. The text getters build a resource key
 * from the item name plus a suffix and fetch it from the cached language pack. They fall back to
 * English and then expand macros with the default IEC market.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    [DebuggerDisplay("{" + nameof(Name) + "}")]
    public class ParameterSet
    {
        /// <summary>
        /// Set only by the named constructor. AddText and the text getters use it to open and cache
        /// one pack per language.
        /// </summary>
        private readonly LanguagePacks _languagePacks;
        private ParameterSetItemTree _channelTree;
        private ParameterSetItemTree _cockpitTree;
        private ParameterSetItemTree _commandTree;
        private ParameterSetItemTree _deviceCommandTree;
        private ParameterSetItemTree _dropDownTree;
        private ParameterSetItemTree _propertyTree;
        private ParameterSetItemTree _widgetTree;
        private ParameterSetItemTree _defaultWidgetViewTree;
        public string Name { get; }

        /// <summary>
        /// Every tree getter creates an empty tree bound to this set on first read when Load
        /// assigned none, so callers never get null. The private setters are used only by Load.
        /// </summary>
        public ParameterSetItemTree ChannelTree
        {
            get => _channelTree ?? (_channelTree = new ParameterSetItemTree(this));
            private set => _channelTree = value;
        }

        public ParameterSetItemTree CockpitTree
        {
            get => _cockpitTree ?? (_cockpitTree = new ParameterSetItemTree(this));
            private set => _cockpitTree = value;
        }

        public ParameterSetItemTree CommandTree
        {
            get => _commandTree ?? (_commandTree = new ParameterSetItemTree(this));
            private set => _commandTree = value;
        }

        public ParameterSetItemTree DeviceCommandTree
        {
            get => _deviceCommandTree ?? (_deviceCommandTree = new ParameterSetItemTree(this));
            private set => _deviceCommandTree = value;
        }

        public ParameterSetItemTree DropDownCollectionTree
        {
            get => _dropDownTree ?? (_dropDownTree = new ParameterSetItemTree(this));
            private set => _dropDownTree = value;
        }

        public ParameterSetItemTree PropertyTree
        {
            get => _propertyTree ?? (_propertyTree = new ParameterSetItemTree(this));
            private set => _propertyTree = value;
        }

        public ParameterSetItemTree WidgetTree
        {
            get => _widgetTree ?? (_widgetTree = new ParameterSetItemTree(this));
            private set => _widgetTree = value;
        }

        public ParameterSetItemTree DefaultWidgetViewTree
        {
            get => _defaultWidgetViewTree ?? (_defaultWidgetViewTree = new ParameterSetItemTree(this));
            private set => _defaultWidgetViewTree = value;
        }

        public SupportedFirmwareRevisions SupportedFirmwareRevisions { get; set; }

        public CopacabanaDataSetFirmwareMapping VersionMapping { get; set; }

        public CopacabanaDataSetFirmwareMapping ComponentVersionMapping { get; set; }

        /// <summary>
        /// Leaves Name null and creates no LanguagePacks, unlike the named constructor.
        /// </summary>
        public ParameterSet()
        {
        }

        /// <summary>
        /// The assembly and name go to LanguagePacks, which opens each language's resources only
        /// when first requested.
        /// </summary>
        public ParameterSet(string name="", Assembly assembly=null)
        {
            Name = name;
            _languagePacks = new LanguagePacks(assembly, name);
        }

        /// <summary>
        /// Parses the string with an empty set name and no assembly. A null context is replaced by
        /// a DefaultParameterSetLoadContext inside Load.
        /// </summary>
        public static ParameterSet Load(string xml, IParameterSetLoadContext context=null)
        {
            return Load(XDocument.Parse(xml), "", null, context);
        }
        
        /// <summary>
        /// Tries in order: zipped "&lt;name&gt;.gen.xml", zipped "&lt;name&gt;.xml", unzipped
        /// "&lt;name&gt;.gen.xml", then unzipped "&lt;name&gt;.xml". The helpers receive null as
        /// their last argument, and a null result moves on to the next attempt. When all four give
        /// null, FileNotFoundException is thrown.
        /// </summary>
        public static ParameterSet OpenFromName(string parameterSetName, Assembly resourceAssembly)
        {
            var ps = OpenZipped(parameterSetName, resourceAssembly, ".gen");

            if (ps == null)
            {
                ps = OpenZipped(parameterSetName, resourceAssembly, "");
            }

            if (ps == null)
            {
                ps = OpenUnzipped(parameterSetName, resourceAssembly, ".gen");
            }

            if (ps == null)
            {
                ps = OpenUnzipped(parameterSetName, resourceAssembly, "");
            }

            if (ps == null)
            {
                throw new FileNotFoundException("Parameterset " + parameterSetName+" not found in "+resourceAssembly.FullName);
            }

            return ps;
        }

        /// <summary>
        /// Stores the value under "&lt;item&gt;_Text" in the pack for that language, which is the
        /// same key GetText reads.
        /// </summary>
        public void AddText(string parameterSetItemName, string value, Language language)
        {
            _languagePacks.Get(language).Add(parameterSetItemName + "_Text", value);
        }
        /// <summary>
        /// Tries the requested language, then English when the result is null or empty. Both
        /// lookups use the Empty strategy, so unlike GetText it never uses Mark.
        /// </summary>
        public string GetAbbreviation(string parameterSetItemName, Language language)
        {
            var s = GetResourceText(parameterSetItemName, "_Abbreviation", language, LanguagePack.ResourceNotExistsStrategy.Empty);

            if (s.IsNullOrEmpty() && language != Language.EN)
            {
                s = GetResourceText(parameterSetItemName, "_Abbreviation", Language.EN, LanguagePack.ResourceNotExistsStrategy.Empty);
            }

            return s;
        }

        /// <summary>
        /// Same fallback as GetAbbreviation, but using the "_Description" suffix.
        /// </summary>
        public string GetDescription(string parameterSetItemName, Language language)
        {
            var s = GetResourceText(parameterSetItemName, "_Description", language, LanguagePack.ResourceNotExistsStrategy.Empty);

            if (s.IsNullOrEmpty() && language != Language.EN)
            {
                s = GetResourceText(parameterSetItemName, "_Description", Language.EN, LanguagePack.ResourceNotExistsStrategy.Empty);
            }

            return s;
        }

        /// <summary>
        /// For example, a German request with no German text falls back to English. English is
        /// looked up with the Mark strategy, so a key missing in both languages gets whatever Mark
        /// produces. An English request goes straight to that Mark lookup.
        /// </summary>
        public string GetText(string parameterSetItemName, Language language)
        {
            //Language or English. If not found, Mark. 
            var l = language;

            if (l != Language.EN)
            {
                var s = GetResourceText(parameterSetItemName, "_Text", l, LanguagePack.ResourceNotExistsStrategy.Empty);

                if (s.IsNotNullOrEmpty())
                {
                    return s;
                }

                l = Language.EN;
            }

            var s2 = GetResourceText(parameterSetItemName, "_Text", l, LanguagePack.ResourceNotExistsStrategy.Mark);

            return s2;
        }

        /// <summary>
        /// For example, "Voltage" plus "_Text" gives the key "Voltage_Text". Expand uses its
        /// default Market.IEC, so "{a}" in the text becomes "L1".
        /// </summary>
        private string GetResourceText(string parameterSetItemName, string suffix, Language language, LanguagePack.ResourceNotExistsStrategy strategy)
        {
            var key = parameterSetItemName + suffix;

            var s = _languagePacks.Get(language).Get(key, strategy);

            return Macros.Expand(s);
        }

        #region Load ParameterSet

        /// <summary>
        /// Firmware data is read through GetElement and the trees through Element, all taken from
        /// the root "ParameterSet" element. DropDownCollectionTree comes from the "DropDownTree"
        /// element, and ComponentVersionMapping from "CopacabanaDataSetFirmwareMappingComponent1".
        /// Every tree gets the same load context, starting with PropertyTree.
        /// </summary>
        private static ParameterSet Load(XDocument xml, string parameterSetName, Assembly assembly=null, IParameterSetLoadContext context=null)
        {
            var parameterSet = new ParameterSet(parameterSetName, assembly);

            var elementParameterSet = xml.Element("ParameterSet");
            var loadContext = context ?? new DefaultParameterSetLoadContext(parameterSetName);

            parameterSet.SupportedFirmwareRevisions = SupportedFirmwareRevisions.Load(elementParameterSet.GetElement("SupportedFirmwareRevisions"));
            parameterSet.VersionMapping = CopacabanaDataSetFirmwareMapping.Load(elementParameterSet.GetElement("CopacabanaDataSetFirmwareMapping"));
            parameterSet.ComponentVersionMapping = CopacabanaDataSetFirmwareMapping.Load(elementParameterSet.GetElement("CopacabanaDataSetFirmwareMappingComponent1"));
            parameterSet.PropertyTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("PropertyTree"), loadContext);
            parameterSet.ChannelTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("ChannelTree"), loadContext);
            parameterSet.CommandTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("CommandTree"), loadContext);
            parameterSet.DropDownCollectionTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("DropDownTree"), loadContext);
            parameterSet.DeviceCommandTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("DeviceCommandTree"), loadContext);
            parameterSet.WidgetTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("WidgetTree"), loadContext);
            parameterSet.DefaultWidgetViewTree = ParameterSetItemTree.Load(parameterSet, elementParameterSet.Element("DefaultWidgetViewTree"), loadContext);
            return parameterSet;
        }

        private static ParameterSet OpenUnzipped(string parameterSetName, Assembly assembly, string suffix)
        {
            // The stream is parsed by XDocument.Load inside the callback, then passed to Load with
            // the set name and assembly for later language lookups.
            return assembly.DoOnManifestResourceStreamEndsWith(parameterSetName + suffix + ".xml", s => Load(XDocument.Load(s), parameterSetName, assembly), null);
        }

        private static ParameterSet OpenZipped(string parameterSetName, Assembly assembly, string suffix)
        {
            // Same as OpenUnzipped but through the zipped resource helper. The search pattern is
            // name plus suffix plus ".xml".
            return assembly.DoOnZippedManifestResourceStreamEndsWith(parameterSetName + suffix + ".xml", s => Load(XDocument.Load(s), parameterSetName, assembly), null);
        }
        #endregion
    }
}
