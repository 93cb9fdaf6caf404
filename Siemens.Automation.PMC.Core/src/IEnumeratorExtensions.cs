/*
 * These helpers return Current before calling MoveNext, so the enumerator must already sit on an
 * item. The MoveNext result is ignored, and the sequence version advances only as it is
 * enumerated.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core
{
    public static class IEnumeratorExtensions
    {
        public static T CurrentAndMoveNext<T>(this IEnumerator<T> e)
        {
            var current = e.Current;
            e.MoveNext();

            return current;
        }

        public static IEnumerable<T> CurrentsAndMoveNext<T>(this IEnumerator<T> e, int move)
        {
            for (int i = 0; i < move; i++)
            {
                yield return e.Current;
                e.MoveNext();
            }
        }
    }
}
