/*
 * Common base for dependency parts: holds the owning item, and each part evaluates itself and
 * reports the parameter names it reads.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal abstract class ParameterDependencyBase
	{
		internal IParameterDependencyItem Item { get; }

		protected ParameterDependencyBase(IParameterDependencyItem item)
		{
			Item = item;
		}

		internal abstract Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device);

		internal abstract IEnumerable<string> GetReferencedNames();

		/// <summary>
		/// Uses the item's pattern on its concrete name with attribute as the replacement, so group
		/// references resolve per parameter: pattern "Ch(\d+)\.Mode", name "Ch3.Mode", attribute
		/// "Ch$1.Enable" gives "Ch3.Enable". Null or empty attributes come back as is, without
		/// prefix.
		/// </summary>
		protected string ReplaceWithPattern(string attribute, string prefix = "")
		{
			if (attribute.IsNotNullOrEmpty())
			{
				return prefix + new Regex(Item.NamePattern).Replace(Item.Name, attribute);
			}
			return attribute;
		}
	}
}
