/*
 * Token for a closing parenthesis, whose Value ")" is printed as it is.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class RightParenToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.RIGHT_PAREN;
        public override string Value => ")";
    }
}
