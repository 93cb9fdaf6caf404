/*
 * Relays Bluetooth notifications to subscribers. Each On method wraps its argument (an address, a
 * device or the enabled flag) in an EventArgs and raises the matching event. When no one has
 * subscribed, the null-conditional call does nothing. DeviceListProvider is only stored here.
 */
using System;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Bluetooth
{
    public class BluetoothNotification : IBluetoothNotification
    {
        public IBluetoothDeviceListProvider DeviceListProvider { get; set; }
        /// <summary>
        /// Both pairing events carry the device address as a plain string, not a device object.
        /// </summary>
        public event Action<EventArgs<string>> DevicePairingStateChanged;
        public event Action<EventArgs<string>> DevicePairingFailed;
        public event Action<EventArgs<IBluetoothDevice>> DeviceConnectionStateChanged;
        public event Action<EventArgs<bool>> BluetoothStateChanged;

        public void OnDevicePairingStateChanged(string address)
        {
            DevicePairingStateChanged?.Invoke(new EventArgs<string>(address));
        }

        public void OnDevicePairingFailed(string address)
        {
            DevicePairingFailed?.Invoke(new EventArgs<string>(address));
        }

        public void OnDeviceConnectionStateChanged(IBluetoothDevice device)
        {
            DeviceConnectionStateChanged?.Invoke(new EventArgs<IBluetoothDevice>(device));
        }

        public void OnBluetoothStateChanged(bool enabled)
        {
            BluetoothStateChanged?.Invoke(new EventArgs<bool>(enabled));
        }
    }
}
