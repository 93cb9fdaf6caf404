/*
 * Parameter set item listing the widgets of a default view. Init turns each child Widget element
 * into a nested Widget that holds its NameRef and its name and value Property pairs, both in
 * document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DefaultWidgetView : ParameterSetItem
	{
		public class Widget
		{
			public string NameRef { get; set; }
			public List<(string Name, string Value)> Properties { get; set; }

			public Widget(XElement widgetElement)
			{
				NameRef = widgetElement.GetAttributeValue("NameRef");
				// Each Property child becomes one pair, so duplicate names are kept as separate
				// entries.
				Properties = widgetElement.GetElements("Property").Select(x => (Name: x.GetAttributeValue("Name"), Value: x.GetAttributeValue("Value"))).ToList();
			}
		}

		public List<Widget> Widgets { get; set; }

		protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
		{
			base.Init(elementItem, context);
			Widgets = elementItem.GetElements("Widget").Select(x => new Widget(x)).ToList();

			return this;
		}
	}
}
