/*
 * Holds a parameter set item whose value is built from other data points. Init reads its display
 * and value formats, unit, uniform names and the NameRef of each child DataPoint element. The
 * dropdown list named by DropDownListName is resolved lazily from the parameter set and cached
 * until the name changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class ComputedDataPoint : ParameterSetItem
	{
        private string _dropDownListName;
        private DropDownList _dropDownList;

        public DisplayFormat DisplayFormat { get; set; }

        /// <summary>
        /// A null lookup result is not cached, so an unresolved name is looked up again on each
        /// access.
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

        public string Unit { get; set; }
        public ValueFormat ValueFormat { get; set; }
        public List<string> DataPointNames { get; set; }
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            _dropDownListName = elementItem.GetAttributeValue("DropDownListName");
            // The dropdown name has to be read first because whether it is present feeds the
            // display format conversion.
            DisplayFormat = ConvertDisplayFormatToDisplayFormat(elementItem.GetAttributeValue("DisplayFormat", "Scale"), !string.IsNullOrEmpty(_dropDownListName));
            UniformNames = elementItem.GetAttributeValue("UniformNames").SplitTrim(";").ToArrayOrEmpty();
            Unit = StaticStringFactory.Get(elementItem.GetAttributeValue("Unit"));
            // A missing ValueFormat attribute gives Text here.
            ValueFormat = elementItem.GetAttributeValue("ValueFormat", ValueFormat.Text);
            // Names keep the document order of the child elements; with no children the list is
            // empty, not null.
            DataPointNames = elementItem.GetElements("DataPoint").Select(x => x.GetAttributeValue("NameRef")).ToList();

            return this;
        }
    }
}
