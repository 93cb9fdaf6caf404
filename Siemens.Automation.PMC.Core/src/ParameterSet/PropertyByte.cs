/*
 * Runs the base data point Init, then makes the item hidden and invisible with one register and
 * scale factor 1. Its value format comes from the FormatType attribute.
 */
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class PropertyByte : DataPoint
    {
        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);

            RegisterCount = 1;
            ScaleFactor = 1;
            Hidden = true;
            Visible = false;
            ValueFormat = ConvertFormatTypeToValueFormat(elementItem.GetAttributeValue("FormatType", ""));

            return this;
        }
    }
}
