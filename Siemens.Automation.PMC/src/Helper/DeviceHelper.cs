using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC2200;
using Siemens.Automation.PMC.Device.PAC3100;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC3200T;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Device.Sentron3VA;

namespace Siemens.Automation.PMC.Helper
{
    /// <summary>
    /// Helper class for device.
    /// </summary>
    public static class DeviceHelper
    {
        /// <summary>
        /// Gets the in memory device storage.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        public static InMemoryDeviceStorage GetInMemoryDeviceStorage(this DeviceInfoAdvanced deviceInfo)
        {
            var deviceStorage = new InMemoryDeviceStorage();
            // A PAC4200 gets a TCP provider with protocol id left at its default and the Modbus
            // gateway slot 1 port.
            if (deviceInfo.TypeId == PAC4200.TypeId)
            {
                deviceStorage.Name = deviceInfo.Name;
                deviceStorage.ComInterfaceDataProvider = new TcpComInterfaceDataProvider(
                    HostAddress.Parse(deviceInfo.IPAddress),
                    TcpPort.FromInt(deviceInfo.Port),
                    ModbusAddress.Default,
                    default(ProtocolId),
                    TcpPort.ModbusGatewaySlot1);
            }
            else
            {
                deviceStorage.Name = deviceInfo.Name;
                deviceStorage.ComInterfaceDataProvider = new TcpComInterfaceDataProvider(
                    HostAddress.Parse(deviceInfo.IPAddress),
                    TcpPort.FromInt(deviceInfo.Port),
                    deviceInfo.TypeId != Sentron3VA.TypeId ? ModbusAddress.Default : new ModbusAddress(deviceInfo.ModbusAddress));
            }
            return deviceStorage;
        }

        /// <summary>
        /// Gets the in memory device storage for serial port device.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        public static InMemoryDeviceStorage GetInMemoryDeviceStorageForSerialPACDevice(this DeviceInfoAdvanced deviceInfo)
        {
            // Serial devices are addressed only by their Modbus address over RS485, with no IP
            // address.
            var deviceStorage = new InMemoryDeviceStorage
            {
                Name = deviceInfo.Name,
                DeviceInterfaceId = DeviceInterfaceId.Rs485,
                ComInterfaceDataProvider =
                    new DeviceAddressComInterfaceDataProvider(new ModbusAddress(deviceInfo.ModbusAddress))
            };

            return deviceStorage;
        }

        /// <summary>
        /// Function to check if gateway links can be created b/w the device and its parent
        /// </summary>
        /// <param name="typeId">Type of device, which acts as child</param>
        /// <param name="parentTypeId">Type of device, which acts as parent</param>
        /// <returns></returns>
        public static bool CanCreateGatewayLink(TypeId typeId, TypeId parentTypeId)
        {
            // Links are allowed only from a serial-capable device to a PAC4200 parent, or from a
            // 3VA to a COMx00 parent.
            return (typeId.IsSerialSupportedDevice() && parentTypeId == PAC4200.TypeId) || 
                    (typeId == Sentron3VA.TypeId && parentTypeId.IsCOMx00());
        }

        /// <summary>
        /// The meters that can sit on the RS485 bus behind a PAC4200 gateway: the types that have
        /// an Rs485 com interface.
        /// </summary>
        public static bool IsSerialSupportedDevice(this TypeId typeId)
        {
            return typeId == PAC2200.TypeId || typeId == PAC3100.TypeId || typeId == PAC3200.TypeId ||
                   typeId == PAC3200T.TypeId || typeId == PAC4200.TypeId;
        }
    }
}
