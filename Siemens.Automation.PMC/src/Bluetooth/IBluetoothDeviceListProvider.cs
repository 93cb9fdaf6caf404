/*
 * Declares a way to list paired Bluetooth devices and to check whether a given device is
 * connected.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Bluetooth
{
    public interface IBluetoothDeviceListProvider
    {
        IEnumerable<IBluetoothDevice> GetPairedDevices();

        bool IsConnected(IBluetoothDevice device);
    }
}
