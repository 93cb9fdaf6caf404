/*
 * Connects to a device over Bluetooth. The constructor resolves the Bluetooth device once from the
 * name and address in the data provider. GetAsync then wraps it in a communication object from the
 * factory. The interface reports fixed values: device address 255, Bluetooth as both device and PC
 * interface, and the Modbus TCP/RTU protocol id.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Bluetooth;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class BluetoothComInterface : IBluetoothComInterface
    {
        private IDevice _device;
        private IBluetoothCommunicationFactory _communicationFactory;
        private IBluetoothDevice _bluetoothDevice;

        public virtual Task<IBluetoothDevice> GetBluetoothDeviceAsync()
        {
            return Task.FromResult(_bluetoothDevice);
        }

        public BluetoothComInterface(IComInterfaceDataProvider provider, IBluetoothCommunicationFactory communicationFactory, IBluetoothImplementation manager)
        {
            // The cast throws InvalidCastException for any other provider type, so this class
            // works only with a BluetoothComInterfaceDataProvider.
            var dataProvider = (BluetoothComInterfaceDataProvider) provider;
            
            // If no device is found here, every later GetAsync call returns null instead of
            // creating a communication.
            _bluetoothDevice = manager.GetBluetoothDevice(dataProvider.BluetoothName, dataProvider.BluetoothAddress);
            _communicationFactory = communicationFactory;
        }

        IDevice IComInterface.Device
        {
            set => _device = value;
        }

        IDeviceAddress IComInterface.DeviceAddress => DeviceAddress.Parse("255");

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Bluetooth;

        /// <summary>
        /// Values assigned to the setter are dropped, so reads always give Bluetooth.
        /// </summary>
        PcInterfaceId IComInterface.PcInterfaceId { get => PcInterfaceId.Bluetooth; set {} }
        ProtocolId IComInterface.ProtocolId { get => ModbusTcpRtu.ProtocolId; }

        /// <summary>
        /// Reads always give -1, whatever value is assigned.
        /// </summary>
        int IComInterface.ExternalIdentifier { get => -1; set { } }

        async Task<ICommunication> IComInterface.GetAsync()
        {
            if (_bluetoothDevice == null)
                return await Task.FromResult<ICommunication>(null);
            return await Task.FromResult(_communicationFactory.Create(_bluetoothDevice));
        }

        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
        {
            // Every slave address maps to the same string "255", the same value used for
            // DeviceAddress.
            return Task.FromResult("255");
        }
    }

}
