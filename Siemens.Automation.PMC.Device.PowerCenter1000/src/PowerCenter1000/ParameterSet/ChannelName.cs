namespace Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Channel names for the gateway; the log object ids share their names with the end device
    /// channels.
    /// </summary>
    public static class ChannelName
    {
        #region Input/Output

        public const string PARAM_DATE_TIME = "PARAM_DATE_TIME";

        #endregion

        #region Graph Dataset

        public const string LAST_OID_TRIP_LOG = "LAST_OID_TRIP_LOG";
        public const string LAST_OID_MESSAGE_LOG = "LAST_OID_MESSAGE_LOG";

        #endregion
    }
}
