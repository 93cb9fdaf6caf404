using System;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Helper
{
    /// <summary>
    /// Bluetooth device addresses: the platform writes them AA:BB:CC:DD:EE:FF; the project stores
    /// the bytes in reverse order joined by '-' (FF-EE-DD-CC-BB-AA), the form
    /// BluetoothComInterfaceDataProvider.BluetoothAddressFromStorage reads back.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// A null address stays null (a storage entry built without a Bluetooth item).
        /// </summary>
        public static string DeviceAddressToStorageString(string address)
        {
            return address == null ? null : string.Join("-", address.Split(':', '-').Reversed());
        }

        /// <summary>
        /// With reverse the bytes come back in the platform's order.
        /// </summary>
        public static string DeviceAddressFromStorageString(string storageString, bool reverse)
        {
            var bytes = storageString.Split('-');
            return string.Join(":", reverse ? bytes.Reversed() : bytes);
        }

        /// <summary>
        /// Valid: a MAC address that is not all zeros.
        /// </summary>
        public static bool AddressIsValid(this IBluetoothDevice device)
        {
            try
            {
                return device != null && !MacAddress.Parse(device.Address).IsEmpty;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
