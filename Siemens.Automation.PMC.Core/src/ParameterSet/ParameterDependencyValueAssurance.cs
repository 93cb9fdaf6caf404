/*
 * Keeps a parameter's value valid while its condition holds. EvaluateAsync first replaces a value
 * that is no longer visible in the drop-down list, as the fallback attribute directs. It then
 * optionally refreshes the device's variant values. Finally it brings float, integer and unsigned
 * values into the min/max range. Every path that completes returns true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyValueAssurance : ParameterDependencyBase
    {
        internal string Fallback { get; set; }
		internal string UpdateVariantValues { get; set; }
		internal ParameterDependencyIfExpression If { get; set; }

        private ParameterDependencyValueAssurance(ParameterDependencyItem item, XElement element) : base(item)
        {
			UpdateVariantValues = element.GetAttributeValue("updateVariantValues", "");
            // Fallback defaults to "first". The same setting chooses both the drop-down
            // replacement and the range handling below.
            Fallback = element.GetAttributeValue<string>("fallback", "first");
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        internal static ParameterDependencyValueAssurance Create(ParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencyValueAssurance(item, element);
            }
            return null;
        }

		internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			// A false condition also returns true, so the result never says whether anything
			// changed.
			if (!await If.EvaluateAsync(device).ConfigureAwait(false))
			{
				return true;
			}
			var itemProperty = await device.GetParameterSetItemAsync<IProperty>(Item.Name).ConfigureAwait(false);
            if (itemProperty.DropDownList != null)
            {
                // The value is checked in its storage-string form against the visible drop-down
                // entries, and a replacement is chosen only when it is not found.
                if (!await itemProperty.DropDownList.ContainsVisibleValueAsync(itemProperty.Value.ToStorageString()).ConfigureAwait(false))
                {
                    // An empty Fallback or "first" selects ValueAssuranceSelection.First, while
                    // "default" and "last" select Default and Last. Any other text matches no
                    // case, so nothing is replaced.
                    switch (Fallback)
                    {
	                    case "":
	                    case "first":
	                    {
		                    await itemProperty.ValueAssuranceAsync(ValueAssuranceSelection.First).ConfigureAwait(false);
		                    break;
	                    }
			            case "default":
			            {
				            await itemProperty.ValueAssuranceAsync(ValueAssuranceSelection.Default).ConfigureAwait(false);
				            break;
			            }
			            case "last":
			            {
				            await itemProperty.ValueAssuranceAsync(ValueAssuranceSelection.Last).ConfigureAwait(false);
				            break;
			            }
                    }
                }
            }
					
			// Convert.ToBoolean accepts "true" or "false" in any letter case. Other non-empty text
			// throws a FormatException, which ends the evaluation before the range step.
			if (UpdateVariantValues.IsNotNullOrEmpty() && Convert.ToBoolean(UpdateVariantValues, CultureInfo.InvariantCulture))
			{
				await device.UpdateVariantValuesAsync().ConfigureAwait(false);
			}
					
			// The value is written back with SetValue(..., false) even when it was already in
			// range.
			if (itemProperty.ValueFormat == ValueFormat.Float || itemProperty.ValueFormat == ValueFormat.Integer || itemProperty.ValueFormat == ValueFormat.Unsigned)
			{
				float valueInRange;
				switch (Fallback)
				{
					case "default":
					{
						// With "default", an out-of-range value is replaced by the parsed default,
						// not clamped; that parse uses the invariant culture.
						valueInRange = itemProperty.Value.ToFloat().IsBetween(itemProperty.MinValue, itemProperty.MaxValue) ? itemProperty.Value.ToFloat() : float.Parse(itemProperty.Default, CultureInfo.InvariantCulture);
						break;
					}
					default:
					{
						// Every fallback other than "default" takes GetValueInRange of the current
						// value and the bounds, and never reads Default.
						valueInRange = itemProperty.Value.ToFloat().GetValueInRange(itemProperty.MinValue, itemProperty.MaxValue);
						break;
					}
				}
				itemProperty.Value.SetValue(valueInRange, false);
			}
			return true;
		}

        internal override IEnumerable<string> GetReferencedNames()
        {
            foreach (var name in If.GetReferencedNames())
	        {
		        yield return name;
	        }
        }
	}
}
