/*
 * Token for a factor node, with no text of its own, so Value is null.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class FactorToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.FACTOR;
        public override string Value => null;
    }
}
