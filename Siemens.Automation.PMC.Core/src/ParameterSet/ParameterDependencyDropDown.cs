/*
 * Finds an entry in a named drop-down list and returns its text, optionally feeding that text into
 * a nested lookup. EvaluateAsync searches for a value derived from the current context and stores
 * the entry it finds. EvaluateReturnAsync reads that stored entry, so it must follow EvaluateAsync
 * on the same instance. For nesting, each result is pushed as the context for the inner DropDown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyDropDown : ParameterDependencyBase
	{
		/// <summary>
		/// Entry found by the latest EvaluateAsync; null when that search had no match.
		/// </summary>
		private DropDownListItem _dropDownListItem;

		internal string Name { get; set; }

		internal string Return { get; set; }

		internal string ValueMemberIs { get; set; }

		internal string ValueMemberIsValueOf { get; set; }

		internal ParameterDependencyDropDown DropDown { get; set; }

		private ParameterDependencyDropDown(IParameterDependencyItem item, XElement element)
			: base(item)
		{
			Name = ReplaceWithPattern(element.GetAttributeValue("name", ""));
			Return = ReplaceWithPattern(element.GetAttributeValue("return", ""));
			ValueMemberIs = ReplaceWithPattern(element.GetAttributeValue("valueMemberIs", ""));
			ValueMemberIsValueOf = ReplaceWithPattern(element.GetAttributeValue("valueMemberIsValueOf", ""));
			DropDown = Create(item, element.GetElement(ParameterDependencies.Namespace + "DropDown"));
		}

		internal static ParameterDependencyDropDown Create(IParameterDependencyItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyDropDown(item, element);
			}
			return null;
		}

		internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			var objectContext = this.Item.GetContext();

			string value = "";

			// ValueMemberIs takes priority and is formatted with the context directly.
			// ValueMemberIsValueOf names a property, also formatted with the context, whose value
			// is searched for. With neither set, the empty string is searched.
			if (ValueMemberIs.IsNotNullOrEmpty())
			{
				value = this.ValueMemberIs.FormatString(objectContext);
			}
			else if (ValueMemberIsValueOf.IsNotNullOrEmpty())
			{
				var valueObject = await device.GetParameterSetItemAsync<IProperty>(ValueMemberIsValueOf.FormatString(objectContext)).ConfigureAwait(false);

				value = valueObject.Value.ToString();
			}

			var dropDownList = await device.GetDropDownListAsync(Name).ConfigureAwait(false);

			_dropDownListItem = dropDownList.GetItemByValue(value);

			return (_dropDownListItem != null);
		}

		internal async Task<string> EvaluateReturnAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			string returnValue = "";

			if (_dropDownListItem != null)
			{
				// Only "text" is accepted; any other Return throws, but only when an entry was
				// found.
				switch (this.Return)
				{
					case "text":
						returnValue = _dropDownListItem.GetText();
						break;

					default:
						throw new ArgumentException("Unknown return value " + this.Return);
				}
			}
			// The nested lookup runs even if this level found nothing, and then gets the empty
			// string as context; its result replaces ours only when it matches.
			if (DropDown != null)
			{
				Item.PushContext(returnValue);
				try
				{
					if (await DropDown.EvaluateAsync(device).ConfigureAwait(false))
					{
						returnValue = await DropDown.EvaluateReturnAsync(device).ConfigureAwait(false);
					}
				}
				finally
				{
					Item.PopContext();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Reports no names, so a DropDown adds no registrations of its own.
		/// </summary>
		internal override IEnumerable<string> GetReferencedNames()
		{
			yield break;
		}
	}
}
