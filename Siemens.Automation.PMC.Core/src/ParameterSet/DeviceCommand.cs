/*
 * Parameter set item for a device command, located by register address and register count.
 */
using System.Xml.Linq;


namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DeviceCommand : ParameterSetItem
	{
        public ushort RegisterAddress { get; set; }
        public ushort RegisterCount { get; set; } = 2;

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            base.Init(elementItem, context);
            RegisterAddress = elementItem.GetAttributeValue("RegisterAddress", (ushort)0);
            // A missing RegisterCount gives 2, the same as the property's initial value.
            RegisterCount = elementItem.GetAttributeValue("RegisterCount", (ushort)2);

            return this;
        }
	}
}
