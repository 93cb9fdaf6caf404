/*
 * Token for an expression node, with no text of its own, so Value is null.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class ExpressionToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.EXPRESSION;
        public override string Value => null;
    }
}
