namespace Siemens.Automation.PMC.Com.Modbus
{
    public enum ReadDeviceIdObjectId : byte
    {
        VendorName = 0x00,
        ProductCode = 0x01,
        MajorMinorRevision = 0x02,
        VendorUrl = 0x03,
        ProductName = 0x04,
        ModelName = 0x05,
        UserApplicationName = 0x06,
        Reserved0x07 = 0x07,
        Reserved0x7F = 0x7F,
        Private0x80 = 0x80,
        /// <summary>
        /// 0x80 to 0xFF form the private range. 0x07 to 0x7F are reserved, and only their bounds
        /// are named here.
        /// </summary>
        Private0xFF = 0xFF
    }
}
