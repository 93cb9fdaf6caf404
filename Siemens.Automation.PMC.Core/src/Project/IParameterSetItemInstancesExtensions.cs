/*
 * Batch lookups over IParameterSetItemInstances, each resolved through the interface's single-item
 * methods. The name, compare-id and source-id overloads use yield, so no lookup runs until the
 * result is enumerated, and each new enumeration repeats every lookup. The uniform-name overload
 * is eager: it awaits each lookup in turn and returns a list. Only the CompareIds and uniform-name
 * overloads drop null results; the others pass nulls through in input order. The two Get*Async
 * methods start from root items, keep the ones whose check passes, and flatten each kept root with
 * its qualifying descendants.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public static class IParameterSetItemInstancesExtensions
    {
        public static IEnumerable<T> Get<T>(this IParameterSetItemInstances instances, params string[] names) where T : class
        {
            foreach (var name in names)
            {
                // The single-name interface Get wins over this params extension, so this is not a
                // recursive call; a missing name yields whatever Get returns, null included.
                yield return instances.Get<T>(name);
            }
        }

        public static IEnumerable<T> Get<T>(this IParameterSetItemInstances instances, IEnumerable<string> names) where T : class
        {
            foreach (var name in names)
            {
                yield return instances.Get<T>(name);
            }
        }

        public static IEnumerable<T> Get<T>(this IParameterSetItemInstances instances, CompareIds compareIds) where T : class
        {
            foreach (var compareId in compareIds)
            {
                // Unlike the name overloads, a null result is skipped, so the output can be
                // shorter than the id set.
                var entity = instances.GetByCompareId<T>(compareId);
                if (entity != null)
                {
                    yield return entity;
                }
            }
        }

        /// <summary>
        /// instances IsSupportedAsyncがTrueであるすべてのエンティティを取得します。
        /// </summary>
        public static async Task<IEnumerable<T>> GetAllSupportedAsync<T>(this IParameterSetItemInstances instances) where T : class
        {
            // Roots that fail IsSupportedAsync are dropped together with their whole subtree;
            // descendants of kept roots are filtered by GetSupportedSelfAndDescendantsAsync.
            return await instances.GetRootItems<IParameterSetItem>().WhereAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false)).SelectManyAsync(async x => await x.GetSupportedSelfAndDescendantsAsync<T>().ConfigureAwait(false)).ConfigureAwait(false);
        }

        /// <summary>
        /// instances IsVisibleAsyncがTrueであるすべてのエンティティを取得します。
        /// </summary>
        public static async Task<IEnumerable<T>> GetAllVisibleAsync<T>(this IParameterSetItemInstances instances) where T : class
        {
            // Same shape as GetAllSupportedAsync, but the visibility check decides which roots and
            // descendants are kept.
            return await instances.GetRootItems<IParameterSetItem>().WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).SelectManyAsync(async x => await x.GetVisibleSelfAndDescendantsAsync<T>().ConfigureAwait(false)).ConfigureAwait(false);
        }

        public static IProperty GetByCompareId(this IParameterSetItemInstances instances, string compareId)
        {
            // A shorthand that fixes the result type to IProperty.
            return instances.GetByCompareId<IProperty>(compareId);
        }

        public static IEnumerable<T> GetByCompareId<T>(this IParameterSetItemInstances instances, params string[] compareIds) where T : class
        {
            foreach (var compareId in compareIds)
            {
                yield return instances.GetByCompareId<T>(compareId);
            }
        }

        public static async Task<IEnumerable<T>> GetByUniformNameAsync<T>(this IParameterSetItemInstances instances, params string[] names) where T : class
        {
            // The capacity is the upper bound: with three names of which one is missing, the list
            // ends with two items.
            var items = new List<T>(names.Length);
            foreach (var name in names)
            {
                // Lookups run one after another, so the order of the result follows the order of
                // the names.
                var item = await instances.GetByUniformNameAsync<T>(name);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        public static IEnumerable<T> GetBySourceId<T>(this IParameterSetItemInstances instances, params int[] ids) where T : class
        {
            foreach (var id in ids)
            {
                // With WidgetInstances as the source, the first enumerated element throws
                // NotSupportedException, because its GetBySourceId always throws.
                yield return instances.GetBySourceId<T>(id);
            }
        }
    }
}
