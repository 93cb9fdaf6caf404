/*
 * Looks up drop-down items by value, by name or by regex on the name, with variants that also
 * require the item to be visible. Synchronous lookups use Cast, so a list entry that is not an
 * IDropDownListItem throws. The visible-value check uses OfType and silently skips such entries.
 * The first and last visible lookups work on the raw entries and convert the result with "as", so
 * they yield null when nothing matches.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IDropDownListExtensions
    {
        public static bool ContainsValue(this IDropDownList list, string value)
        {
            // Compares values with ordinal string equality, so case and whitespace must match
            // exactly.
            return list.Cast<IDropDownListItem>().Any(x => x.ValueMember == value);
        }

        public static async Task<bool> ContainsVisibleValueAsync(this IDropDownList list, string value)
        {
            foreach (var dropDownListItem in list.OfType<IDropDownListItem>())
            {
                // Only the first item with a matching value is checked. If that item is hidden,
                // the result is false even when a later item with the same value is visible.
                if (dropDownListItem.ValueMember == value)
                    return await dropDownListItem.IsVisibleAsync().ConfigureAwait(false);
            }

            return false;
        }

        public static IDropDownListItem GetItemByName(this IDropDownList list, string name)
        {
            return list.Cast<IDropDownListItem>().FirstOrDefault(x => x.Name == name);
        }

        public static IDropDownListItem GetItemByNamePattern(this IDropDownList list, string pattern)
        {
            // The pattern is parsed on every call, and an invalid pattern throws
            // ArgumentException. IsMatch succeeds when the pattern occurs anywhere in the name
            // unless the pattern is anchored.
            var regexPattern = new Regex(pattern);

            return list.Cast<IDropDownListItem>().FirstOrDefault(x => regexPattern.IsMatch(x.Name));
        }

        public static IDropDownListItem GetItemByValue(this IDropDownList list, string value)
        {
            return list.Cast<IDropDownListItem>().FirstOrDefault(x => x.ValueMember == value);
        }

        public static string GetTextByValue(this IDropDownList list, string value, CultureInfo culture)
        {
            // Passes the lookup on to the list's DropDownList member together with the requested
            // culture.
            return list.DropDownList.GetTextByValue(value, culture);
        }

        public static async Task<IEnumerable<IDropDownListItem>> GetVisibleItemsAsync(this IDropDownList list)
        {
            // Visibility is awaited per item, and only items reporting visible are kept.
            return await list.Cast<IDropDownListItem>().WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false);
        }

        public static async Task<IDropDownListItem> GetFirstVisibleItemAsync(this IDropDownList list)
        {
            // The match is converted with "as", so the result is null both when no entry is
            // visible and when the visible entry is not an IDropDownListItem.
            return (await list.FirstOrDefaultAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false)) as IDropDownListItem;
        }

        public static async Task<IDropDownListItem> GetLastVisibleItemAsync(this IDropDownList list)
        {
            // Same as the first-visible lookup, but returns the last entry that reports visible.
            return (await list.LastOrDefaultAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).ConfigureAwait(false)) as IDropDownListItem;
        }

        public static async Task<IDropDownListItem> GetVisibleItemByValueAsync(this IDropDownList list, string value)
        {
            // The value filter runs before the visibility check, so IsVisibleAsync is only called
            // for items whose value matches.
            return await list.Cast<IDropDownListItem>().Where(x => x.ValueMember == value).WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).FirstOrDefaultAsync().ConfigureAwait(false);
        }

        public static async Task<IDropDownListItem> GetVisibleItemByNamePatternAsync(this IDropDownList list, string pattern)
        {
            var regexPattern = new Regex(pattern);

            // The name filter runs before the visibility check, so only items whose names match
            // the pattern are tested for visibility.
            return await list.Cast<IDropDownListItem>().Where(x => regexPattern.IsMatch(x.Name)).WhereAsync(async x => await x.IsVisibleAsync().ConfigureAwait(false)).FirstOrDefaultAsync().ConfigureAwait(false);
        }
    }
}
