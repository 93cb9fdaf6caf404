/*
 * Token of type INVALID whose Value is the text passed to its constructor.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class InvalidToken : Token
    {
        public override BooleanConstants Type => BooleanConstants.INVALID;
        public override string Value { get; }
        public InvalidToken(string value)
        {
            Value = value;
        }
    }
}
