/*
 * Token for an opening parenthesis, whose Value "(" is printed as it is.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class LeftParenToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.LEFT_PAREN;
        public override string Value => "(";
    }
}
