/*
 * Splits semicolon-separated tag text into trimmed, non-empty tags, caching one shared array per
 * input text.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal static class TagsFactory
    {
        internal static readonly string[] Empty = Array.Empty<string>();

        private static readonly ConcurrentDictionary<string, string[]> _tags = new ConcurrentDictionary<string, string[]>();

        /// <summary>
        /// Clears the current state. No further model class shall be loaded after.
        /// </summary>
        internal static void Clear()
        {
            _tags.Clear();
        }

        internal static string[] Get(string tags)
        {
            // For example, " a; ;b " gives ["a","b"]. A null input gives the shared Empty array,
            // and equal texts get the same array instance.
            return _tags.GetOrAdd(tags.ToNotNull(), x => tags?.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.IsNotNullOrEmpty()).ToArray() ?? TagsFactory.Empty);
        }
    }
}
