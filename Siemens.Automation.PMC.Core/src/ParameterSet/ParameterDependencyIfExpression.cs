/*
 * Builds condition trees from XML: each direct If, And or Or child becomes one expression and
 * other children are skipped. An element with none of these yields a single always-true
 * expression.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	internal abstract class ParameterDependencyIfExpression : ParameterDependencyBase
	{
		protected ParameterDependencyIfExpression(IParameterDependencyItem item)
			: base(item)
		{
		}

		/// <summary>
		/// The sequence is lazy, so callers using First build only the first recognised child and
		/// ignore later siblings; the always-true fallback appears only after all children were
		/// scanned.
		/// </summary>
		internal static IEnumerable<ParameterDependencyIfExpression> Create(IParameterDependencyItem item, XElement parentElement)
		{
			bool isAtLeastOne = false;

			foreach (var element in parentElement.Elements())
			{
				switch (element.Name.LocalName)
				{
					case "If":
						isAtLeastOne = true;
						yield return new ParameterDependencyIf(item, element);
						break;

					case "And":
						isAtLeastOne = true;
						yield return new ParameterDependencyAnd(item, element);
						break;

					case "Or":
						isAtLeastOne = true;
						yield return new ParameterDependencyOr(item, element);
						break;
				}
			}
			if (!isAtLeastOne)
			{
				yield return new ParameterDependencyTrue(item);
			}
		}
	}
}
