/*
 * Builds a string from a numeric range: From is the start and the current value of the property
 * named by ToValueOf is the exclusive end. Each index is kept as text or mapped through a DropDown
 * lookup. Attributes pass through the item's name pattern at construction, so they can refer to
 * the concrete parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyConcat : ParameterDependencyBase
	{
		internal string From { get; set; }

		internal string ToValueOf { get; set; }

		internal string With { get; set; }

		internal ParameterDependencyDropDown DropDown { get; set; }

		private ParameterDependencyConcat(IParameterDependencyItem item, XElement element)
			: base(item)
		{
			From = ReplaceWithPattern(element.GetAttributeValue("from", ""));
			ToValueOf = ReplaceWithPattern(element.GetAttributeValue("toValueOf", ""));
			With = ReplaceWithPattern(element.GetAttributeValue("with", ""));
			DropDown = ParameterDependencyDropDown.Create(item, element.GetElement(ParameterDependencies.Namespace + "DropDown"));
		}

		internal static ParameterDependencyConcat Create(IParameterDependencyItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyConcat(item, element);
			}
			return null;
		}

		/// <summary>
		/// Always true; this part's real output comes from EvaluateReturnAsync.
		/// </summary>
		internal override Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			return Task.FromResult(true);
		}

		internal async Task<string> EvaluateReturnAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			int fromValue = Convert.ToInt32(this.From, System.Globalization.CultureInfo.InvariantCulture);
			var valueObject = await device.GetParameterSetItemAsync<IProperty>(ToValueOf).ConfigureAwait(false);

			int toValue = valueObject.Value.ToInt();

			var values = new List<string>();

			// Example: From "0" and a ToValueOf value of 3 visit 0, 1, 2; an end at or below the
			// start yields no values.
			for (int i = fromValue; i < toValue; i++)
			{
				// The index is pushed as context so DropDown can format its lookup value with it;
				// the finally block pops it even if the lookup throws, keeping the context stack
				// balanced.
				Item.PushContext(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
				try
				{
					if (DropDown != null)
					{
						// Indices with no matching list entry are skipped, not added as empty
						// text.
						if (await DropDown.EvaluateAsync(device).ConfigureAwait(false))
						{
							values.Add(await DropDown.EvaluateReturnAsync(device).ConfigureAwait(false));
						}
					}
					else
					{
						values.Add(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
				finally
				{
					Item.PopContext();
				}
			}

			// With is passed to the list's ToString extension to combine the collected strings.
			return values.ToString(With);
		}

		/// <summary>
		/// From is a literal number, so only ToValueOf and any DropDown names are reported.
		/// </summary>
		internal override IEnumerable<string> GetReferencedNames()
		{
			if (ToValueOf.IsNotNullOrEmpty())
			{
				yield return ToValueOf;
			}
			if (DropDown != null)
			{
				foreach (var name in DropDown.GetReferencedNames())
				{
					yield return name;
				}
			}
		}
	}
}
