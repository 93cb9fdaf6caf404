/*
 * Lists paired devices in an option row with a fixed "None" entry on top, so the user can also
 * pick no device. Refresh reloads the paired list, adds that entry first and notifies the view and
 * listeners.
 */
using System.Linq;
using Android.Widget;
using Android.Views;
using SentronA.ViewModels;

namespace SentronA.Adapter
{
    internal class BluetoothItemBasicAdapter : BluetoothBondedAdapterBase
    {
        /// <summary>
        /// The same instance is inserted at position 0 on each Refresh.
        /// </summary>
        public readonly BluetoothItem bluetoothItemDefault = new BluetoothItem("None", "----------");
        public BluetoothItemBasicAdapter(LayoutInflater layoutInflater) : base(layoutInflater)
        {

        }
               
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = base.GetView(position, convertView, parent);
            var nameTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Name);
            nameTextView.Text = _items[position].Name;
            var addressTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Address);
            addressTextView.Text = _items[position].Address;

            return view;
        }

        public override void Refresh()
        {
            _items = _notification.DeviceListProvider.GetPairedDevices().OfType<BluetoothItem>().ToList();
            // Count becomes paired devices plus one; with 2 paired devices the list has 3 rows and
            // the devices sit at positions 1 and 2.
            _items.Insert(0, bluetoothItemDefault);
            NotifyDataSetChanged();
            base.Refresh();
        }        
    }
}
