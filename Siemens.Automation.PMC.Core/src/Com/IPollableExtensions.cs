/*
 * Answers support, visibility and display text for a pollable by delegating to IParameterSetItem
 * when it implements one; any other pollable counts as unsupported and invisible, and its text is
 * its name in square brackets, e.g. "[Voltage]".
 */
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IPollableExtensions
    {
        public static async Task<bool> IsSupportedAsync(this IPollable pollable)
        {
            return pollable is IParameterSetItem a && await a.IsSupportedAsync().ConfigureAwait(false);
        }

        public static async Task<bool> IsVisibleAsync(this IPollable pollable)
        {
            return pollable is IParameterSetItem a && await a.IsVisibleAsync().ConfigureAwait(false);
        }

        public static string GetText(this IPollable pollable, CultureInfo culture = null)
        {
            return pollable is IParameterSetItem a ? a.GetText(culture) : $"[{pollable.Name}]";
        }
    }
}
