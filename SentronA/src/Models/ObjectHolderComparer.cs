using System.Collections.Generic;

namespace SentronA.Models
{
    /// <summary>
    /// Compares the values of two object holders, in ascending or descending order.
    /// </summary>
    public class ObjectHolderComparer<T> : IComparer<ObjectHolder<T>> where T: System.IComparable
    {
        private readonly bool _IsAscending;

        public ObjectHolderComparer(bool isAscending)
        {
            _IsAscending = isAscending;
        }

        public int Compare(ObjectHolder<T> x, ObjectHolder<T> y)
        {
            int compareResult = x.Value.CompareTo(y.Value);

            // Unlike DefaultComparer, equal values return 0, so ties remain equal in both
            // directions.
            if (!_IsAscending && compareResult != 0)
            {
                return -compareResult;
            }
            return compareResult;
        }
    }
}
