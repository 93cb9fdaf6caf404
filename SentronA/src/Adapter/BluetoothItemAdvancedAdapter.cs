/*
 * Fills each row with a paired device's name and address and shows a spinning progress bar only on
 * the row at UpdatingItemIndex. Refresh reloads the paired devices from the notification service's
 * provider, tells the list view, then lets the base raise PairedDeviceListChanged.
 */
using Android.Views;
using Android.Widget;
using System.Linq;
using SentronA.ViewModels;

namespace SentronA.Adapter
{
    internal class BluetoothItemAdvancedAdapter : BluetoothBondedAdapterBase
    {
        public BluetoothItemAdvancedAdapter(LayoutInflater layoutInflater) : base(layoutInflater)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = _layoutInflater.Inflate(Resource.Layout.BluetoothItemRow, null);
            }
            var nameTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Name);
            nameTextView.Text = _items[position].Name;
            var addressTextView = view.FindViewById<TextView>(Resource.Id.BluetoothItem_Address);
            addressTextView.Text = _items[position].Address;
            var progressIndicator = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            // Rows are recycled, so every row sets its progress state explicitly; a reused view
            // would otherwise keep the spinner of the row it showed before.
            progressIndicator.Visibility = (UpdatingItemIndex == position).ToViewState();

            if (UpdatingItemIndex == position)
                ProgressHelper.StartProgress(progressIndicator);
            else
                progressIndicator.ClearAnimation();

            return view;
        }

        public override void Refresh()
        {
            // OfType keeps only entries that are BluetoothItem and drops any other type or null.
            _items = _notification.DeviceListProvider.GetPairedDevices().OfType<BluetoothItem>().ToList(); ;
            NotifyDataSetChanged();
            // The list view is notified before listeners hear PairedDeviceListChanged, so by then
            // they see the new items.
            base.Refresh();
        }
    }
}
