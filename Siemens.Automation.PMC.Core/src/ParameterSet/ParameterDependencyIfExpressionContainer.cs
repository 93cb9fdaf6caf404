using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	/// <summary>
	/// Base for And and Or: children are built once at construction from the element's If, And and
	/// Or children, and the names they read are reported together.
	/// </summary>
	internal abstract class ParameterDependencyIfExpressionContainer : ParameterDependencyIfExpression
	{
		private readonly ParameterDependencyIfExpression[] _elements;

		protected IEnumerable<ParameterDependencyIfExpression> Elements
		{
			get
			{
				return _elements;
			}
		}

		internal ParameterDependencyIfExpressionContainer(IParameterDependencyItem item, XElement element)
			: base(item)
		{
			// ToArray builds every child; an empty element gets the single always-true child from
			// Create.
			_elements = ParameterDependencyIfExpression.Create(item, element).ToArray();
		}

		internal override IEnumerable<string> GetReferencedNames()
		{
			return _elements.SelectMany(x => x.GetReferencedNames());
		}
	}
}
