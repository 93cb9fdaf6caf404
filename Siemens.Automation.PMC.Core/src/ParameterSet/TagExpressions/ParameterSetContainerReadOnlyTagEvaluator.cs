/*
 * Evaluates a tag as true when ContainsAny finds it among the parameter set container's read-only
 * tags; the container is queried on each call.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    internal class ParameterSetContainerReadOnlyTagEvaluator : ITagEvaluator
    {
        private readonly IParameterSetContainer _container;
        public ParameterSetContainerReadOnlyTagEvaluator(IParameterSetContainer container)
        {
            _container = container;
        }
        bool ITagEvaluator.GetValue(string tag)
        {
            return _container.ReadOnlyTags.ContainsAny(tag);
        }
    }
}
