/*
 * Listens for bond-state-changed broadcasts. When the device whose address equals DeviceAddress
 * reaches the bonded state, it raises DevicePaired with that address.
 */
using System;
using Android.Bluetooth;
using Android.Content;
using Siemens.Automation.PMC.Core;
using SentronA.ViewModels;

namespace SentronA.Bluetooth
{
    public class BluetoothBroadcastReceiver : BroadcastReceiver
    {
        public string DeviceAddress { get; set; }

        public event Action<EventArgs<string>> DevicePaired;

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action.Contains("action.BOND_STATE_CHANGED"))
            {
                var device = (BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice);
                // GetIntExtra returns -1 when no bond state is present, so such an intent never
                // counts as bonded. The address comparison is ordinal and case-sensitive, and a
                // null DeviceAddress never matches.
                if (device.Address.Equals(DeviceAddress) && intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1) == (int)Bond.Bonded)
                {
                    DevicePaired?.Invoke(new EventArgs<string>(device.Address));
                }
            }
        }
    }
}
