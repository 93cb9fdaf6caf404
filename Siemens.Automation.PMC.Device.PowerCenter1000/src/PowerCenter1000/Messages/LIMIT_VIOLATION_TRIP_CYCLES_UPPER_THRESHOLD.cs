/*
 * Describes the log event for the trip-cycle counter exceeding its upper threshold, with Error
 * category, id, mnemonic, escort layout and localized title. GetDetailsAsync accepts an 8-byte
 * escort payload and loads the parameter set. It returns two detail rows, the counter labelled by
 * the CNT_TRIP_CYCLES channel item and the threshold by the CONF_CNT_TRIP_CYCLES_THRESHOLD
 * property item, both tagged with the localized text of the General property item.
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
    public class LIMIT_VIOLATION_TRIP_CYCLES_UPPER_THRESHOLD : Event
    {
        internal override EventCategory Category
        {
            get { return EventCategory.Error; }
        }

        internal override EventId Id
        {
            get { return EventIds.LIMIT_VIOLATION_TRIP_CYCLES_UPPER_THRESHOLD; }
        }

        internal override String Mnemonic
        {
            get { return "LIMIT_VIOLATION_TRIP_CYCLES_UPPER_THRESHOLD"; }
        }

        /// <summary>
        /// Two 4-byte values in escort order, the counter and then the configured threshold, 8
        /// bytes in all.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new int[]
            {
                sizeof(UInt32), // count
                sizeof(UInt32), //IConfTripCyclesThreshold
            };
        }

        internal override Task<String> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task<String>.FromResult(Event.GetResource("Event_LIMIT_VIOLATION_TRIP_CYCLES_UPPER_THRESHOLD", parameter.Culture));
        }

        internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // 2 × 4 = 8 bytes, the sum of the sizes above; other lengths are left to the base
            // GetDetailsAsync.
            if (parameter.Entry.EscortValues.GetSize() != sizeof(Int32) * 2)
            {
                return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
            }

            var parameterSet = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);

            // The General item's localized text serves as the third argument of both rows instead
            // of a resource string; GetText is called once per row.
            var generalGroup = parameterSet.PropertyTree.Get<IParameterSetItem>("General");
            // Index 0 holds the counter and index 1 the threshold, in the order of
            // GetSizesOfParameter.
            var cntTripCycle = parameter.Entry.EscortValues[0].ToFloat();
            var cntTripCycleThreshold = parameter.Entry.EscortValues[1].ToFloat();

            var details = new List<IMessageLogEntryDetail>();
            var parameterSetItem = parameterSet.ChannelTree.Get<IParameterSetItem>("CNT_TRIP_CYCLES");
            // The counter value is passed to the row as a UInt32 rather than as a formatted
            // string.
            details.Add(new MessageLogEntryDetail(parameterSetItem.GetText(parameter.Culture), (UInt32)cntTripCycle, generalGroup.GetText(parameter.Culture)));

            var confCntTripCycleThresholdDevice = parameterSet.PropertyTree.Get<IParameterSetItem>("CONF_CNT_TRIP_CYCLES_THRESHOLD");
            details.Add(new MessageLogEntryDetail(confCntTripCycleThresholdDevice.GetText(parameter.Culture), (UInt32)cntTripCycleThreshold, generalGroup.GetText(parameter.Culture)));

            return details;
      }
    }


}
