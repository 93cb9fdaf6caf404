/*
 * Tag evaluator driven by its own settings: every tag is true while AlwaysTrue is set; otherwise
 * only a tag equal to TrueTag is.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class ControlledTagEvaluator : ITagEvaluator
    {
        public bool AlwaysTrue { get; set; }
        public string TrueTag { get; set; }
        bool ITagEvaluator.GetValue(string tag)
        {
            if (AlwaysTrue)
            {
                return true;
            }
            if (TrueTag == tag)
            {
                return true;
            }
            return false;
        }
    }
}
