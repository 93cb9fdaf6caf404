/*
 * Handle rule guarded by a condition, the first If, And or Or child or always true. When the
 * condition holds, a non-empty Value is applied to the handle. If ValueNot is set and the handle
 * currently equals it, Default is applied. EvaluateAsync returns true in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyHandleValue : ParameterDependencyBase
	{
		private readonly ParameterDependencyHandleItem _item;

		internal string Default { get; set; }

		internal string Value { get; set; }

		internal string ValueNot { get; set; }

		internal ParameterDependencyIfExpression If { get; set; }

		private ParameterDependencyHandleValue(ParameterDependencyHandleItem item, XElement element)
			: base(item)
		{
			_item = item;

			Default = ReplaceWithPattern(element.GetAttributeValue<string>("default", ""));
			Value = ReplaceWithPattern(element.GetAttributeValue<string>("value", ""));
			ValueNot = ReplaceWithPattern(element.GetAttributeValue<string>("valueNot", ""));
			If = ParameterDependencyIfExpression.Create(item, element).First();
		}

		internal static ParameterDependencyHandleValue Create(ParameterDependencyHandleItem item, XElement element)
		{
			if (element != null)
			{
				return new ParameterDependencyHandleValue(item, element);
			}
			return null;
		}

		internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			if (await If.EvaluateAsync(device).ConfigureAwait(false))
			{
				if (Value.IsNotNullOrEmpty())
				{
					_item.SetHandleValue(device, Value);
				}
				// Both branches can run in one evaluation: Value is applied first, then the handle
				// is read back and compared. Example: ValueNot "none", Default "A", current handle
				// "none" gives "A".
				if (ValueNot.IsNotNullOrEmpty())
				{
					var handleValue = await _item.GetHandleValueAsync(device).ConfigureAwait(false);
					if(handleValue == this.ValueNot)
					{
						_item.SetHandleValue(device, Default);
					}
				}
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
