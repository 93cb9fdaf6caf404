/*
 * Holds property names; TD400DeviceAction uses matching literals for Firmware, TD_IM0_DATA,
 * PassKey and Variant when validating and writing the passkey.
 */
namespace Siemens.Automation.PMC.Device.TD400.ParameterSet
{
    public static class PropertyName
    {
        public const string Firmware = "Firmware";
        public const string DeviceName = "DeviceName";
        public const string TD_IM0_DATA = "TD_IM0_DATA";
        public const string PassKey = "PassKey";
        public const string TagFunction = "TagFunction";
        public const string DeviceAddress = "DeviceAddress";
        public const string Variant = "Variant";
    }
}
