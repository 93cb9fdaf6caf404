/*
 * Evaluates a tag as true when ContainsAny finds it among the parameter set container's tags; the
 * container is queried on each call.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    internal class ParameterSetContainerTagEvaluator : ITagEvaluator
    {
        private readonly IParameterSetContainer _container;
        public ParameterSetContainerTagEvaluator(IParameterSetContainer container)
        {
            _container = container;
        }
        bool ITagEvaluator.GetValue(string tag)
        {
            return _container.Tags.ContainsAny(tag);
        }
    }
}
