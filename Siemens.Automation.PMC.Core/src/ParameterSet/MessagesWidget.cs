/*
 * Widget for the "Messages" template. It reads a Rows count from the element's "Rows" attribute
 * during Init, with 10 given as the default value.
 */
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class MessagesWidget : Widget
    {
        public override string TemplateName => "Messages";

        public int Rows { get; set; }

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            // The base Init runs first so that the common item data is read before Rows.
            base.Init(elementItem, context);
            Rows = elementItem.GetAttributeValue("Rows", 10);
            return this;
        }
    }
}
