/*
 * Gives a device a Bluetooth communication channel. The constructor looks up a Bluetooth device
 * from the provider's name and address through the manager. If that lookup yields null, the device
 * is looked up again later from the gateway parent's Bluetooth interface. That fallback runs on
 * each call to GetAsync or GetBluetoothDeviceAsync, but only after Device has been set. GetAsync
 * then builds an ICommunication from the device through the factory, or returns null when no
 * device is found.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class BluetoothComInterface:IBluetoothComInterface
    {
        #region fields

        private IDeviceAddress _deviceAddress;
        private IDevice _device;
        private IBluetoothCommunicationFactory _communicationFactory;
        private IBluetoothDevice _bluetoothDevice;

        #endregion

        #region constructor
        public BluetoothComInterface(IComInterfaceDataProvider provider, IBluetoothCommunicationFactory communicationFactory, IBluetoothImplementation manager)
        {
            // The direct cast throws InvalidCastException when the provider is any other data
            // provider type.
            var comInterfaceDataProvider = (BluetoothComInterfaceDataProvider)provider;

            _bluetoothDevice = manager.GetBluetoothDevice(comInterfaceDataProvider.BluetoothName, comInterfaceDataProvider.BluetoothAddress);

            _communicationFactory = communicationFactory;
        }

        #endregion

        #region properties

        IDevice IComInterface.Device
        {
            set
            {
                _device = value;
                // Each assignment of Device resets the address to "0". Until Device is set,
                // _deviceAddress is null.
                _deviceAddress = DeviceAddress.Parse("0");
            }
        }

        IDeviceAddress IComInterface.DeviceAddress => _deviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Bluetooth;

        PcInterfaceId IComInterface.PcInterfaceId
        {
            get => PcInterfaceId.Bluetooth;
            // The setter discards the value, so the interface always reports Bluetooth.
            set { }
        }

        ProtocolId IComInterface.ProtocolId => ModbusTcpRtu.ProtocolId;

        /// <summary>
        /// Always reads -1, and assignments are ignored.
        /// </summary>
        int IComInterface.ExternalIdentifier { get => -1; set { } }

        #endregion

        #region methods

        async Task<ICommunication> IComInterface.GetAsync()
        {
            await SetBluetoothDeviceAsync().ConfigureAwait(false);
            
            // Reached when neither the manager nor the gateway parent produced a Bluetooth device.
            if (_bluetoothDevice == null)
            {
                return await Task.FromResult<ICommunication>(null).ConfigureAwait(false);
            }

            return await Task.FromResult(_communicationFactory
                    .Create(_bluetoothDevice))
                    .ConfigureAwait(false);
        }

        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress)
        {
            // The slave address argument is ignored and the fixed address is returned. Device must
            // be set first, or _deviceAddress is null here.
            return Task.FromResult(_deviceAddress.ToAddressString());
        }

        private async Task SetBluetoothDeviceAsync()
        {
            // Once a device has been found it stays cached, so the gateway walk only repeats while
            // the lookup keeps failing.
            if (_bluetoothDevice == null && _device != null)
            {
                var gw = await (await _device.GetLinksAsync().ConfigureAwait(false)).GetGatewayParentAsync().ConfigureAwait(false);
                if (gw != null)
                {
                    // The "as" cast yields null when the gateway's interface is not a Bluetooth
                    // one, and the device then stays unresolved.
                    var gwBluetoothComIf = await gw.GetComInterfaceAsync().ConfigureAwait(false) as IBluetoothComInterface;
                    if (gwBluetoothComIf != null)
                    {
                        var bluetoothDevice = await gwBluetoothComIf.GetBluetoothDeviceAsync().ConfigureAwait(false);
                        _bluetoothDevice = bluetoothDevice;
                    }
                }
            }
        }

        public virtual async Task<IBluetoothDevice> GetBluetoothDeviceAsync()
        {
            await SetBluetoothDeviceAsync();
            return _bluetoothDevice;
        }

        public virtual Task<ICommunication> GetAsync()
        {
            // This public entry point routes to the explicit interface implementation, so both
            // paths share one resolution sequence.
            return ((IComInterface)this).GetAsync();
        }
        #endregion
    }
}
