/*
 * Holds data-point channel names, most of them group/member paths joined by a slash.
 */
namespace Siemens.Automation.PMC.Device.TD400.ParameterSet
{
    public static class ChannelName
    {
        public const string TD400_ETU_POWER_STATE_Enable = "TD400_ETU_POWER_STATE/Enable";
        public const string TD400_ETU_CONNECTION_STATE_3WL_CONNECTION_STATE = "TD400_ETU_CONNECTION_STATE/3WL_CONNECTION_STATE";
        public const string TD400_ETU_CONNECTION_STATE_3VA_CONNECTION_STATE = "TD400_ETU_CONNECTION_STATE/3VA_CONNECTION_STATE";
        public const string TD400_DEVICE_POWER_STATE_BATTERY_LEVEL_STATE = "TD400_DEVICE_POWER_STATE/BATTERY_LEVEL_STATE";
        /// <summary>
        /// TD400DeviceAction reads a status under this same literal, and a nonzero value there
        /// triggers the password prompt.
        /// </summary>
        public const string PasskeyStatus = "PasskeyStatus";
    }
}
