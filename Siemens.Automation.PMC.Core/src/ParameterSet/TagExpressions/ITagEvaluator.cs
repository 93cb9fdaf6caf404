/*
 * Maps one tag name to a boolean value.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public interface ITagEvaluator
    {
        bool GetValue(string tag);
    }
}
