namespace Siemens.Automation.PMC.Device.AuxCom.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Channel names for the auxiliary module; values must match its parameter set.
    /// </summary>
    public static class ChannelName
    {
        #region Graph Dataset

        public const string BREAKER_STATE_AUX_COM = "BREAKER_STATE_AUX_COM";
        public const string ALARM_STATE_TEMP = "ALARM_STATE_TEMP";
        public const string ALARM_STATE_OPERATING_HOURS = "ALARM_STATE_OPERATING_HOURS";
        public const string ALARM_STATE_MECH_OPERATING_CYCLES = "ALARM_STATE_MECH_OPERATING_CYCLES";
        public const string LAST_OID_TRIP_LOG = "LAST_OID_TRIP_LOG";
        public const string LAST_OID_MESSAGE_LOG = "LAST_OID_MESSAGE_LOG";

        #endregion
    }
}
