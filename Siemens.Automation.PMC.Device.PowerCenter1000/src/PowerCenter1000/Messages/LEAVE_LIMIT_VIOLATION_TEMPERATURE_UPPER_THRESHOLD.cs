/*
 * Describes the log event for leaving the upper temperature threshold violation, with Error
 * category, id, mnemonic, escort layout and localized title. GetDetailsAsync requires a 16-byte
 * escort payload and loads the parameter set. It builds the same four temperature rows as the
 * entering event, tagged with the LeaveParameters text. When the entry has a reference entry, that
 * entry's details are appended, so both sets of values can appear in one list.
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
    public class LEAVE_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.Error; }
        }

        internal override EventId Id
        {
            get { return EventIds.LEAVE_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD; }
        }

        internal override string Mnemonic
        {
            get { return "LEAVE_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD"; }
        }

        /// <summary>
        /// Four 4-byte values, 16 bytes; the period is a UInt32 and the other three are floats.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new []
            {
                sizeof (Single), //Temperature
                sizeof (UInt32), //Average Period
                sizeof (Single), //Threshold
                sizeof (Single), //Hysteresis
            };
        }

        internal override Task<String> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("Event_LEAVE_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD", parameter.Culture));
        }

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // Any payload other than 16 bytes bypasses both the four rows and the reference-entry
            // rows and returns the base result.
            if (parameter.Entry.EscortValues.GetSize() != sizeof(Int32)*4)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var parameterSet = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);
            // LeaveParameters replaces EnterParameters as the third argument of each row; the
            // labels and lookups match the entering event.
            var value = GetResource("LeaveParameters", parameter.Culture);
            var temperature = parameter.Entry.EscortValues[0].ToFloat();
            // ToUInt reads the four-byte period at index 1.
            var averageTime = parameter.Entry.EscortValues[1].ToUInt();
            var threshold = parameter.Entry.EscortValues[2].ToFloat();
            var hystersis = parameter.Entry.EscortValues[3].ToFloat();

            var details = new List<IMessageLogEntryDetail>();
            var tempAverage = parameterSet.ChannelTree.Get("TEMP_AVERAGE");
            // Temperature, threshold and hysteresis are shown with two decimals in the current
            // culture.
            details.Add(new MessageLogEntryDetail(tempAverage.GetText(parameter.Culture), temperature.ToString("0.00"), value));

            var confTempAveragePeriod = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_PERIOD");
            details.Add(new MessageLogEntryDetail(confTempAveragePeriod.GetText(parameter.Culture), averageTime, value));

            var confTempThreshold = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_THRESHOLD");
            details.Add(new MessageLogEntryDetail(confTempThreshold.GetText(parameter.Culture), threshold.ToString("0.00"), value));

            var confTempHysteresis = parameterSet.PropertyTree.Get("CONF_TEMP_AVERAGE_HYSTERESIS");
            details.Add(new MessageLogEntryDetail(confTempHysteresis.GetText(parameter.Culture), hystersis.ToString("0.00"), value));

            // With no reference entry the list holds just these four rows; otherwise the
            // referenced entry's rows, awaited through parameter.Resolver, follow after them in
            // the order that call returns them.
            if (parameter.Entry.ReferenceEntry != null)
            {
                var readOnlyCollection = await parameter.Entry.ReferenceEntry.GetDetailsAsync(parameter.Resolver).ConfigureAwait(false);
                details.AddRange(readOnlyCollection);
            }
            return details;
        }
    }
}
