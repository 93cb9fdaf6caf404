/*
 * Token for a negated factor node, with no text of its own, so Value is null.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class NotFactorToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.NOT_FACTOR;
        public override string Value => null;
    }
}
