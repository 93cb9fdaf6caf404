/*
 * Turns an upper-threshold limit entry into a message naming the limit number, the source channel
 * and the measured value; the detail rows come from the base class.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class LimitViolationUpperThreshold : LimitEvent
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError; } }
        internal override EventId Id { get { return EventIds.LimitViolationUpperThreshold; } }
        internal override string Mnemonic { get { return "LIMIT_VIOLATION_UPPER_THRESHOLD"; } }

        /// <summary>
        /// Six 4-byte escort values in the order listed inside GetTextAsync, matching the slots the
        /// base details read.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new int[] { 4, 4, 4, 4, 4, 4 };
        }

        internal async override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // parameter.Entry.EscortValues[0] Value // measured
            // parameter.Entry.EscortValues[1] Limit // Hysteresis
            // parameter.Entry.EscortValues[2] Limit // Pickup Delay [ms]
            // parameter.Entry.EscortValues[3] Limit // Source
            // parameter.Entry.EscortValues[4] Limit // Value
            // parameter.Entry.EscortValues[5] Limit // Limit Number

            var limitNumber   = parameter.Entry.EscortValues[5].ToUInt();
            // Escort value 3 is the source id; the resolved channel gives both the display name
            // and the formatting of measured value 0.
            var channel       = await parameter.Resolver.GetChannelBySourceIdAsync((int) parameter.Entry.EscortValues[3].ToUInt()).ConfigureAwait(false);
            var sourceName    = parameter.GetText(channel);
            var actualValue   = parameter.GetChannelValue(channel, parameter.Entry.EscortValues[0].ToFloat());
            // Arguments are {0} limit number, {1} source name, {2} measured value; hysteresis,
            // pickup delay and limit value appear only in the details.
            return string.Format(GetResource("EventLimitViolationUpperThreshold", parameter.Culture),
                                 limitNumber, sourceName, actualValue);
        }
    }
}
