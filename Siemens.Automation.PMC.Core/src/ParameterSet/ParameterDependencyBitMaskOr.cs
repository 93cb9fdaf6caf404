/*
 * Sets bits in an integer parameter when a condition holds. The mask is read from the value
 * attribute at load time; evaluation reads the owning item's property as an unsigned value and
 * writes it back ORed with the mask, so bits are only added here, never cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyBitMaskOr
	{
		private readonly ParameterDependencyItem _item;

		internal uint Value { get; set; }

		internal ParameterDependencyIfExpression If { get; set; }

		private ParameterDependencyBitMaskOr(ParameterDependencyItem item, XElement element)
		{
			_item = item;

			// The first two characters are dropped before hex parsing, so "0x10" gives 16.
			Value = uint.Parse(element.Attribute("value").Value.Substring(2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
			If = ParameterDependencyIfExpression.Create(item, element).First();
		}

		internal static ParameterDependencyBitMaskOr Create(ParameterDependencyItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyBitMaskOr(item, element);
			}
			return null;
		}

		internal async Task EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			// Example: current 0x03 with mask 0x10 becomes 0x13; a false condition leaves the
			// value untouched.
			if (await If.EvaluateAsync(device).ConfigureAwait(false))
			{
				var propertyObject = (IStorageItem)await device.GetParameterSetItemAsync<IProperty>(_item.Name).ConfigureAwait(false);
				var currentValue = propertyObject.Value.ToUInt();

				propertyObject.Value.SetValue(currentValue | this.Value, false);
			}
		}

		internal IEnumerable<string> GetReferencedNames()
		{
			return If.GetReferencedNames();
		}
	}
}
