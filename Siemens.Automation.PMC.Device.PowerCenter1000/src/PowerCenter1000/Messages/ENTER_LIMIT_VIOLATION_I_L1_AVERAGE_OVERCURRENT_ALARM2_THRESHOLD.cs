/*
 * Supplies the message-log event for entering the alarm-2 stage of the I_L1 average overcurrent
 * limit, with Error category, id, mnemonic, escort layout and localized title. GetDetailsAsync
 * validates the escort payload length and fetches the parameter set. It decodes current, period,
 * threshold and hysteresis by position and returns one detail row per value, labelled from a
 * ChannelTree or PropertyTree item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.AfddEm;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.Error; }
        }

        internal override EventId Id
        {
            get { return EventIds.ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD; }
        }

        internal override string Mnemonic
        {
            get { return "ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD"; }
        }

        /// <summary>
        /// Layout is float, ushort, float, float, 14 bytes in all, matching the length test in
        /// GetDetailsAsync.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new[]
            {
                sizeof(Single), //Current
                sizeof(UInt16), //Average Period
                sizeof(Single), //Threshold
                sizeof(Single), //Hysteresis
            };
        }

        internal override Task<String> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("Event_ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD", parameter.Culture));
        }

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // 3 × 4 + 2 = 14 bytes; a shorter or longer payload goes to the base GetDetailsAsync
            // before any index is read.
            if (parameter.Entry.EscortValues.GetSize() != sizeof(Int32) * 3 + sizeof(UInt16))
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var parameterSet = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            // One localized EnterParameters string is fetched and reused as the third argument of
            // all four rows.
            var value = GetResource("EnterParameters", parameter.Culture);

            var current = parameter.Entry.EscortValues[0].ToFloat();
            // Position 1 holds the two-byte averaging period, hence ToUShort; positions 0, 2 and 3
            // are four-byte floats.
            var averageTime = parameter.Entry.EscortValues[1].ToUShort();
            var threshold = parameter.Entry.EscortValues[2].ToFloat();
            var hystersis = parameter.Entry.EscortValues[3].ToFloat();

            var details = new List<IMessageLogEntryDetail>();
            var tempAverage = parameterSet.ChannelTree.Get("I_L1_AVERAGE");
            details.Add(new MessageLogEntryDetail(tempAverage.GetText(parameter.Culture), current.ToString("0.00"), value));

            var confTempAveragePeriod = parameterSet.PropertyTree.Get("CONF_I_L1_AVERAGE_PERIOD");
            // Unlike the float rows, the period is handed over unformatted.
            details.Add(new MessageLogEntryDetail(confTempAveragePeriod.GetText(parameter.Culture), averageTime, value));

            // The current and period rows use the same I_L1 average items for every alarm stage;
            // only the threshold and hysteresis lookups name ALARM2.
            var confTempThreshold = parameterSet.PropertyTree.Get("CONF_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD");
            details.Add(new MessageLogEntryDetail(confTempThreshold.GetText(parameter.Culture), threshold.ToString("0.00"), value));

            var confTempHysteresis = parameterSet.PropertyTree.Get("CONF_I_L1_AVERAGE_OVERCURRENT_ALARM2_HYSTERESIS");
            details.Add(new MessageLogEntryDetail(confTempHysteresis.GetText(parameter.Culture), hystersis.ToString("0.00"), value));

            return details;
        }
    }
}
