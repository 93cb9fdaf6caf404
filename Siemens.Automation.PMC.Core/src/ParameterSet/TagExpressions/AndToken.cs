/*
 * Token for logical AND; its text "&&" gets a space on each side when an expression is printed.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class AndToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.AND;
        public override string Value => "&&";
    }
}
