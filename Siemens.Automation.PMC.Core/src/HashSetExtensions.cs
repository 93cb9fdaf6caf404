/*
 * Null-tolerant membership tests for string sets: one treats a null set as containing nothing, the
 * other lets a null or empty set match any key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class HashSetExtensions
    {
        public static bool ContainsSafe(this HashSet<string> set, string key)
        {
            return set != null && set.Contains(key);
        }

        public static bool ContainsOrEmpty(this HashSet<string> set, string key)
        {
            return set == null || set.Count == 0 || set.Contains(key);
        }
    }
}
