/*
 * Sets a data point's CanSend flag from a condition: the first If, And or Or child of the element,
 * or always true when there is none. If the owning item's data point is not found, nothing
 * happens; otherwise CanSend is overwritten on each evaluation, so it can be turned off as well as
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyCanSend
	{
		private readonly IParameterDependencyItem _item;

		internal ParameterDependencyIfExpression If { get; set; }

		private ParameterDependencyCanSend(IParameterDependencyItem item, XElement element)
		{
			_item = item;

			If = ParameterDependencyIfExpression.Create(item, element).First();
		}

		internal static ParameterDependencyCanSend Create(IParameterDependencyItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyCanSend(item, element);
			}
			return null;
		}

		internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade container)
		{
			var dataPointObject = await container.GetParameterSetItemAsync<IDataPoint>(_item.Name).ConfigureAwait(false);

			if (dataPointObject != null)
			{
				dataPointObject.CanSend = await If.EvaluateAsync(container).ConfigureAwait(false);
			}
		}

		internal IEnumerable<string> GetReferencedNames()
		{
			return If.GetReferencedNames();
		}
	}
}
