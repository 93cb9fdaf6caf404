/*
 * A parameter set property whose default, limits, read-only rules, unit and formats are read from
 * XML attributes in Init. Its drop-down list is looked up by name in the parameter set's drop-down
 * tree on first use. Init stores that name, so DropDownList returns null until Init has run.
 */
using System;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class Property : ParameterSetItem
    {
        private string _dropDownListName;
        private DropDownList _dropDownList;

        public string Default { get; set; }
        public string DefaultExpression { get; set; }
        public DisplayFormat DisplayFormat { get; set; }
        public ExtremeValue MinValue { get; set; }
        public ExtremeValue MaxValue { get; set; }
        public bool ReadOnly { get; set; }
        public string[] ReadOnlyTags { get; set; }
        public TagExpression ReadOnlyTagExpression { get; set; }
        public string Unit { get; set; }
        public ValueFormat ValueFormat { get; set; }

        public DropDownList DropDownList
        {
            get
            {
                // Looks up only while nothing is cached and a name is set. A failed lookup leaves
                // null, so the lookup is tried again on the next read.
                if (_dropDownList == null && _dropDownListName.IsNotNullOrEmpty())
                {
                    _dropDownList = ParameterSet.DropDownCollectionTree.Get<DropDownList>(_dropDownListName);
                }
                return _dropDownList;
            }
        }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);

            // Passing the text through StaticStringFactory gives equal default texts one shared
            // string instance.
            Default = StaticStringFactory.Get(elementItem.GetAttributeValue("Default", ""));
            DefaultExpression = elementItem.GetAttributeValue("DefaultExpression", "");
            // Missing limits become 0 for the minimum and NaN for the maximum.
            MinValue = new ExtremeValue(elementItem.GetAttributeValue("MinValue", 0f));
            MaxValue = new ExtremeValue(elementItem.GetAttributeValue("MaxValue", float.NaN));
            ReadOnly = elementItem.GetAttributeValue("ReadOnly", false);
            // Splitting on semicolons drops empty parts but does not trim, so "a;;b" gives two
            // tags, while " b" keeps its space.
            ReadOnlyTags = elementItem.GetAttributeValue("ReadOnlyTags", "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            ReadOnlyTagExpression = elementItem.GetAttributeValue<TagExpression>("ReadOnlyTagExpression", null);
            Unit = StaticStringFactory.Get(elementItem.GetAttributeValue("Unit", ""));


            _dropDownListName = elementItem.GetAttributeValue("DropDownListName", "");

            // The display format depends on whether a drop-down list name is set, which is why the
            // name is read first.
            DisplayFormat = ConvertFormatToDisplayFormat(elementItem.GetAttributeValue("Format", ""), _dropDownListName.IsNotNullOrEmpty());
            ValueFormat = ConvertFormatToValueFormat(elementItem.GetAttributeValue("Format", ""));

            return this;
        }
    }
}
