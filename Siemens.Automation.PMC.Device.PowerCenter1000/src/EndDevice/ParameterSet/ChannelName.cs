namespace Siemens.Automation.PMC.Device.EndDevice.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Channel names shared by the end devices.
    /// </summary>
    public static class ChannelName
    {
        #region Device Alarms

        public const string ALARM_STATE = "ALARM_STATE";

        #endregion
    }
}
