/*
 * Widget drawn with the Doughnut template that shows one data point, named by the DataPoint
 * attribute of its element rather than by child elements.
 */
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DoughnutWidget : Widget
	{
		public override string TemplateName => "Doughnut";
		public string DataPointName { get; set; }

		protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
		{
			base.Init(elementItem, context);
			DataPointName = elementItem.GetAttributeValue("DataPoint");

			return this;
		}
	}
}
