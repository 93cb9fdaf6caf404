/*
 * Channel-name constants for the SmartFuse parameter set, each equal to its identifier. Unlike the
 * AfddEm and McbEm sets, it has no trip-state, trip-cycle or mechanical-cycle channels.
 */
namespace Siemens.Automation.PMC.Device.SmartFuse.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    public static class ChannelName
    {
        #region Graph Dataset

        public const string ALARM_STATE_OVERCURRENT_ALARM1 = "ALARM_STATE_OVERCURRENT_ALARM1";
        public const string ALARM_STATE_OVERCURRENT_ALARM2 = "ALARM_STATE_OVERCURRENT_ALARM2";
        public const string ALARM_STATE_UNDERCURRENT_ALARM1 = "ALARM_STATE_UNDERCURRENT_ALARM1";
        public const string ALARM_STATE_UNDERCURRENT_ALARM2 = "ALARM_STATE_UNDERCURRENT_ALARM2";
        public const string I_L1 = "I_L1";
        public const string ALARM_STATE_TEMP = "ALARM_STATE_TEMP";
        public const string ALARM_STATE_OPERATING_HOURS_LOADED = "ALARM_STATE_OPERATING_HOURS_LOADED";
        public const string ALARM_STATE_OPERATING_HOURS = "ALARM_STATE_OPERATING_HOURS";
        /// <summary>
        /// Only the message-log OID exists here; there is no LAST_OID_TRIP_LOG.
        /// </summary>
        public const string LAST_OID_MESSAGE_LOG = "LAST_OID_MESSAGE_LOG";

        #endregion
    }
}
