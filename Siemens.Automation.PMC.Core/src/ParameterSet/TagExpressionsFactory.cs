using System.Collections.Concurrent;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal static class TagExpressionsFactory
    {
        private static readonly ConcurrentDictionary<string, TagExpression> _tagExpressions = new ConcurrentDictionary<string, TagExpression>();

        /// <summary>
        /// Clears the current state. No further model class shall be loaded after.
        /// </summary>
        internal static void Clear()
        {
            _tagExpressions.Clear();
        }

        internal static TagExpression Get(string tagExpression)
        {
            // Each distinct expression text is parsed once and the parsed instance is shared among
            // all callers.
            return _tagExpressions.GetOrAdd(tagExpression.ToNotNull(), x => TagExpression.Parse(x));
        }
    }
}
