/*
 * Extends the name-and-address base item with the Android BluetoothDevice and its GATT connection,
 * both settable only within this assembly.
 */
using Android.Bluetooth;
using Siemens.Automation.PMC.Bluetooth;

namespace SentronA.ViewModels
{
    public class BluetoothItem : BluetoothItemBase
    {
        internal BluetoothDevice Device { get; set; }

        internal BluetoothGatt Gatt { get; set; }

        internal BluetoothItem(string name, string address) : base(name, address)
        {
        }
    }
}
