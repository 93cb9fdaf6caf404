/*
 * Defines an alert-category event that declares two parameters of size four. Its text is the fixed
 * localized EventUndervoltageCommunicationPower string, or that key itself when no string exists
 * for the culture.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class UndervoltageCommunicationPower : Event
    {
        internal override EventCategory Category => EventCategory.Alert;
        internal override EventId       Id       => EventIds.UndervoltageCommunicationPower;
        internal override string        Mnemonic => "UNDERVOLTAGE_COMMUNICATION_POWER";

        internal override int[] GetSizesOfParameter()
        {
            return new[] { 4, 4 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventUndervoltageCommunicationPower", parameter.Culture));
        }
    }
}
