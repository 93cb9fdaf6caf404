using System;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class ArrayExtensions
    {
        public static bool IsNullOrEmpty<T>(this T[] array) => array == null || array.Length == 0;

        /// <summary>
        /// Item by item with Equals; two nulls are equal, null and an array are not.
        /// </summary>
        public static bool SequenceIsEqual(this Array array, Array other)
        {
            if (ReferenceEquals(array, other))
                return true;
            if (array == null || other == null || array.Length != other.Length)
                return false;
            return array.Cast<object>().SequenceEqual(other.Cast<object>());
        }

        /// <summary>
        /// Writes the characters of value into the array starting at index, e.g. "BB" at 9 sets
        /// index 9 and 10.
        /// </summary>
        public static void Set(this char[] array, string value, int index) => value.CopyTo(0, array, index, value.Length);

        /// <summary>
        /// Copies the first length items into destination starting at index.
        /// </summary>
        public static void CopyTo<T>(this T[] source, T[] destination, int index, int length) => Array.Copy(source, 0, destination, index, length);
    }
}
