/*
 * Property-name constants for this device's parameter set, grouped into variant,
 * device-information and configuration regions. Each value equals its identifier.
 */
namespace Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    public static class PropertyName
    {
        #region Variant Specific

        public const string Variant = "Variant";

        #endregion

        #region Device Information

        public const string IDENT_IM0 = "IDENT_IM0";

        #endregion
        #region Device Configuration

        /// <summary>
        /// The network configuration names come in two triplets: PARAM_STATIC_* and the plain
        /// PARAM_IP_ADDRESS, PARAM_SUBNETMASK and PARAM_GATEWAY, each a separate parameter.
        /// </summary>
        public const string PARAM_DHCP = "PARAM_DHCP";
        public const string PARAM_STATIC_IP_ADDRESS = "PARAM_STATIC_IP_ADDRESS";
        public const string PARAM_STATIC_SUBNETMASK = "PARAM_STATIC_SUBNETMASK";
        public const string PARAM_STATIC_GATEWAY = "PARAM_STATIC_GATEWAY";
        public const string PARAM_IP_ADDRESS = "PARAM_IP_ADDRESS";
        public const string PARAM_SUBNETMASK = "PARAM_SUBNETMASK";
        public const string PARAM_GATEWAY = "PARAM_GATEWAY";
        public const string PARAM_IP_PORT_NUMBER = "PARAM_IP_PORT_NUMBER";
        public const string PARAM_SNTP_MODE = "PARAM_SNTP_MODE";
        /// <summary>
        /// These three delayed-acknowledge names differ only in suffix. AfddEm's Configure
        /// registers a structure factory for DelayedAcknowledgeCommandStatus under Modbus TCP.
        /// </summary>
        public const string PARAM_DELAYED_ACKNOWLEDGE_COMMAND_STATUS = "PARAM_DELAYED_ACKNOWLEDGE_COMMAND_STATUS";
        public const string PARAM_DELAYED_ACKNOWLEDGE_READ_LOG_STATUS = "PARAM_DELAYED_ACKNOWLEDGE_READ_LOG_STATUS";
        public const string PARAM_DELAYED_ACKNOWLEDGE_RESPONSE_LOG = "PARAM_DELAYED_ACKNOWLEDGE_RESPONSE_LOG";

        #endregion
    }
}
