using System.Collections.Generic;

namespace SentronA.Models
{
    /// <summary>
    /// It is normally expected that comparer needs to input two values and returns
    /// -1, 0 or 1 depending of the inputs. In this comparer equal values are never
    /// reported as equal, so 0 is never returned.
    /// </summary>
    public class DefaultComparer<T> : IComparer<T> where T: System.IComparable
    {
        private readonly bool _IsAscending;

        public DefaultComparer(bool isAscending)
        {
            _IsAscending = isAscending;
        }

        /// <summary>
        /// Equal values give 1, so the first argument is always ordered after the second whatever
        /// the direction; sorting algorithms that expect symmetric results may see inconsistent
        /// order.
        /// </summary>
        public int Compare(T x, T y)
        {
            int compareResult = x.CompareTo(y);

            if (compareResult == 0)
            {
                // The items are not allowed to have the same value.
                compareResult = 1;
            }
            else if(!_IsAscending)
            {
                compareResult = -compareResult;
            }

            return compareResult;
        }
    }
}
