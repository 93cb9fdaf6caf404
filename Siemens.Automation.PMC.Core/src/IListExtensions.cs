using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class IListExtensions
    {
        public static T Get<T>(this IList<T> list, int index, T defaultValue = default(T))
        {
            if (list != null && index >= 0 && index < list.Count)
                return list[index];
            else
                return defaultValue;
        }

        /// <summary>
        /// Perform a IndexOf search on a list by the given element
        /// And in case the element is not in the list the search will be repeated with the fallback element
        /// </summary>
        /// <param name="list">List to perform search on</param>
        /// <param name="element">Element to search</param>
        /// <param name="fallback">Fallback element to search, if element can not be found in the list</param>
        /// <returns>Index of the element</returns>
        public static int IndexOfWithFallback<T>(this IList<T> list, T element, T fallback)
        {
            var index = list.IndexOf(element);
            if (index == -1)
            {
                return list.IndexOf(fallback);
            }
            return index;
        }

        /// <summary>
        /// Reorders list to follow newOrder. Each match is removed from the working list, so
        /// duplicates pair up one-to-one. If the counts differ, a key has no match, or items are
        /// left over, this returns false and the caller's list stays as it was.
        /// </summary>
        public static bool Rearrange<TRearrange, TElement>(this IEnumerable<TRearrange> newOrder, ref List<TElement> list, 
                                                            Func<TElement, TRearrange, bool> equalsPredicate)
        {
            var reOrdered = new List<TElement>(list.Count);
            var remaining = new List<TElement>(list);
            // Count() enumerates newOrder once here and again in the loop.
            bool consistent = list.Count == newOrder.Count();

            if (consistent)
            {
                foreach (var rearrange in newOrder)
                {
                    var itemIndex = remaining.FindIndex(x => equalsPredicate(x, rearrange));
                    if (itemIndex == -1)
                    {
                        consistent = false;
                        break;
                    }

                    reOrdered.Add(remaining[itemIndex]);
                    remaining.RemoveAt(itemIndex);
                }
            }

            if (consistent)
            {
                // Every item must have been consumed for the reorder to count as complete.
                consistent = remaining.Count == 0;
            }

            if (consistent)
            {
                list = reOrdered;
            }

            return consistent;
        }
    }
}
