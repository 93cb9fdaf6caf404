using System.Collections.Concurrent;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Can give static reference to the same string, if has been seen before.
    /// </summary>
    internal static class StaticStringFactory
    {
        /// <summary>
        /// Interns strings across all loads, so equal texts share one instance. Null is stored as a
        /// non-null value.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _defaults = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Clears the current state. No further model class shall be loaded after.
        /// </summary>
        internal static void Clear()
        {
            _defaults.Clear();
        }

        internal static string Get(string defaultValue)
        {
            return _defaults.GetOrAdd(defaultValue.ToNotNull(), x => x.ToNotNull());
        }
    }
}
