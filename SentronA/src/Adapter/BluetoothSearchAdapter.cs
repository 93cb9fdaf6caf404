/*
 * Collects Bluetooth devices found during a search and shows their name and address in reused
 * rows. Add ignores a device whose address is already listed, Remove drops one entry, and Clear
 * disconnects every listed device before emptying the list. Each change calls NotifyDataSetChanged
 * so the list view redraws.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using SentronA.ViewModels;
using Siemens.Automation.PMC.Core;

namespace SentronA.Adapter
{
    public class BluetoothSearchAdapter : BaseAdapter<BluetoothItem>, IEnumerable<BluetoothItem>
    {
        private readonly Activity _activity;
        private IList<BluetoothItem> _items = new List<BluetoothItem>();
        public BluetoothSearchAdapter(Activity activity)
        {
            _activity = activity;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // reuse views
            var view = convertView;
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.BluetoothItemRow, null);
            }
            var nameTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Name);
            nameTextView.Text = _items[position].Name;
            var addressTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Address);
            addressTextView.Text = _items[position].Address;

            return view;
        }

        public override int Count => _items.Count;
        public override BluetoothItem this[int position] => _items[position];

        public void Clear()
        {
            // Each item's Gatt connection is closed before the items are dropped, so an item with
            // no Gatt would stop this call.
            _items.ForEach(x => x.Gatt.Disconnect());
            // A new list is assigned instead of clearing the old one, which leaves any list handed
            // out earlier untouched.
            _items = new List<BluetoothItem>();
            NotifyDataSetChanged();
        }

        public void Add(BluetoothItem item)
        {
            // Matches on Address only; a second item with an address already present is not added
            // and no redraw is triggered.
            if (_items.OfType<BluetoothItem>().All(x => !x.Address.Equals(item.Address)))
            {
                _items.Add(item);
                NotifyDataSetChanged();
            }
        }

        public void Remove(BluetoothItem item)
        {
            // Removal uses the item's equality, and the view is notified even when nothing was
            // removed.
            _items.Remove(item);
            NotifyDataSetChanged();
        }

        public new IEnumerator<BluetoothItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
