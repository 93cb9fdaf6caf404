/*
 * Builds an in-memory device storage entry named deviceName that records a Bluetooth item's name
 * and address for the Bluetooth interface.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Helper;

namespace Siemens.Automation.PMC.Bluetooth
{
    public static class BluetoothItemExtensions
    {
        /// <summary>
        /// A null item is allowed: its name and address are then stored as null, and a null address
        /// is passed on to DeviceAddressToStorageString.
        /// </summary>
        public static InMemoryDeviceStorage GetInMemoryDeviceStorage(this BluetoothItemBase item, string deviceName)
        {
            var deviceStorage = new InMemoryDeviceStorage { Name = deviceName };
            deviceStorage.ComInterfaceDataProvider = new BluetoothComInterfaceDataProvider { BluetoothName = item?.Name, BluetoothAddress = item?.Address };
            deviceStorage.DeviceInterfaceId = DeviceInterfaceId.Bluetooth;
            deviceStorage.Properties.Add("DeviceAddress", Helper.Helper.DeviceAddressToStorageString(item?.Address));
            deviceStorage.Properties.Add("TagFunction", item?.Name);
            return deviceStorage;
        }
    }
}
