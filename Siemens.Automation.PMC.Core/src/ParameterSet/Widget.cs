/*
 * A parameter set item for a widget. Init reads its uniform names, column spans and icon from XML
 * attributes. Its UniformNames are indexed by ParameterSetItemTree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class Widget : ParameterSetItem
    {
        public ColSpan ColSpan { get; set; }
        public ColSpan MinColSpan { get; set; }
        public IReadOnlyCollection<string> UniformNames { get; set; } = Array.Empty<string>();
        public string Icon { get; set; }
        /// <summary>
        /// Overridable; ProjectWidget returns Project instead.
        /// </summary>
        public virtual string TemplateName
        {
            get { return "Widget"; }
        }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);

            // Without the attribute the upper-cased Name is used, so a widget named Speed gets the
            // uniform name SPEED.
            UniformNames = elementItem.GetAttributeValue<string>("UniformNames", Name.ToUpperInvariant()).SplitTrim(";").ToArrayOrEmpty();
            // Defaults to Cols6 for ColSpan and Cols2 for MinColSpan when the attributes are
            // missing.
            ColSpan = elementItem.GetAttributeValue<ColSpan>("ColSpan", ColSpan.Cols6);
            MinColSpan = elementItem.GetAttributeValue<ColSpan>("MinColSpan", ColSpan.Cols2);
            Icon = elementItem.GetAttributeValue("Icon", "");

            return this;
        }
    }
}
