/*
 * Describes the log event for entering the upper temperature threshold violation, with Error
 * category, id, mnemonic, escort layout and localized title. GetDetailsAsync accepts a 16-byte
 * escort payload and loads the parameter set. It decodes temperature, averaging period, threshold
 * and hysteresis by index and turns them into four detail rows labelled from the TEMP_AVERAGE
 * channel and the CONF_TEMP_AVERAGE_* property items.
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
    public class ENTER_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.Error; }
        }

        internal override EventId Id
        {
            get { return EventIds.ENTER_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD; }
        }

        internal override string Mnemonic
        {
            get { return "ENTER_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD"; }
        }

        /// <summary>
        /// Four 4-byte values, 16 bytes in all; unlike the current-alarm events, the period here is
        /// a UInt32.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new[]
            {
                sizeof(Single), //Temperature
                sizeof(UInt32), //Average Period
                sizeof(Single), //Threshold
                sizeof(Single), //Hysteresis
            };
        }

        internal override Task<String> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("Event_ENTER_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD", parameter.Culture));
        }

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // sizeof(Int32) * 4 = 16, the sum of the sizes above; other lengths are left to the
            // base GetDetailsAsync.
            if (parameter.Entry.EscortValues.GetSize() != sizeof(Int32) * 4)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var parameterSet = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            // The localized EnterParameters text is fetched once and becomes the third argument of
            // every row.
            var value = GetResource("EnterParameters", parameter.Culture);
            var temperature = parameter.Entry.EscortValues[0].ToFloat();
            // Index 1 is the four-byte period and is read with ToUInt; the rest are floats.
            var averageTime = parameter.Entry.EscortValues[1].ToUInt();
            var threshold = parameter.Entry.EscortValues[2].ToFloat();
            var hystersis = parameter.Entry.EscortValues[3].ToFloat();

            var details = new List<IMessageLogEntryDetail>();
            var tempAverage = parameterSet.ChannelTree.Get("TEMP_AVERAGE");
            // "0.00" gives two decimals, e.g. 85.126 becomes "85.13", formatted with the current
            // culture rather than parameter.Culture.
            details.Add(new MessageLogEntryDetail(tempAverage.GetText(parameter.Culture), temperature.ToString("0.00"), value));

            var confTempAveragePeriod = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_PERIOD");
            // The period is passed as the raw uint, not as a formatted string.
            details.Add(new MessageLogEntryDetail(confTempAveragePeriod.GetText(parameter.Culture), averageTime, value));

            var confTempThreshold = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_THRESHOLD");
            details.Add(new MessageLogEntryDetail(confTempThreshold.GetText(parameter.Culture), threshold.ToString("0.00"), value));

            var confTempHysteresis = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_HYSTERESIS");
            details.Add(new MessageLogEntryDetail(confTempHysteresis.GetText(parameter.Culture), hystersis.ToString("0.00"), value));

            return details;
        }
    }
}
