/*
 * Holds a Bluetooth device's name and fixed address with two flags: the connected state it reports
 * through IBluetoothDevice, and whether disconnect requests for it are carried out.
 */
using Siemens.Automation.PMC.Com.Bluetooth;

namespace Siemens.Automation.PMC.Bluetooth
{
    public class BluetoothItemBase : IBluetoothDevice
    {
        private bool _connected = false;

        string IBluetoothDevice.Name => Name;
        string IBluetoothDevice.Address => Address;
        bool IBluetoothDevice.IsConnected => _connected;


        public void EnableDisconnect(bool enable)
        {
            DisconnectEnabled = enable;
        }

        /// <summary>
        /// False until EnableDisconnect(true) is called; while false, DisconnectAsync returns at
        /// once and leaves the record unchanged.
        /// </summary>
        public bool DisconnectEnabled { get; private set; }

        public string Address { get; }
        public string Name { get; set; }

        public void SetConnected(bool connected)
        {
            _connected = connected;
        }

        public BluetoothItemBase(string name, string address)
        {
            Name = name;
            Address = address;
        }
    }
}
