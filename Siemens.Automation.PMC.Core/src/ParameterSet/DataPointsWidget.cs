/*
 * Widget that shows several data points, whose names Init collects from the NameRef of each child
 * DataPoint element in document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DataPointsWidget : Widget
	{
		public List<string> DataPointNames { get; set; }

		protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
		{
			base.Init(elementItem, context);
			DataPointNames = elementItem.GetElements("DataPoint").Select(x => x.GetAttributeValue("NameRef")).ToList();

			return this;
		}
	}
}
