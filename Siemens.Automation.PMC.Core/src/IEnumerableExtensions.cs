using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<T> ToNotNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// A null source gives an empty set.
        /// </summary>
        public static HashSet<T> ToHashSetSafe<T>(this IEnumerable<T> source)
            => new HashSet<T>(source ?? Enumerable.Empty<T>());

        public static HashSet<TKey> ToHashSetSafe<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer = null)
            => new HashSet<TKey>(source?.Select(keySelector) ?? Enumerable.Empty<TKey>(), comparer);

        public static T[] ToArrayOrEmpty<T>(this IEnumerable<T> source) => source?.ToArray() ?? Array.Empty<T>();

        /// <summary>
        /// An array of exactly the given length: extra items are dropped, missing ones stay default.
        /// </summary>
        public static T[] ToArrayOfLength<T>(this IEnumerable<T> source, int length)
        {
            var result = new T[length];
            (source ?? Enumerable.Empty<T>()).Take(length).ToArray().CopyTo(result, 0);
            return result;
        }

        public static IEnumerable<T> ConcatElement<T>(this IEnumerable<T> source, T element) => source.Append(element);

        /// <summary>
        /// The count of a collection, to size a new list or dictionary; for other sequences, and
        /// null, the given default is used so the source is not enumerated twice.
        /// </summary>
        public static int CountForReserve<T>(this IEnumerable<T> source, int defaultCount = 0)
        {
            switch (source)
            {
                case ICollection<T> collection:
                    return collection.Count;
                case IReadOnlyCollection<T> collection:
                    return collection.Count;
                default:
                    return defaultCount;
            }
        }

        /// <summary>
        /// Enumerable.Reverse by another name: on an array, Reverse() would bind to the in-place
        /// MemoryExtensions.Reverse.
        /// </summary>
        public static IEnumerable<T> Reversed<T>(this IEnumerable<T> source) => Enumerable.Reverse(source);

        /// <summary>
        /// Disposes every item; see <see cref="Disposer.DisposeAll(System.Collections.IEnumerable)"/>.
        /// </summary>
        public static void DisposeAll<T>(this IEnumerable<T> source) where T : IDisposable => Disposer.DisposeAll(source);

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        {
            if (!dictionary.TryGetValue(key, out var value))
                dictionary[key] = value = valueFactory(key);
            return value;
        }

        /// <summary>
        /// Removes the first occurrence of item and keeps the order of the others. The stack is
        /// emptied and refilled, so this is not atomic against concurrent pushes.
        /// </summary>
        public static bool Remove<T>(this ConcurrentStack<T> stack, T item)
        {
            var items = new List<T>();
            var isFound = false;
            while (stack.TryPop(out var top))
            {
                if (!isFound && EqualityComparer<T>.Default.Equals(top, item))
                    isFound = true;
                else
                    items.Add(top);
            }

            // The first popped item was on top, so it is pushed back last.
            items.Reverse();
            if (items.Count > 0)
                stack.PushRange(items.ToArray());
            return isFound;
        }

        /// <summary>
        /// An enumerator already moved to the first item.
        /// </summary>
        public static IEnumerator<T> GetEnumeratorMoveNext<T>(this IEnumerable<T> source)
        {
            var enumerator = source.GetEnumerator();
            enumerator.MoveNext();
            return enumerator;
        }

        /// <summary>
        /// Joins the items with ToString(); null gives null.
        /// </summary>
        public static string ToString<T>(this IEnumerable<T> source, string separator)
            => source == null ? null : string.Join(separator, source);

        /// <summary>
        /// Joins the items, formatting them with the culture; null gives null.
        /// </summary>
        public static string ToString<T>(this IEnumerable<T> source, string separator, CultureInfo culture)
            => source == null ? null : string.Join(separator, source.Select(x => x is IFormattable f ? f.ToString(null, culture) : x?.ToString()));

        /// <summary>
        /// The predicate runs item by item, each awaited before the next one starts.
        /// </summary>
        public static async Task<IEnumerable<T>> WhereAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
        {
            var result = new List<T>();
            foreach (var item in source)
            {
                if (await predicate(item).ConfigureAwait(false))
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Lazy: each selector runs only when the next item is requested.
        /// </summary>
        public static async IAsyncEnumerable<TResult> SelectAsync<T, TResult>(this IEnumerable<T> source, Func<T, Task<TResult>> selector)
        {
            foreach (var item in source)
                yield return await selector(item).ConfigureAwait(false);
        }

        public static async Task<IEnumerable<TResult>> SelectManyAsync<T, TResult>(this Task<IEnumerable<T>> source, Func<T, Task<IEnumerable<TResult>>> selector)
        {
            var result = new List<TResult>();
            foreach (var item in await source.ConfigureAwait(false))
                result.AddRange(await selector(item).ConfigureAwait(false));
            return result;
        }

        public static async Task<T> FirstOrDefaultAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
        {
            foreach (var item in source)
            {
                if (await predicate(item).ConfigureAwait(false))
                    return item;
            }
            return default(T);
        }

        public static async Task<T> FirstOrDefaultAsync<T>(this Task<IEnumerable<T>> source)
            => (await source.ConfigureAwait(false)).FirstOrDefault();

        public static async Task<T> LastOrDefaultAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
            => (await source.WhereAsync(predicate).ConfigureAwait(false)).LastOrDefault();

        public static async Task<bool> AnyAsync<T>(this IEnumerable<T> source, Func<T, Task<bool>> predicate)
        {
            foreach (var item in source)
            {
                if (await predicate(item).ConfigureAwait(false))
                    return true;
            }
            return false;
        }

        public static async Task<T[]> ToArrayAsync<T>(this Task<IEnumerable<T>> source)
            => (await source.ConfigureAwait(false)).ToArray();
    }
}
