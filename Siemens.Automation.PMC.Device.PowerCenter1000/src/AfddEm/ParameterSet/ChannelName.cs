/*
 * Channel-name constants for this device's parameter set. Each value equals its identifier.
 * AfddEmBreakerCurrentDisplay uses these names to register data points, build the alarm list and
 * choose display text.
 */
namespace Siemens.Automation.PMC.Device.AfddEm.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    public static class ChannelName
    {
        #region Graph Dataset

        /// <summary>
        /// This is the fallback source of display text, read only when the arc-fault trip state
        /// yields none.
        /// </summary>
        public const string ALARM_STATE_TRIP_STATE = "ALARM_STATE_TRIP_STATE";
        /// <summary>
        /// Takes precedence over ALARM_STATE_TRIP_STATE in UpdateDisplayText.
        /// </summary>
        public const string ALARM_STATE_TRIP_STATE_ARCFAULT = "ALARM_STATE_TRIP_STATE_ARCFAULT";
        /// <summary>
        /// Registered for the display but excluded from the alarm list, because it is the fourth
        /// registered name and Skip(4) drops it.
        /// </summary>
        public const string ALARM_STATE_LIMIT_VIOLATION = "ALARM_STATE_LIMIT_VIOLATION";
        public const string ALARM_STATE_OVERCURRENT_ALARM1 = "ALARM_STATE_OVERCURRENT_ALARM1";
        public const string ALARM_STATE_OVERCURRENT_ALARM2 = "ALARM_STATE_OVERCURRENT_ALARM2";
        public const string ALARM_STATE_UNDERCURRENT_ALARM1 = "ALARM_STATE_UNDERCURRENT_ALARM1";
        public const string ALARM_STATE_UNDERCURRENT_ALARM2 = "ALARM_STATE_UNDERCURRENT_ALARM2";
        public const string ALARM_STATE_OVERVOLTAGE_ALARM1 = "ALARM_STATE_OVERVOLTAGE_ALARM1";
        public const string ALARM_STATE_OVERVOLTAGE_ALARM2 = "ALARM_STATE_OVERVOLTAGE_ALARM2";
        public const string ALARM_STATE_UNDERVOLTAGE_ALARM1 = "ALARM_STATE_UNDERVOLTAGE_ALARM1";
        public const string ALARM_STATE_UNDERVOLTAGE_ALARM2 = "ALARM_STATE_UNDERVOLTAGE_ALARM2";
        /// <summary>
        /// Always registered first. The display's L1Name returns this value.
        /// </summary>
        public const string I_L1 = "I_L1";
        public const string ALARM_STATE_TEMP = "ALARM_STATE_TEMP";
        public const string ALARM_STATE_OPERATING_HOURS_LOADED = "ALARM_STATE_OPERATING_HOURS_LOADED";
        public const string ALARM_STATE_OPERATING_HOURS = "ALARM_STATE_OPERATING_HOURS";
        public const string ALARM_STATE_MECH_OPERATING_CYCLES = "ALARM_STATE_MECH_OPERATING_CYCLES";
        public const string ALARM_STATE_CNT_TRIP_CYCLES = "ALARM_STATE_CNT_TRIP_CYCLES";
        public const string ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES = "ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES";
        /// <summary>
        /// Neither LAST_OID name is among the data points the breaker current display registers.
        /// </summary>
        public const string LAST_OID_TRIP_LOG = "LAST_OID_TRIP_LOG";
        public const string LAST_OID_MESSAGE_LOG = "LAST_OID_MESSAGE_LOG";

        #endregion
    }
}
