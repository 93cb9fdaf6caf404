namespace Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet
{
    /// <summary>
    ///     Holds function returning some statically indexed names. All methods will create a string
    ///     using string.Format method.
    /// </summary>
    public static class IndexedNames
    {
        /// <summary>
        ///     Gets the name of PARAM_ZIGBEE_INSTALLATION_CODE#ADRESS.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The name.</returns>
        public static string GetNameOf_PARAM_ZIGBEE_INSTALLATION_CODE_UNIT_ID(int address)
        {
            // Address is appended without padding or separator, e.g. 3 yields
            // PARAM_ZIGBEE_INSTALLATION_CODE_UNIT_ID3.
            return string.Format("PARAM_ZIGBEE_INSTALLATION_CODE_UNIT_ID{0}", address);
        }

        /// <summary>
        ///     Gets the name of PARAM_MAC_ADDRESS#ADRESS.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The name.</returns>
        public static string GetNameOf_PARAM_MAC_ADDRESS_UNIT_ID(int address)
        {
            return string.Format("PARAM_MAC_ADDRESS_UNIT_ID{0}", address);
        }

        /// <summary>
        /// Gets the pairing status name for an end device slot, e.g. 12 yields
        /// IDENT_PAIRING_STATUS_UNIT_ID12.
        /// </summary>
        public static string GetNameOf_IDENT_PAIRING_STATUS_UNIT_ID(int address)
        {
            return string.Format("IDENT_PAIRING_STATUS_UNIT_ID{0}", address);
        }

        /// <summary>
        /// Gets the device status name for an end device slot; the address is not range-checked.
        /// </summary>
        public static string GetNameOf_IDENT_DEVICE_STATUS_UNIT_ID(int address)
        {
            return string.Format("IDENT_DEVICE_STATUS_UNIT_ID{0}", address);
        }
    }
}
