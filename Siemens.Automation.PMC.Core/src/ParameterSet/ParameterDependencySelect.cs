/*
 * Resolves a chain of nested Select elements into a string. Each link reads either the maximum or
 * the value of a named property. If a link has a nested Select, it pushes its own result onto the
 * item's context and evaluates that child, and the child's result can replace its own.
 * EvaluateAsync walks down the same chain and returns true at the link that has no child.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class ParameterDependencySelect : ParameterDependencyBase
    {
        internal string Name { get; set; }
        internal string Return { get; set; }
        internal ParameterDependencySelect Select { get; set; }

        private ParameterDependencySelect(ParameterDependencyItem item, XElement element) : base(item)
        {
            // Name and Return come from attributes that default to empty and pass through the
            // base's ReplaceWithPattern. An empty or unrecognised Return makes EvaluateReturnAsync
            // throw.
            Name = ReplaceWithPattern(element.GetAttributeValue("name", ""), "");
            Return = ReplaceWithPattern(element.GetAttributeValue("return", ""), "");
            // The child Select is parsed recursively, and Create returns null when the child is
            // absent, which ends the chain.
            Select = Create(item, element.GetElement(ParameterDependencies.Namespace + "Select"));
        }

        internal static ParameterDependencySelect Create(ParameterDependencyItem item, XElement element)
        {
            if (element != null)
            {
                return new ParameterDependencySelect(item, element);
            }
            return null;
        }

        internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            // A link with no child is true; otherwise the child's result is returned, so the
            // recursion ends at the last link.
            return Select == null || await Select.EvaluateAsync(device).ConfigureAwait(false);
        }

        internal async Task<string> EvaluateReturnAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            var context = Item.GetContext();
            // Name is formatted against Item.GetContext(). An enclosing link pushes its own result
            // onto the same Item before it evaluates this one.
            var name = Name.FormatString(context);
            string returnValue;
            IProperty property;
            switch(Return)
            {
                case "maxValue":
                    property = await device.GetParameterSetItemAsync<IProperty>(name).ConfigureAwait(false);
                    // The invariant culture keeps the text independent of the machine's locale, so
                    // 2.5 becomes "2.5" and never "2,5".
                    returnValue = property.MaxValue.ToString(CultureInfo.InvariantCulture);
                    break;

                case "value":
                    property = await device.GetParameterSetItemAsync<IProperty>(name).ConfigureAwait(false);
                    returnValue = property.Value.ToString();
                    break;

                default:
                    throw new ArgumentException("Unknown return value {0}".FormatString(Return));
            }

            if (Select != null)
            {
                // The result is pushed before the child runs and popped in finally, so the context
                // is restored even when the child's evaluation throws.
                Item.PushContext(returnValue);
                try
                {
                    if (await Select.EvaluateAsync(device).ConfigureAwait(false))
                    {
                        // When the child evaluates true, its result replaces this one, so the
                        // innermost link's value is returned for the whole chain.
                        returnValue = await Select.EvaluateReturnAsync(device).ConfigureAwait(false);
                    }
                }
                finally
                {
                    Item.PopContext();
                }
            }

            return returnValue;
        }

        internal override IEnumerable<string> GetReferencedNames()
        {
            // Name is yielded as stored, before context formatting, and is followed by every name
            // from the nested chain.
            yield return Name;
            if (Select != null)
            {
                foreach (var name in Select.GetReferencedNames())
                {
                    yield return name;
                }
            }
        }
    }
}
