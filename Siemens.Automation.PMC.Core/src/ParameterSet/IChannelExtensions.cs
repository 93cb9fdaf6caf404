/*
 * Forwards the channel support and visibility checks to the general parameter set item checks.
 * ConfigureAwait(false) keeps the awaits from resuming on the caller's synchronization context.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IChannelExtensions
    {
        public static async Task<bool> IsSupportedAsync(this IChannel channel)
        {
            return await IParameterSetItemExtensions.IsSupportedAsync(channel).ConfigureAwait(false);
        }

        public static async Task<bool> IsVisibleAsync(this IChannel channel)
        {
            return await IParameterSetItemExtensions.IsVisibleAsync(channel).ConfigureAwait(false);
        }
    }
}
