/*
 * Declares notifications for pairing state, pairing failure, device connection state and whether
 * the adapter is enabled; each is an event paired with an On method that takes the matching value.
 * DeviceListProvider is settable, and TD400MonitorFactory reads it null-safely to get paired
 * devices.
 */
using System;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Bluetooth
{
    public interface IBluetoothNotification
    {
        IBluetoothDeviceListProvider DeviceListProvider { get; set; }
        event Action<EventArgs<string>> DevicePairingStateChanged;
        void OnDevicePairingStateChanged(string address);

        event Action<EventArgs<string>> DevicePairingFailed;
        void OnDevicePairingFailed(string address);

        event Action<EventArgs<IBluetoothDevice>> DeviceConnectionStateChanged;
        void OnDeviceConnectionStateChanged(IBluetoothDevice device);

        event Action<EventArgs<bool>> BluetoothStateChanged;
        void OnBluetoothStateChanged(bool enabled);
    }
}
