namespace Siemens.Automation.PMC.Com.Modbus
{
    public enum ReadDeviceIdCode : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0x00,
        /// <summary>
        /// basic device identification
        /// </summary>
        Basic = 0x01,
        /// <summary>
        /// regular device identification
        /// </summary>
        Regular = 0x02,
        /// <summary>
        /// extended device identification
        /// </summary>
        Extended = 0x03,
        /// <summary>
        /// specific device identification
        /// </summary>
        Specific = 0x04
    }
}
