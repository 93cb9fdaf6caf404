/*
 * A stored property that is also a value format. The default and both limits come as a value and
 * as an expression string, conformance only as an expression. Read-only state is a flag plus tags
 * with a parsed TagExpression.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IProperty: IStorageItem, IValueFormat
    {
        string ConformanceExpression { get; }
        string Default { get; set; }
        string DefaultExpression { get; set; }
        ExtremeValue MinValue { get; set; }
        string MinValueExpression { get; set; }
        ExtremeValue MaxValue { get; set; }
        string MaxValueExpression { get; set; }
        bool ReadOnly { get; set; }
        string[] ReadOnlyTags { get; }
        TagExpression ReadOnlyTagExpression { get; }
    }
}
