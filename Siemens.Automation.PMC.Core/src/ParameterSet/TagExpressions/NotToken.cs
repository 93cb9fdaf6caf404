/*
 * Token for logical NOT, whose Value "!" is printed without spaces.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class NotToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.NOT;
        public override string Value => "!";
    }
}
