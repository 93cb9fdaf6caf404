/*
 * Defines a status event with one parameter whose text says whether the breaker was switched on or
 * off.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerSwitched : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerSwitched;
        internal override string        Mnemonic => "BREAKER_SWITCHED";

        internal override int[] GetSizesOfParameter()
        {
            return new[] { 1 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The single escort value is read as a boolean: true selects the switched-on text and
            // false selects the switched-off text.
            var value = parameter.Entry.EscortValues[0].ToBool();
            return Task.FromResult(GetTextBreakerSwitched(value, parameter.Culture));
        }
    }
}
