/*
 * Shows devices found during quick installation as list rows, one per IP address and ordered by
 * that address. Rows for COMx00 devices get a navigation area with a loading indicator and a
 * child-breaker count, which RefreshChildrenAsync fills in. Tapping that area hands the item and
 * the parent object id to the fragment's callback. Every public change ends with
 * NotifyDataSetChanged so the list redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Views;
using Android.Widget;
using SentronA.Activities;
using SentronA.Fragments;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;

using static SentronA.Fragments.QuickInstallationFragment;

namespace SentronA.Adapter {
    public class QuickInstallationItemAdapter : BaseAdapter<QuickInstallationItem> {
        private readonly Activity _activity;
        private readonly ICallback _callback;
        private readonly ObjectId _parentObjectId;
        /// <summary>
        /// Keyed by IP address and sorted by IPAddressComparer, so positions follow address order
        /// and a second item with the same address replaces the first.
        /// </summary>
        private readonly SortedList<IPAddress, QuickInstallationItem> _items = new SortedList<IPAddress, QuickInstallationItem>(new IPAddressComparer());

        public QuickInstallationItemAdapter (Activity activity, ICallback callback, ObjectId parentObjectId) {
            _activity = activity;
            _callback = callback;
            _parentObjectId = parentObjectId;
        }

        public override int Count {
            get => _items.Count;
        }
        /// <summary>
        /// Position indexes the sorted values, so it matches the order GetView draws and the index
        /// OnNavLayoutClick reads back from the Tag.
        /// </summary>
        public override QuickInstallationItem this[int position] => _items.Values[position];

        public override long GetItemId (int position) {
            return position;
        }

        /// <summary>
        /// No view holder is kept, so child views are looked up on every call. Every visibility is
        /// set in both branches because a recycled view keeps the previous row's state.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) {
            var item = _items.Values[position];

            var view = convertView;
            if (view == null) {
                view = _activity.LayoutInflater.Inflate(Resource.Layout.quickinstallationitem_layout, null);
            }
            
            var deviceImage = view.FindViewById<ImageView>(Resource.Id.quickinstallationitem_layout_deviceimage);
            var noDetailLayout = view.FindViewById<LinearLayout>(Resource.Id.quickinstallationitem_layout_nodetaillayout);
            var detailNavImage = view.FindViewById<ImageView>(Resource.Id.quickinstallationitem_layout_detailnavimage);
            var plantIdentifierView = view.FindViewById<TextView>(Resource.Id.quickinstallationitem_layout_plantidentifier);
            var deviceTypeView = view.FindViewById<TextView>(Resource.Id.quickinstallationitem_layout_devicetype);
            var ipAddressView = view.FindViewById<TextView>(Resource.Id.quickinstallationitem_layout_ipaddress);
            var navLayout = view.FindViewById<RelativeLayout>(Resource.Id.quickinstallationitem_layout_nav_to_child_layout);
            var navImage = view.FindViewById<ImageView>(Resource.Id.quickinstallationitem_layout_nav_to_child_image);
            var loadingImage = view.FindViewById<ProgressBar>(Resource.Id.quickinstallationitem_layout_loading_image);
            var childCount = view.FindViewById<TextView>(Resource.Id.quickinstallationitem_layout_nav_to_child);

            deviceImage.SetImageResource(item.DeviceType.GetImageId());
            detailNavImage.Visibility = (item.Device == null) ? ViewStates.Invisible : ViewStates.Visible;
            deviceTypeView.Text = item.DeviceType.GetDefaultText();
            plantIdentifierView.Text = item.PlantIdentifier;
            ipAddressView.Text = item.IpAddress.ToString();
            
            navLayout.Tag = position;
            // Always detached first, so a recycled view never holds the handler twice or keeps it
            // on a row that is not COMx00.
            navLayout.Click -= OnNavLayoutClick;
            
            if (item.DeviceType.IsCOMx00()) {
                navLayout.Visibility = ViewStates.Visible;
                // While a COMx00 item is loading, the progress bar takes the place of the
                // no-detail layout.
                noDetailLayout.Visibility = (item.IsLoading ? ViewStates.Invisible : ViewStates.Visible );
                loadingImage.Visibility = (item.IsLoading ? ViewStates.Visible : ViewStates.Invisible);
                navLayout.Click += OnNavLayoutClick;
            }
            else {
                navLayout.Visibility = ViewStates.Invisible;
                noDetailLayout.Visibility = ViewStates.Invisible;
                loadingImage.Visibility = ViewStates.Invisible;
            }

            childCount.Text = item.ChildCount.ToString();
            // The arrow shows only when there are child breakers, matching the check in the click
            // handler.
            navImage.Visibility = item.ChildCount > 0 ? ViewStates.Visible : ViewStates.Invisible;
            return view;
        }
        
        public void AddRange (IEnumerable< QuickInstallationItem> items) {
            foreach(var item in items) {
                // Items of empty type are dropped; the others are inserted or overwrite the
                // existing row for the same IP.
                if(item.DeviceType != TypeId.Empty) {
                    _items[item.IpAddress] = item;
                }
            }
            NotifyDataSetChanged();
        }

        public void Clear () {
            _items.Clear();
            NotifyDataSetChanged();
        }

        public void Refresh () {
            NotifyDataSetChanged();
        }

        public async Task RefreshChildrenAsync(CancellationToken token) {
            // Reads the breakers behind each COMx00 row into its item, one COMx00 at a time, then
            // shows their counts.
            await DeviceRunTimeHandler.AddChildBreakerAsync(MainActivity.Container, _items, token);
            NotifyDataSetChanged();
        }
        
        // ReSharper disable once UnusedParameter.Local
        private void OnNavLayoutClick(object sender, EventArgs e) {
            var navLayout = (RelativeLayout) sender;
            var item = _items.Values[(int)navLayout.Tag];
            // Rows without child breakers do nothing on tap.
            if (item.ChildCount <= 0) return;

            try {
                // An InvalidOperationException from the callback is swallowed, so the tap ends
                // without effect instead of propagating.
                _callback?.OnNavToClick(_parentObjectId, item);
            }
            catch (InvalidOperationException) {
                // ignored
            }
        }
    }
}
