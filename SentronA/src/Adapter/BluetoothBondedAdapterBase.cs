/*
 * Shows paired Bluetooth devices as rows in an Android list and reloads them whenever the
 * Bluetooth notification service resolved from the app container reports a pairing change. The
 * constructor subscribes to that event and Release unsubscribes, so an adapter that is dropped
 * without Release stays attached to the service. Subclasses refill _items and then call this
 * Refresh, which only raises PairedDeviceListChanged. GetView here only inflates or reuses an
 * option row and leaves filling it to subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Autofac;
using SentronA.Activities;
using SentronA.ViewModels;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;

namespace SentronA.Adapter
{
    public class BluetoothBondedAdapterBase : BaseAdapter<BluetoothItem>, IEnumerable<BluetoothItem>
    {
        public event Action PairedDeviceListChanged;
        protected IList<BluetoothItem> _items = new List<BluetoothItem>();
        protected readonly LayoutInflater _layoutInflater;
        protected readonly IBluetoothNotification _notification;

        protected BluetoothBondedAdapterBase(LayoutInflater layoutInflater)
        {
            // Positions start at 0, so -1 marks that no row is being updated.
            UpdatingItemIndex = -1;
            _layoutInflater = layoutInflater;
            _notification = MainActivity.Container.Resolve<IBluetoothNotification>();
            _notification.DevicePairingStateChanged += OnDevicePairingStateChanged;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count => _items.Count;

        public override BluetoothItem this[int position] => _items[position];

        public int UpdatingItemIndex { get; set; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // reuse views
            var view = convertView;
            if (view == null)
            {
                view = _layoutInflater.Inflate(Resource.Layout.BluetoothItemOptionRow, null);

            }

            return view;
        }

        public void Release()
        {
            _notification.DevicePairingStateChanged -= OnDevicePairingStateChanged;
        }

        /// <summary>
        /// Yields items straight from _items, so foreach over the adapter sees the current list
        /// typed as BluetoothItem.
        /// </summary>
        public new IEnumerator<BluetoothItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public virtual void Refresh()
        {
            PairedDeviceListChanged?.Invoke();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnDevicePairingStateChanged(EventArgs<string> eventArgs)
        {
            Refresh();
        }        
    }
}
