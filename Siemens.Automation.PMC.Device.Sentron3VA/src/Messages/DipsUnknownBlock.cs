/*
 * Defines a debug-category event that declares two one-sized parameters. Its text is the fixed
 * localized EventDipsUnknownBlock string, or the key itself when the culture has no string for it.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class DipsUnknownBlock : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.DipsUnknownBlock;
        internal override string        Mnemonic => "DIPS_UNKNOWN_BLOCK";

        internal override int[] GetSizesOfParameter()
        {
            return new[] { 1, 1};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventDipsUnknownBlock", parameter.Culture));
        }
    }
}
