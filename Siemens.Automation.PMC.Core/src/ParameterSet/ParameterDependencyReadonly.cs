/*
 * Drives a parameter's read-only flag from one condition parsed from the dependency XML. Create
 * returns null when the element is absent. EvaluateAsync looks up the property by the item's name,
 * evaluates the condition against the device and reports whether the flag changed.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencyReadonly
    {
        private readonly IParameterDependencyItem _item;
        internal ParameterDependencyIfExpression If { get; set; }

        private ParameterDependencyReadonly(IParameterDependencyItem item, XElement element)
        {
            _item = item;
            // Only the first expression that Create yields is kept, and First throws if the
            // element produces none.
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal static ParameterDependencyReadonly Create(IParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencyReadonly(item, element);
            }
            return null;
        }

        internal async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            var itemProperty = await device.GetParameterSetItemAsync<IProperty>(_item.Name).ConfigureAwait(false);
            var readOnly = await If.EvaluateAsync(device).ConfigureAwait(false);

            // The flag is written only when it differs, so a true result always means an actual
            // change.
            if (itemProperty.ReadOnly != readOnly)
            {
                itemProperty.ReadOnly = readOnly;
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
