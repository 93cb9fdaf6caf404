/*
 * Feeds the inherited end-device breaker current display with this device's names: the current
 * channel, the rated-current property, the data points to register and the alarm subset. The alarm
 * list is derived from the registration list by position, so the order of the yield statements
 * matters. Display text comes from the arc-fault trip state first and falls back to the general
 * trip state.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.AfddEm
{
    class AfddEmBreakerCurrentDisplay : EndDeviceBreakerCurrentDisplay
    {
        protected override string InName => ParameterSet.PropertyName.In;

        protected override string L1Name => ParameterSet.ChannelName.I_L1;

        /// <summary>
        /// Skip(4) drops I_L1, both trip states and ALARM_STATE_LIMIT_VIOLATION, leaving 14 alarm
        /// names starting at ALARM_STATE_OVERCURRENT_ALARM2. Inserting or moving entries among the
        /// first four yields changes which names count as alarms.
        /// </summary>
        protected override IEnumerable<string> GetAlarmDataPointsNames()
        {
            // Remove first 4 values (no alarms)
            return GetDataPointsNamesToRegister().Skip(4);
        }

        /// <summary>
        /// Order is significant. GetAlarmDataPointsNames treats everything after the fourth entry
        /// as an alarm.
        /// </summary>
        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return ParameterSet.ChannelName.I_L1;
            yield return ParameterSet.ChannelName.ALARM_STATE_TRIP_STATE_ARCFAULT;
            yield return ParameterSet.ChannelName.ALARM_STATE_TRIP_STATE;
            yield return ParameterSet.ChannelName.ALARM_STATE_LIMIT_VIOLATION;
            yield return ParameterSet.ChannelName.ALARM_STATE_OVERCURRENT_ALARM2;
            yield return ParameterSet.ChannelName.ALARM_STATE_OVERCURRENT_ALARM1;
            yield return ParameterSet.ChannelName.ALARM_STATE_OVERVOLTAGE_ALARM2;
            yield return ParameterSet.ChannelName.ALARM_STATE_OVERVOLTAGE_ALARM1;
            yield return ParameterSet.ChannelName.ALARM_STATE_UNDERCURRENT_ALARM2;
            yield return ParameterSet.ChannelName.ALARM_STATE_UNDERCURRENT_ALARM1;
            yield return ParameterSet.ChannelName.ALARM_STATE_UNDERVOLTAGE_ALARM2;
            yield return ParameterSet.ChannelName.ALARM_STATE_UNDERVOLTAGE_ALARM1;
            yield return ParameterSet.ChannelName.ALARM_STATE_TEMP;
            yield return ParameterSet.ChannelName.ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES;
            yield return ParameterSet.ChannelName.ALARM_STATE_CNT_TRIP_CYCLES;
            yield return ParameterSet.ChannelName.ALARM_STATE_MECH_OPERATING_CYCLES;
            yield return ParameterSet.ChannelName.ALARM_STATE_OPERATING_HOURS;
            yield return ParameterSet.ChannelName.ALARM_STATE_OPERATING_HOURS_LOADED;
        }

        protected override bool UpdateDisplayText(ChangedValues values, out bool valueReceived)
        {
            string displayText;
            // The arc-fault trip state wins. When it yields text, the general trip state is never
            // read.
            if (GetDisplayText(ParameterSet.ChannelName.ALARM_STATE_TRIP_STATE_ARCFAULT, values, out displayText, out valueReceived))
            {
                DisplayText = displayText;
                return true;
            }

            bool tempValueReceived;
            // Fallback is the general trip state. Its received flag goes into a temporary so that
            // it does not overwrite the flag from the first call.
            if (GetDisplayText(ParameterSet.ChannelName.ALARM_STATE_TRIP_STATE, values, out displayText, out tempValueReceived))
            {
                // The result is true if either the arc-fault channel or the trip-state channel was
                // received in values.
                valueReceived |= tempValueReceived;
                DisplayText = displayText;
                return true;
            }

            // Neither channel produced text, so DisplayText keeps its previous value.
            return false;
        }
    }
}
