using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Can give static reference to the same collection, if has been seen before.
    /// </summary>
    internal static class SupportedFirmwareFactory
    {
        /// <summary>
        /// Shared across callers; must not be modified.
        /// </summary>
        internal static readonly HashSet<Version> Empty = new HashSet<Version>();
        private static readonly ConcurrentDictionary<string, HashSet<Version>> _versions = new ConcurrentDictionary<string, HashSet<Version>>();

        /// <summary>
        /// Clears the current state. No further model class shall be loaded after.
        /// </summary>
        internal static void Clear()
        {
            _versions.Clear();
        }

        internal static HashSet<Version> Get(string versions)
        {
            // " 1.0; ;2.1 " gives {1.0, 2.1}. A malformed version makes Version.Parse throw, and
            // nothing is cached.
            return _versions.GetOrAdd(versions.ToNotNull(), x => versions?.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.IsNotNullOrEmpty()).Select(Version.Parse).ToHashSetSafe() ?? new HashSet<Version>());
        }
    }
}
