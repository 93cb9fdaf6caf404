/*
 * Token for a term node, with no text of its own, so Value is null.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class TermToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.TERM;
        public override string Value => null;
    }
}
