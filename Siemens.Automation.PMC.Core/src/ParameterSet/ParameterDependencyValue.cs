/*
 * Holds the comparison, source and drop-down attributes of one Value element of a parameter
 * dependency, together with an optional Concat child and one condition. Create yields one instance
 * per XML element. GetReferencedNames reports which parameter names this value depends on.
 */
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal partial class ParameterDependencyValue : ParameterDependencyBase
    {
        internal string DropDownName { get; set; }
        internal string DropDownNameNot { get; set; }
        internal string DropDownNameNotLast { get; set; }
        internal string DropDownNamePattern { get; set; }
        internal string GreaterThan { get; set; }
        internal string GreaterOrEqualTo { get; set; }
        internal string SmallerThan { get; set; }
        internal string SmallerOrEqualTo { get; set; }
        internal string UnitOfChannelSourceId { get; set; }
        internal string ValueOf { get; set; }
        internal string Numeric { get; set; }
        internal string Binary { get; set; }
        internal ParameterDependencyConcat Concat { get; set; }
        internal ParameterDependencyIfExpression If { get; set; }
        internal bool SetDefault { get; set; }

        private ParameterDependencyValue(IParameterDependencyItem item, XElement element) : base(item)
        {
            // Each attribute defaults to an empty string and passes through the base's
            // ReplaceWithPattern. GetReferencedNames treats an empty attribute as unset.
            DropDownName = ReplaceWithPattern(element.GetAttributeValue("dropDownName", ""), "");
            DropDownNameNot = ReplaceWithPattern(element.GetAttributeValue("dropDownNameNot", ""), "");
            DropDownNameNotLast = ReplaceWithPattern(element.GetAttributeValue("dropDownNameNotLast", ""), "");
            DropDownNamePattern = ReplaceWithPattern(element.GetAttributeValue("dropDownNamePattern", ""), "");
            GreaterThan = ReplaceWithPattern(element.GetAttributeValue("greaterThan", ""), "");
            GreaterOrEqualTo = ReplaceWithPattern(element.GetAttributeValue("greaterOrEqualTo", ""), "");
            SmallerThan = ReplaceWithPattern(element.GetAttributeValue("smallerThan", ""), "");
            SmallerOrEqualTo = ReplaceWithPattern(element.GetAttributeValue("smallerOrEqualTo", ""), "");
            UnitOfChannelSourceId = ReplaceWithPattern(element.GetAttributeValue("unitOfChannelSourceId", ""), "");
            ValueOf = ReplaceWithPattern(element.GetAttributeValue("valueOf", ""), "");
            Numeric = ReplaceWithPattern(element.GetAttributeValue("numeric", ""), "");
            Binary = ReplaceWithPattern(element.GetAttributeValue("binary", ""), "");
            // SetDefault is true whenever the attribute is present, whatever its text, so
            // setDefault="false" also sets it.
            SetDefault = element.Attributes("setDefault").Any();
            // Create receives null when no Concat child exists, and GetReferencedNames checks for
            // that.
            Concat = ParameterDependencyConcat.Create(item, element.GetElement(ParameterDependencies.Namespace + "Concat"));
            If = ParameterDependencyIfExpression.Create(item, element).First();
        }

        /// <summary>
        /// This is an iterator: elements are turned into instances only when enumerated, each
        /// enumeration builds new instances, and a null sequence yields nothing.
        /// </summary>
        internal static IEnumerable<ParameterDependencyValue> Create(IParameterDependencyItem item, IEnumerable<XElement> elements)
        {
            if (elements != null)
            {
                foreach (var element in elements)
                {
                    yield return new ParameterDependencyValue(item, element);
                }
            }
        }

        internal override System.Collections.Generic.IEnumerable<string> GetReferencedNames()
        {
            // For an inclusive bound, both the item's own name and the bound's name are yielded.
            // With both bounds set, Item.Name appears twice, because no duplicates are removed.
            if (GreaterOrEqualTo.IsNotNullOrEmpty())
            {
                yield return Item.Name;
                yield return GreaterOrEqualTo;
            }
            if (SmallerOrEqualTo.IsNotNullOrEmpty())
            {
                yield return Item.Name;
                yield return SmallerOrEqualTo;
            }
            // GreaterThan, SmallerThan, the drop-down attributes, Numeric and Binary add no names
            // here.
            if (UnitOfChannelSourceId.IsNotNullOrEmpty())
            {
                yield return UnitOfChannelSourceId;
            }
            if (ValueOf.IsNotNullOrEmpty())
            {
                yield return ValueOf;
            }
            if (Concat != null)
            {
                foreach (var name in Concat.GetReferencedNames())
                {
                    yield return name;
                }
            }
            // The condition's names come last.
            foreach (var name in If.GetReferencedNames())
            {
                yield return name;
            }
        }
    }
}
