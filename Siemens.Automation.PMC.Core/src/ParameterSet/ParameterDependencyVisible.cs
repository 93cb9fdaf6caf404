/*
 * Drives an item's visibility from one condition parsed from the dependency XML. EvaluateAsync
 * looks the item up by name, evaluates the condition, writes Visible and returns true only when
 * the value changed.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencyVisible
    {
		private readonly IParameterDependencyItem _item;
        internal ParameterDependencyIfExpression If { get; set; }

        private ParameterDependencyVisible(IParameterDependencyItem item, XElement element)
        {
			_item = item;
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal static ParameterDependencyVisible Create(IParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencyVisible(item, element);
            }
            return null;
        }

        internal async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            // Fetching the item as an IParameterSetItem lets any item type that has a Visible flag
            // be driven, not only properties.
            var itemProperty = await device.GetParameterSetItemAsync<IParameterSetItem>(_item.Name).ConfigureAwait(false);
            var visible = await If.EvaluateAsync(device).ConfigureAwait(false);
            // Writing only on a difference keeps a true result equal to an actual change.
            if (itemProperty.Visible != visible)
            {
                itemProperty.Visible = visible;
                return true;
            }
            return false;
        }

        internal System.Collections.Generic.IEnumerable<string> GetReferencedNames()
        {
            return If.GetReferencedNames();
        }
    }
}
