/*
 * Reads one element of a parameter set from XML and holds its layout within a compound (byte and
 * bit offset and count), its value and display formats, limits, defaults and read-only rules. Init
 * first fills the attributes that every kind shares. It then reads the xsi:type attribute to
 * choose where the layout and compound name come from for the BitCrumb, CompoundElement and Crumb
 * forms. The referenced Compound and DropDownList are kept as names and resolved lazily through
 * the owning ParameterSet's trees on first access. Each name setter discards the cached object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class CompoundElement : ParameterSetItem
    {
        /// <summary>
        /// Name read by Init or set through CompoundName; turned into _compound only when Compound
        /// is first read.
        /// </summary>
        private string _compoundName;
        private Compound _compound;
        private string _dropDownListName;
        private DropDownList _dropDownList;

        public bool Active { get; set; } = true;
        /// <summary>
        /// Looks the name up in ChannelTree first and falls back to PropertyTree, so a channel wins
        /// when both hold the name. A found compound is cached; a null result is not stored, so a
        /// missing name is looked up again on each access.
        /// </summary>
        public Compound Compound => _compound ?? (_compound = (ParameterSet.ChannelTree.Get<Compound>(_compoundName)
                                                               ?? ParameterSet.PropertyTree.Get<Compound>(_compoundName)));
        public string CompoundName
        {
            get => _compoundName;
            set
            {
                // Clearing the cache before storing the new name makes the next Compound read
                // resolve the new name instead of returning the old object.
                _compound = null;
                _compoundName = value;
            }
        }

        public ushort ByteOffset { get; set; }
        public ushort ByteCount { get; set; }
        public ushort BitOffset { get; set; }
        public ushort BitCount { get; set; }
        public string ConformanceExpression { get; set; }
        public DisplayFormat DisplayFormat { get; set; }
        public string Default { get; set; }
        public string DefaultExpression { get; set; }
        public uint GroupMask { get; set; }
        public ExtremeValue MinValue { get; set; }
        public string MinValueExpression { get; set; }
        public ExtremeValue MaxValue { get; set; }
        public string MaxValueExpression { get; set; }
        public bool ReadOnly { get; set; }
        public string[] ReadOnlyTags { get; set; }
        public TagExpression ReadOnlyTagExpression { get; set; }
        public string Unit { get; set; }
        public ValueFormat ValueFormat { get; set; }
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();
        public float ScaleFactor { get; set; } = 1;
        public int SourceId { get; set; } = -1;

        /// <summary>
        /// Resolved lazily from the parameter set's DropDownCollectionTree and cached once found;
        /// the DropDownListName setter clears the cache.
        /// </summary>
        public DropDownList DropDownList => _dropDownList ?? (_dropDownList = ParameterSet.DropDownCollectionTree.Get<DropDownList>(_dropDownListName));
        public string DropDownListName
        {
            get => _dropDownListName;
            set
            {
                _dropDownList = null;
                _dropDownListName = value;
            }
        }

        /// <summary>
        /// Starts ByteCount and BitOffset at ushort.MaxValue, the same values Init uses when a
        /// CompoundElement entry omits them; an entry with any other xsi:type keeps these.
        /// </summary>
        public CompoundElement()
        {
            ByteCount = ushort.MaxValue;
            BitOffset = ushort.MaxValue;
        }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            // ValueFormat comes from FormatType when that yields a known format, otherwise from
            // Format with 0 passed as the second argument; the CompoundElement case below replaces
            // it again.
            ValueFormat = ConvertFormatTypeToValueFormat(elementItem.GetAttributeValue("FormatType"));

            if (ValueFormat == ValueFormat.Undefined)
            {
                ValueFormat = ConvertFormatToValueFormat(elementItem.GetAttributeValue("Format"), 0);
            }

            Active = elementItem.GetAttributeValue("Active", true);
            ConformanceExpression = elementItem.GetAttributeValue("ConformanceExpression");
            Default = StaticStringFactory.Get(elementItem.GetAttributeValue("Default"));
            DefaultExpression = elementItem.GetAttributeValue("DefaultExpression");
            UniformNames = elementItem.GetAttributeValue("UniformNames").SplitTrim(";").ToArrayOrEmpty();
            GroupMask = elementItem.GetAttributeValue("GroupMask", 0u);
            // Scale is a power of ten: Scale="-2" gives 0.01, Scale="3" gives 1000, and a missing
            // Scale gives 10^0 = 1.
            ScaleFactor = (float)Math.Pow(10, elementItem.GetAttributeValue("Scale", 0));
            // MinValue falls back to "0" while MaxValue has no fallback. Both are built from the
            // ValueFormat and ScaleFactor known at this point, so they must stay after those are
            // set; the xsi:type switch below does not rebuild them.
            MinValue = new ExtremeValue(elementItem.GetAttributeValue("MinValue", "0"), ValueFormat, ScaleFactor);
            MinValueExpression = elementItem.GetAttributeValue("MinValueExpression");
            MaxValue = new ExtremeValue(elementItem.GetAttributeValue("MaxValue"), ValueFormat, ScaleFactor);
            MaxValueExpression = elementItem.GetAttributeValue("MaxValueExpression");
            ReadOnly = elementItem.GetAttributeValue("ReadOnly", false);
            // Empty entries are dropped, so "A;;B;" yields ["A", "B"].
            ReadOnlyTags = elementItem.GetAttributeValue("ReadOnlyTags").Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            ReadOnlyTagExpression = elementItem.GetAttributeValue("ReadOnlyTagExpression", default(TagExpression));
            SourceId = elementItem.GetAttributeValue("SourceID", -1);
            Unit = StaticStringFactory.Get(elementItem.GetAttributeValue("Unit"));
            // Written to the field rather than through DropDownListName, and read before the
            // switch because BitCrumb and Crumb pass whether it is non-empty into the display
            // format conversion.
            _dropDownListName = elementItem.GetAttributeValue("DropDownListName");

            // The XML Schema instance type decides which attributes hold the layout and the
            // compound name; for any other value, or none, the layout fields, compound name and
            // display format stay as they were.
            switch (elementItem.GetAttributeValue(XName.Get("type", "http://www.w3.org/2001/XMLSchema-instance")))
            {
                case "BitCrumb":
                    {
                        ByteOffset = elementItem.GetAttributeValue("ByteOffset", (ushort)0);
                        ByteCount = elementItem.GetAttributeValue("ByteCount", ushort.MaxValue);
                        // BitCrumb defaults BitOffset to 0, whereas the CompoundElement case
                        // defaults it to ushort.MaxValue.
                        BitOffset = elementItem.GetAttributeValue("BitOffset", (ushort)0);
                        BitCount = elementItem.GetAttributeValue("BitCount", (ushort)0);
                        _compoundName = elementItem.GetAttributeValue("CompoundStatusName");
                        // The compound is named by CompoundStatusName here, and the display format
                        // is converted from text, defaulting to "Scale", together with the
                        // dropdown flag.
                        DisplayFormat = ConvertDisplayFormatToDisplayFormat(elementItem.GetAttributeValue("DisplayFormat", "Scale"), !string.IsNullOrEmpty(_dropDownListName));
                        break;
                    }
                case "CompoundElement":
                    {
                        ByteOffset = elementItem.GetAttributeValue("ByteOffset", (ushort)0);
                        ByteCount = elementItem.GetAttributeValue("ByteCount", ushort.MaxValue);
                        BitOffset = elementItem.GetAttributeValue("BitOffset", ushort.MaxValue);
                        BitCount = elementItem.GetAttributeValue("BitCount", (ushort)0);
                        _compoundName = elementItem.GetAttributeValue("Compound");
                        // Parsed directly as an enum value with Text as fallback, without the
                        // dropdown check used by the other cases.
                        DisplayFormat = elementItem.GetAttributeValue("DisplayFormat", DisplayFormat.Text);
                        // Overrides the ValueFormat chosen from FormatType and Format above; a
                        // missing Format gives Undefined.
                        ValueFormat = elementItem.GetAttributeValue("Format", ValueFormat.Undefined);
                        break;
                    }
                case "Crumb":
                    {
                        // Crumb layout has no bit part: offset and count come from CrumbOffset and
                        // CrumbCount (count falling back to 0, not ushort.MaxValue), and BitOffset
                        // and BitCount are reset to their no-bit values.
                        ByteOffset = elementItem.GetAttributeValue("CrumbOffset", (ushort)0);
                        ByteCount = elementItem.GetAttributeValue("CrumbCount", (ushort)0);
                        BitOffset = ushort.MaxValue;
                        BitCount = 0;
                        _compoundName = elementItem.GetAttributeValue("CrumbProperty");
                        // The display format is derived from the Format attribute, not from
                        // DisplayFormat.
                        DisplayFormat = ConvertFormatToDisplayFormat(elementItem.GetAttributeValue("Format"), !string.IsNullOrEmpty(_dropDownListName));
                        break;
                    }
            }

            return this;
        }
    }
}
