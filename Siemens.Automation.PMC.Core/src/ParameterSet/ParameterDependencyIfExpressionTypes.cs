/*
 * Logical combinations of child conditions, evaluated in document order with short-circuiting.
 */
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal class ParameterDependencyAnd : ParameterDependencyIfExpressionContainer
	{
		internal ParameterDependencyAnd(IParameterDependencyItem item, System.Xml.Linq.XElement element)
			: base(item, element)
		{
		}

		internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			// Stops at the first false child; an empty And holds one always-true child, so it
			// evaluates to true.
			foreach (var element in Elements)
			{
				if (await element.EvaluateAsync(device).ConfigureAwait(false) == false)
				{
					return false;
				}
			}
			return true;
		}
	}

	internal class ParameterDependencyOr : ParameterDependencyIfExpressionContainer
	{
		internal ParameterDependencyOr(IParameterDependencyItem item, System.Xml.Linq.XElement element)
			: base(item, element)
		{
		}

		internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
		{
			// Stops at the first true child; an empty Or also evaluates to true, through the
			// always-true child that Create supplies.
			foreach (var element in Elements)
			{
				if (await element.EvaluateAsync(device).ConfigureAwait(false) == true)
				{
					return true;
				}
			}
			return false;
		}
	}
}
