/*
 * Switches a data point's active state from a condition: the first If, And or Or child of the
 * element, or always true when there is none. Evaluation looks up the data point named by the
 * owning item and passes the condition's result to SetActive; if that data point is not found,
 * nothing happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyActive
	{
		private readonly IParameterDependencyItem _item;

		internal ParameterDependencyIfExpression If { get; set; }

		private ParameterDependencyActive(IParameterDependencyItem item, XElement element)
		{
			_item = item;

			If = ParameterDependencyIfExpression.Create(item, element).First();
		}

		internal static ParameterDependencyActive Create(ParameterDependencyItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyActive(item, element);
			}
			return null;
		}

		internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			var propertyObject = await device.GetParameterSetItemAsync<IDataPoint>(_item.Name).ConfigureAwait(false);

			if (propertyObject != null)
			{
				propertyObject.SetActive(await If.EvaluateAsync(device).ConfigureAwait(false));
			}
		}

		internal IEnumerable<string> GetReferencedNames()
		{
			return If.GetReferencedNames();
		}
	}
}
