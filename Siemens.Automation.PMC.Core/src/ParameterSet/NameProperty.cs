/*
 * Parameter set item whose Name is always forced to "Name" after base loading, whatever the base
 * read. It also parses read-only tags and an optional tag expression from attributes.
 */
using System;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class NameProperty : ParameterSetItem
    {
        public string[] ReadOnlyTags { get; set; }

        public TagExpression ReadOnlyTagExpression { get; set; }
        
        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            Name = "Name";
            // Splits on semicolons and drops empty entries, so "A;;B;" gives ["A","B"]. A missing
            // attribute gives an empty array.
            ReadOnlyTags = elementItem.GetAttributeValue("ReadOnlyTags", string.Empty).Split(new[]{";"},StringSplitOptions.RemoveEmptyEntries);
            ReadOnlyTagExpression = elementItem.GetAttributeValue<TagExpression>("ReadOnlyTagExpression", null);
            return this;
        }
    }
}
