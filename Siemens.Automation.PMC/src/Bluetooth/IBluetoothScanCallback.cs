/*
 * Declares a DeviceDiscovered event carrying a BluetoothItemBase, plus a parameterless Clear
 * method.
 */
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using System;

namespace Siemens.Automation.PMC.Bluetooth
{
    public interface IBluetoothScanCallback
    {
        event Action<EventArgs<BluetoothItemBase>> DeviceDiscovered;

        void Clear();
    }
}
