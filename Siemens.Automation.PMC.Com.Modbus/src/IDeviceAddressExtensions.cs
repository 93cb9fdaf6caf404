using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class IDeviceAddressExtensions
    {
        #region public methods

        /// <summary>
        /// A null address, or one that cannot be read as a byte, falls back to the default Modbus
        /// address.
        /// </summary>
        public static byte ToModbusAddress(this IDeviceAddress deviceAddress)
        {
            if (deviceAddress == null)
            {
                return ModbusAddress.Default.ToByte();
            }

            return deviceAddress.GetAs(ModbusAddress.Default.ToByte());
        }

        #endregion
    }
}
