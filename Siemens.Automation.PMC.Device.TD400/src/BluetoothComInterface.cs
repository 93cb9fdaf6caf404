/*
 * Supplies Modbus communication over Bluetooth for the TD400 and for devices reached through it.
 * The constructor takes the Bluetooth device from the manager, using the name and address in the
 * provider data. If that yields null and a device has been assigned, the Bluetooth device of the
 * gateway parent's com interface is used instead. Assigning Device also fixes the Modbus slave
 * address for that device type. The interface ids depend on whether the device is the TD400
 * itself. GetAsync builds a new communication from the factory on each call, or returns null when
 * no Bluetooth device could be found.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Com.Bluetooth;
using JetBrains.Annotations;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class BluetoothComInterface : IBluetoothComInterface
    {
        private IDeviceAddress _deviceAddress;
        private IDevice _device;
        private readonly IBluetoothCommunicationFactory _communicationFactory;
        private IBluetoothDevice _bluetoothDevice;

        public virtual async Task<IBluetoothDevice> GetBluetoothDeviceAsync()
        {
            await SetBluetoothDeviceAsync();
            return _bluetoothDevice;
        }

        public virtual Task<ICommunication> GetAsync() => ((IComInterface) this).GetAsync();
        
        /// <summary>
        /// The provider must be a BluetoothComInterfaceDataProvider, because any other type makes
        /// this cast throw.
        /// </summary>
        public BluetoothComInterface(IComInterfaceDataProvider provider, IBluetoothCommunicationFactory communicationFactory, IBluetoothImplementation manager)
        {
            var data = (BluetoothComInterfaceDataProvider) provider;
            _bluetoothDevice = manager.GetBluetoothDevice(data.BluetoothName, data.BluetoothAddress);
            _communicationFactory = communicationFactory;
        }

        IDevice IComInterface.Device
        {
            set
            {
                _device = value;
                // Device must be set before DeviceAddress or ToAddressStringAsync is used, since
                // the address is only computed here. For example, a 3VA device type gives address
                // 4.
                _deviceAddress = DeviceAddress.Parse(_device.TypeId.GetTD400ModbusAddress());
            }
        }

        IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;

        /// <summary>
        /// Before Device is set, _device is null and the comparison is false, so FrontSideBus is
        /// reported.
        /// </summary>
        DeviceInterfaceId IComInterface.DeviceInterfaceId => _device?.TypeId == TD400.TypeId ? DeviceInterfaceId.Bluetooth : DeviceInterfaceId.FrontSideBus;

        PcInterfaceId IComInterface.PcInterfaceId
        {
            // The setter ignores its value, so this id always follows the device type.
            get => _device?.TypeId == TD400.TypeId ? PcInterfaceId.Bluetooth : PcInterfaceId.OverTD400;
            set { }
        }

        ProtocolId IComInterface.ProtocolId => ModbusTcpRtu.ProtocolId ;

        int IComInterface.ExternalIdentifier
        {
            get => -1;
            set { }
        }

        async Task<ICommunication> IComInterface.GetAsync()
        {
            await SetBluetoothDeviceAsync().ConfigureAwait(false);
            if (_bluetoothDevice == null)
                return await Task.FromResult((ICommunication) null);
            return await Task.FromResult(_communicationFactory.Create(_bluetoothDevice));
        }

        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
        {
            return Task.FromResult(_deviceAddress.ToAddressString());
        }
        
        private async Task SetBluetoothDeviceAsync()
        {
            // The gateway lookup runs only while no Bluetooth device is known. Once one is found
            // it is kept in the field, and later calls skip the lookup.
            if (_bluetoothDevice == null && _device != null)
            {
                // Use the bluetooth device of the gateway parent when attached to one
                var parent = await ((IProjectItem) _device).GetLinksAsync().ConfigureAwait(false);
                if (await parent.GetGatewayParentAsync().ConfigureAwait(false) is var parentDevice && parentDevice != null)
                    if (await parentDevice.GetComInterfaceAsync().ConfigureAwait(false) is IBluetoothComInterface parentComInterface)
                        _bluetoothDevice = await parentComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
            }
        }
    }
}
