/*
 * Channel-name constants for the McbEm parameter set. Each value equals its identifier. Compared
 * with the AfddEm channel set, it has no arc-fault trip state, limit-violation or voltage alarm
 * channels.
 */
namespace Siemens.Automation.PMC.Device.McbEm.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    public static class ChannelName
    {
        #region Graph Dataset

        /// <summary>
        /// This is the only trip-state channel here; there is no arc-fault variant.
        /// </summary>
        public const string ALARM_STATE_TRIP_STATE = "ALARM_STATE_TRIP_STATE";
        public const string ALARM_STATE_OVERCURRENT_ALARM1 = "ALARM_STATE_OVERCURRENT_ALARM1";
        public const string ALARM_STATE_OVERCURRENT_ALARM2 = "ALARM_STATE_OVERCURRENT_ALARM2";
        public const string ALARM_STATE_UNDERCURRENT_ALARM1 = "ALARM_STATE_UNDERCURRENT_ALARM1";
        public const string ALARM_STATE_UNDERCURRENT_ALARM2 = "ALARM_STATE_UNDERCURRENT_ALARM2";
        /// <summary>
        /// The same I_L1 string as in the AfddEm and SmartFuse sets.
        /// </summary>
        public const string I_L1 = "I_L1";
        public const string ALARM_STATE_TEMP = "ALARM_STATE_TEMP";
        public const string ALARM_STATE_OPERATING_HOURS_LOADED = "ALARM_STATE_OPERATING_HOURS_LOADED";
        public const string ALARM_STATE_OPERATING_HOURS = "ALARM_STATE_OPERATING_HOURS";
        public const string ALARM_STATE_MECH_OPERATING_CYCLES = "ALARM_STATE_MECH_OPERATING_CYCLES";
        public const string ALARM_STATE_CNT_TRIP_CYCLES = "ALARM_STATE_CNT_TRIP_CYCLES";
        public const string ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES = "ALARM_STATE_SHORT_CIRCUIT_TRIP_CYCLES";
        /// <summary>
        /// Both log OID channels are present, as in the AfddEm set.
        /// </summary>
        public const string LAST_OID_TRIP_LOG = "LAST_OID_TRIP_LOG";
        public const string LAST_OID_MESSAGE_LOG = "LAST_OID_MESSAGE_LOG";

        #endregion
    }
}
