/*
 * Shared string keys for looking up channels and properties in a device parameter set, grouped as
 * ChannelName and PropertyName. Each constant's value equals its own identifier, except for the
 * bootloader constant: its value has a slash where the identifier has an underscore.
 */
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.BDS.ParameterSet
{
    public static class ChannelName
    {
        /// <summary>
        /// The slash separates BDS_GLOBAL_STATE, the channel that SetBlinkingMode also reads, from
        /// the member name that follows it.
        /// </summary>
        public const string BDS_GLOBAL_STATE_BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE = "BDS_GLOBAL_STATE/BDS_GLOBAL_DEVICE_STATE_BOOTLOADER_ACTIVE";

        public const string LAST_EVENT_LOG_OID = "LAST_EVENT_LOG_OID";

        public const string BDS_CNT_CHANGES = "BDS_CNT_CHANGES";
    }

    /// <summary>
    /// These are property keys rather than channel keys; the three SCRATCHPAD constants share one
    /// long prefix and differ only in their last segments.
    /// </summary>
    public static class PropertyName
    {
        public const string Firmware = "Firmware";

        public const string Variant = "Variant";

        public const string BDS_ID_IM1_DATA = "BDS_ID_IM1_DATA";

        public const string BDS_ID_IM1_DATA_IM1_DATA_TAG_FUNKTION = "BDS_ID_IM1_DATA_IM1_DATA_TAG_FUNKTION";

        public const string BDS_ID_IM1_DATA_IM1_DATA_TAG_LOCATION = "BDS_ID_IM1_DATA_IM1_DATA_TAG_LOCATION";

        public const string IM0Data = "IM0Data";

        public const string SubnetMask = "SubnetMask";

        public const string Gateway = "Gateway";

        public const string MACAddress = "MACAddress";

        public const string SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_MAC_ADDRESS_1_MAC_ADDR = "SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_MAC_ADDRESS_1_MAC_ADDR";

        public const string SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_IP_ADDRESS_IPV4_ADDR = "SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_IP_ADDRESS_IPV4_ADDR";

        public const string SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_SUBNET_IPV4_ADDR = "SCRATCHPAD_MODULE_0_PROFINET_PowerConfig_SCRATCHPAD_PROFINET_SUBNET_IPV4_ADDR";
    }
}
