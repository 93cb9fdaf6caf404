/*
 * Builds a parameter's value from its BitMaskOr elements. EvaluateAsync sets the property's value
 * to zero, then runs each BitMaskOr in document order against the device. GetReferencedNames
 * concatenates their names without removing duplicates.
 */
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencyValueBitMask
    {
        private readonly ParameterDependencyItem _item;
        internal ParameterDependencyBitMaskOr[] BitMaskOrs { get; set; }

        private ParameterDependencyValueBitMask(ParameterDependencyItem item, XElement element)
        {
            _item = item;
            // The array keeps the XML order of the BitMaskOr elements, which is the order
            // EvaluateAsync runs them in.
            BitMaskOrs = element.GetElements(ParameterDependencies.Namespace + "BitMaskOr").Select(x => ParameterDependencyBitMaskOr.Create(_item, x)).ToArray();
        }

        internal static ParameterDependencyValueBitMask Create(ParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencyValueBitMask(item, element);
            }
            return null;
        }

        internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            var itemProperty = await device.GetParameterSetItemAsync<IProperty>(_item.Name).ConfigureAwait(false);

            // Zero is written before any BitMaskOr runs, so the steps start from zero and not from
            // the previous value.
            itemProperty.Value.SetValue(0, false);
            foreach (var bitMaskOr in BitMaskOrs)
            {
                await bitMaskOr.EvaluateAsync(device).ConfigureAwait(false);
            }
        }

		internal System.Collections.Generic.IEnumerable<string> GetReferencedNames()
		{
            foreach (var bitMaskOr in BitMaskOrs.SelectMany(x => x.GetReferencedNames()))
            {
			    yield return bitMaskOr;
            }
		}
	}
}
