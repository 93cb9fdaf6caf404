/*
 * Defines a status event whose text describes a trip through TripLogEntry.GetText.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class BreakerTripped : Event
    {
        internal override EventCategory Category => EventCategory.Status;
        internal override EventId       Id       => EventIds.BreakerTripped;
        internal override string        Mnemonic => "BREAKER_TRIPPED";
        
        internal override int[] GetSizesOfParameter()
        {
            return new [] {1};
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // When the entry references a trip log entry, that entry's reason and test-trip flag
            // drive the text. Otherwise the first byte of the first escort value becomes the
            // reason and the test-trip flag is false.
            if (parameter.Entry.ReferenceEntry is TripLogEntry entry)
            {
                return Task.FromResult(TripLogEntry.GetText(entry.Reason, entry.Selector.IsTestTripSet(), parameter.Culture));
            }

            return Task.FromResult(TripLogEntry.GetText(
                new TripLogReason(parameter.Entry.EscortValues[0].Value[0]),
                false,
                parameter.Culture));
        }
    }
}
