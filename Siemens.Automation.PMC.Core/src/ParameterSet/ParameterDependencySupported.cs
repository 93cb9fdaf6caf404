/*
 * Ties a data point's visibility and activity to one condition parsed from the dependency XML. If
 * no data point is found under the item's name, EvaluateAsync returns false without evaluating
 * anything. Otherwise it sets Active on every call and returns true only when Visible changes.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencySupported
    {
        private readonly IParameterDependencyItem m_Item;
        internal ParameterDependencyIfExpression If { get; set; }

        private ParameterDependencySupported(IParameterDependencyItem item, XElement element)
        {
            m_Item = item;
            // First throws if the element yields no expression.
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal static ParameterDependencySupported Create(IParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencySupported(item, element);
            }
            return null;
        }

        internal async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            var dataPoint = await device.GetParameterSetItemAsync<IDataPoint>(m_Item.Name).ConfigureAwait(false);
            if (dataPoint != null)
            {
                var visible = await If.EvaluateAsync(device).ConfigureAwait(false);
                // Active is written unconditionally and never affects the return value; only a
                // change of Visible is reported.
                dataPoint.Active = visible;
                if (dataPoint.Visible != visible)
                {
                    dataPoint.Visible = visible;
                    return true;
                }
            }
            return false;
        }

        internal System.Collections.Generic.IEnumerable<string> GetReferencedNames()
        {
            return If.GetReferencedNames();
        }
    }
}
