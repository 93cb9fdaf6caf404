namespace Siemens.Automation.PMC.Device.EndDevice.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Property names shared by the end devices, used for identity and Zigbee pairing data.
    /// </summary>
    public static class PropertyName
    {
        public const string Variant = "Variant";
        public const string PARAM_ZIGBEE_INSTALLATION_CODE = "PARAM_ZIGBEE_INSTALLATION_CODE";
        public const string PARAM_MAC_ADDRESS = "PARAM_MAC_ADDRESS";
        public const string IDENT_IM1_FUNCTION = "IDENT_IM1_FUNCTION";
        public const string IDENT_IM0 = "IDENT_IM0";
        public const string OrderNumber = "OrderNumber";
        public const string SerialNumber = "SerialNumber";
    }
}
