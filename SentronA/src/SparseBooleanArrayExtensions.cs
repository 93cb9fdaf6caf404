/*
 * Lazily yields the keys whose stored value is true by walking the entries by index; keys never
 * stored or set to false are skipped.
 */
using System.Collections.Generic;

using Android.Util;

namespace SentronA
{
    public static class SparseBooleanArrayExtensions
    {
        public static IEnumerable<int> GetTrueKeys(this SparseBooleanArray array)
        {
            for (int i = 0; i < array.Size(); i++)
            {
                var key = array.KeyAt(i);
                if (array.Get(key))
                    yield return key;
            }
        }
    }
}
