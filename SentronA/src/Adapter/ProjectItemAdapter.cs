/*
 * Backs a list of project items with Android views and a text filter. Two lists are kept: every
 * added item, and the subset currently shown. The filter rebuilds the shown subset from the full
 * list by matching name, plant identifier and IP address, and hands it back across the Java
 * boundary as wrapped objects. Each row for a device in a project fills its three text lines
 * asynchronously from device properties and Bluetooth connection state. Rows redraw when the TD400
 * monitor factory reports a connection or breaker state change. Release must be called to remove
 * the event subscriptions the constructor makes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Views;
using Android.Widget;
using Autofac;
using Java.Lang;
using SentronA.Activities;
using SentronA.Models;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;

using BluetoothComInterface = Siemens.Automation.PMC.Device.TD400.BluetoothComInterface;
using Object = Java.Lang.Object;

namespace SentronA.Adapter {
    public partial class ProjectItemAdapter : BaseAdapter<IProjectItem>, IFilterable{
        /// <summary>
        /// Filters against _originalProjectItems and writes the matches into the adapter's
        /// _projectItems, so the full list is kept intact.
        /// </summary>
        private class ProjectItemFilter : Filter {
            private readonly ProjectItemAdapter _adapter;

            public ProjectItemFilter (ProjectItemAdapter adapter) {
                _adapter = adapter;
            }

            /// <summary>
            /// Android runs this on a worker thread, which is why the asynchronous property reads
            /// below are waited on synchronously. A null constraint returns results with no values,
            /// which PublishResults treats as keeping the current list.
            /// </summary>
            protected override FilterResults PerformFiltering (ICharSequence constraint) {
                var filteredResults = new FilterResults ();
                if (constraint == null) return filteredResults;

                var resultList = new List<IProjectItem> ();
                foreach (var item in _adapter._originalProjectItems) {
                    var device = item as IDevice;
                    if (device == null) {
                        // Items that are not devices carry no searchable text, so they are kept
                        // only for an empty search.
                        if (constraint.Length() == 0) resultList.Add(item);
                        continue;
                    }

                    // Since only IP and Plant Identifier properties are shown on the list, they are only searched here.
                    var properties = device.GetPropertiesAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                    var plantIdentifier = properties.GetByCompareId<IProperty>("PlantIdentifier") ?? properties.GetByUniformNameAsync<IProperty>("PlantIdentifier").ConfigureAwait(false).GetAwaiter().GetResult();
                    var identifierValue = plantIdentifier == null ? string.Empty : plantIdentifier.Value.ToDisplayString();
                    var ipAddress = new DevicePropertyHandler().GetIPAddress(device).ConfigureAwait(false).GetAwaiter().GetResult();

                    if (!device.Name.ToLower(CultureInfo.InvariantCulture).Contains(constraint.ToString().ToLower(CultureInfo.InvariantCulture)) &&
                        !identifierValue.ToLower(CultureInfo.InvariantCulture).Contains(constraint.ToString().ToLower(CultureInfo.InvariantCulture)) &&
                        !(ipAddress ?? string.Empty).ToLower(CultureInfo.InvariantCulture).Contains(constraint.ToString().ToLower(CultureInfo.InvariantCulture)))
                            continue;

                    resultList.Add(item);
                }
                // FilterResults holds Java objects, so each item is wrapped here and unwrapped
                // again in PublishResults.
                filteredResults.Values = Object.FromArray(resultList.Select(r => r.ToJavaObject()).ToArray());
                filteredResults.Count = resultList.Count;
                constraint.Dispose();
                return filteredResults;
            }

            /// <summary>
            /// Runs on the UI thread; when Values is null (null constraint) the shown list is left
            /// as it was, but the view is still refreshed.
            /// </summary>
            protected override void PublishResults (ICharSequence constraint, FilterResults results) {
                using (var values = results.Values) 
                    if (values != null)
                        _adapter._projectItems = values.ToArray<Object>().Select(a => a.ToNetObject<IProjectItem>()).ToList();
                _adapter.Refresh();
                constraint?.Dispose();
            }
        }

        /// <summary>
        /// Caches a row's child views; it derives from Java Object so it can be stored in the
        /// inflated view's Tag and found again when Android hands the view back for reuse.
        /// </summary>
        private class DeviceInfoHolder : Object {
            public ImageView DeviceImage { get; set; }
            public TextView DeviceInfo1 { get; set; }
            public TextView DeviceInfo2 { get; set; }
            public TextView DeviceInfo3 { get; set; }
            public TextView ChildCount { get; set; }
            public ImageView ConnectionTypeImage { get; set; }
        }

        private readonly Activity _context;
        private readonly BreadCrumbNavigator<IProjectItem> _navigator;
        private readonly TD400MonitorFactory _td400MonitorFactory;
        /// <summary>
        /// Items currently shown; the filter replaces this list wholesale, so it may be a subset of
        /// _originalProjectItems.
        /// </summary>
        private List<IProjectItem> _projectItems = new List<IProjectItem>();
        /// <summary>
        /// Every item added since the last Clear; the filter always starts from this list.
        /// </summary>
        private readonly List<IProjectItem> _originalProjectItems = new List<IProjectItem>();

        public ProjectItemAdapter (Activity context, BreadCrumbNavigator<IProjectItem> navigator) {
            _context = context;
            _navigator = navigator;
            // The factory's events can fire off the UI thread; the handler only calls Refresh,
            // which moves the notification onto the UI thread.
            _td400MonitorFactory = MainActivity.Container.Resolve<TD400MonitorFactory>();
            _td400MonitorFactory.TD400ConnectionStateChanged += OnBluetoothStateChanged;
            _td400MonitorFactory.BreakerStateChanged += OnBluetoothStateChanged;
        }

        public override int Count => _projectItems.Count;

        public override IProjectItem this[int position] => _projectItems[position];

        public override long GetItemId (int position) {
            return position;
        }

        /// <summary>
        /// Reuses the recycled view and its holder when given, so each branch below resets every
        /// field the other branch sets; otherwise a previous row's content would remain.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) {
            var item = _projectItems[position];

            var view = convertView;
            DeviceInfoHolder holder;
            if (view == null) {
                view = _context.LayoutInflater.Inflate(Resource.Layout.projectitem_layout, null);
                holder = new DeviceInfoHolder {
                    DeviceImage = view.FindViewById<ImageView>(Resource.Id.projectitem_layout_deviceimage),
                    DeviceInfo1 = view.FindViewById<TextView>(Resource.Id.projectitem_layout_deviceinfo1),
                    DeviceInfo2 = view.FindViewById<TextView>(Resource.Id.projectitem_layout_deviceinfo2),
                    DeviceInfo3 = view.FindViewById<TextView>(Resource.Id.projectitem_layout_deviceinfo3),
                    ChildCount = view.FindViewById<TextView>(Resource.Id.projectitem_layout_nav_to_child),
                    ConnectionTypeImage = view.FindViewById<ImageView>(Resource.Id.projectitem_layout_ip_connection_image)
                };
                view.Tag = holder;
            }
            else {
                holder = view.Tag as DeviceInfoHolder;
            }
            
            holder.DeviceImage.SetImageResource(item.TypeId.GetImageId());
            var device = item as IDevice;
            // Items that are not devices, and devices not attached to a project, show only their
            // name and offer no navigation to children. The click handler is detached because a
            // recycled view may still carry it.
            if (device?.Project == null) {
                holder.DeviceInfo1.Text = item.Name;
                holder.DeviceInfo2.Text = string.Empty;
                holder.DeviceInfo3.Text = string.Empty;
                holder.ChildCount.Visibility = ViewStates.Invisible;
                holder.ChildCount.Text = "";
                view.FindViewById<RelativeLayout>(Resource.Id.projectitem_layout_nav_to_child_layout).Click -= OnNavLayoutClick;
            }
            else {
                // Shared by the three text-line delegates to decide what each line shows. With a
                // plant identifier "Feeder 1", the lines become "Feeder 1", the device name, then
                // the IP or connection text. Without one, they become the name, the IP or
                // connection text, then an empty line. This relies on each delegate having set its
                // flag before the next one reads it.
                bool deviceNameIsSet = false, ipOrConnectionIsSet = false;

                // Returns the trimmed plant identifier, looked up first by compare id and then by
                // uniform name, or an empty string when it is missing or blank.
                async Task<string> GetPlantIdentifier () {
                    var properties = await device.GetPropertiesAsync().ConfigureAwait(false);
                    var plantIdentifier = properties.GetByCompareId<IProperty>("PlantIdentifier") ?? await properties.GetByUniformNameAsync<IProperty>("PlantIdentifier");
                    if (plantIdentifier != null) {
                        var name = plantIdentifier.Value.ToDisplayString().Trim();
                        if (!string.IsNullOrWhiteSpace(name)) {
                            return name;
                        }
                    }
                    return string.Empty;
                }

                // Prefers the IP address. Otherwise it builds a Bluetooth description for TD400,
                // 3VA and 3WL devices, and returns an empty string for anything else. The
                // connection icon is hidden first and shown again only when a Bluetooth link is
                // reported connected. Both changes go through RunOnUiThread because after
                // ConfigureAwait(false) the code may not be on the UI thread.
                async Task<string> GetIpOrConnectionString(ImageView connectionTypeImage) {
                    var connectionType = await device.GetComInterfaceAsync().ConfigureAwait(false);
                    var ip = await new DevicePropertyHandler().GetIPAddress(device);
                    _context.RunOnUiThread(() => connectionTypeImage.Visibility = ViewStates.Gone);
                    if (!string.IsNullOrEmpty(ip)) {
                        return ip;
                    }

                    if (connectionType is BluetoothComInterface) {
                        var bluetoothDevice = await ((BluetoothComInterface)connectionType).GetBluetoothDeviceAsync().ConfigureAwait(false);
                        if (bluetoothDevice == null) {
                            return "";
                        }

                        // Here device is the Bluetooth device, not the project device; a Bluetooth
                        // device without a name yields an empty string. The resource string is
                        // used as a format mask, with the trimmed name as its only argument.
                        var connectionString = new Func<bool, IBluetoothDevice, string>((connected, device) => {
                            if (device.Name.IsNullOrEmpty()) {
                                return "";
                            }

                            var deviceMask = _context.Resources.GetString(Resource.String.deviceinfolayout_connection_bt);
                            if (connected) {
                                deviceMask = _context.Resources.GetString(Resource.String.deviceinfolayout_connection_bt_connected);
                                _context.RunOnUiThread(() => connectionTypeImage.Visibility = ViewStates.Visible);
                            }

                            return string.Format(deviceMask, device.Name.Trim());
                        });

                        if (item.TypeId == TD400.TypeId) {
                            var connected = await _td400MonitorFactory.IsTD400ConnectedAsync(device).ConfigureAwait(false);
                            return connectionString(connected, bluetoothDevice);
                        }

                        if (item.TypeId == Sentron3VA.TypeId || item.TypeId == Sentron3WL.TypeId) {
                            var props = await device.GetPropertiesAsync().ConfigureAwait(false);
                            // Breakers are matched by an identifying property whose storage string
                            // is passed to the monitor factory; 3VA uses its serial number
                            // property and 3WL a different property.
                            var prop = (item.TypeId == Sentron3VA.TypeId)
                                ? props.Get<IProperty>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber")
                                : props.Get<IProperty>("EnvIdentCircuitBreaker");
                            var connected =
                                await _td400MonitorFactory.IsBreakerConnectedAsync(device, prop.Value.ToStorageString())
                                    .ConfigureAwait(false);
                            return connectionString(connected, bluetoothDevice);
                        }
                    }
                    
                    return string.Empty;
                }

                // Each line shows the loading placeholder until its delegate returns.
                JavaLangObjectExtensions.SetAsyncUpdate(holder.DeviceInfo1, "Text", _context.Resources.GetString(Resource.String.deviceinfolayout_default_asyncload), async () => {
                    var name = await GetPlantIdentifier().ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(name))
                        return name;
                    deviceNameIsSet = true;
                    return item.Name;
                });
                JavaLangObjectExtensions.SetAsyncUpdate(holder.DeviceInfo2, "Text", _context.Resources.GetString(Resource.String.deviceinfolayout_default_asyncload), async () => {
                    if (!deviceNameIsSet)
                        return item.Name;
                    ipOrConnectionIsSet = true;
                    return await GetIpOrConnectionString(holder.ConnectionTypeImage).ConfigureAwait(false);
                });
                JavaLangObjectExtensions.SetAsyncUpdate(holder.DeviceInfo3, "Text", _context.Resources.GetString(Resource.String.deviceinfolayout_default_asyncload), async () => {
                    if (ipOrConnectionIsSet)
                        return string.Empty;
                    return await GetIpOrConnectionString(holder.ConnectionTypeImage).ConfigureAwait(false);
                });

                var navLayout = (RelativeLayout)view.FindViewById<RelativeLayout>(Resource.Id.projectitem_layout_nav_to_child_layout);
                var childCount = holder.ChildCount;

                // The position stored in the Tag lets the shared click handler find this row's
                // item. Removing the handler before adding it keeps a recycled view from
                // collecting it twice.
                navLayout.Tag = position;
                navLayout.Click -= OnNavLayoutClick;
                navLayout.Click += OnNavLayoutClick;

                // Blocks until the links are loaded; the child count appears only when there is at
                // least one child link.
                var links = item.GetLinksAsync().Result;

                if (links.GetChildLinks().Any()) {
                    childCount.Visibility = ViewStates.Visible;
                    childCount.Text = links.GetChildLinks().Count().ToString();
                }
                else {
                    childCount.Visibility = ViewStates.Invisible;
                    childCount.Text = "";
                }
            }
            
            return view;
        }

        /// <summary>
        /// A new filter is created per request; all of them write into the same adapter state.
        /// </summary>
        Filter IFilterable.Filter => new ProjectItemFilter(this);

        /// <summary>
        /// Both lists get the same items, so an active filter is not applied to them. A sequence
        /// that is not a collection is enumerated once, adding each element to both lists.
        /// </summary>
        public void AddRange (IEnumerable< IProjectItem> items) {
            if (items is ICollection<IProjectItem> collection) {
                _originalProjectItems.AddRange(collection);
                _projectItems.AddRange(collection);
            }
            else {
                foreach (var item in items) {
                    _originalProjectItems.Add(item);
                    _projectItems.Add(item);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Empties both the full list and the shown list.
        /// </summary>
        public void Clear () {
            _originalProjectItems.Clear();
            _projectItems.Clear();
            Refresh();
        }

        /// <summary>
        /// Also called from the monitor factory's events off the UI thread, so the change is
        /// announced on the UI thread.
        /// </summary>
        public void Refresh () {
            _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the monitor factory's events; until this is called, the factory keeps a
        /// reference to this adapter and keeps refreshing it.
        /// </summary>
        public void Release () {
            _td400MonitorFactory.TD400ConnectionStateChanged -= OnBluetoothStateChanged;
            _td400MonitorFactory.BreakerStateChanged -= OnBluetoothStateChanged;
        }

        private void OnBluetoothStateChanged (EventArgs eventArgs) {
            Refresh();
        }

        // ReSharper disable once UnusedParameter.Local
        private void OnNavLayoutClick(object sender, EventArgs e) {
            var navLayout = (RelativeLayout) sender;
            var pos = (int) navLayout.Tag;
            // Looks the item up in the shown list by the Tag position. Nothing happens for a null
            // item or one with an empty type id; otherwise it is pushed onto the bread-crumb
            // navigator under its name.
            var item = _projectItems.Get(pos, null);
            if (item != null && !item.TypeId.Equals(TypeId.Empty)) {
                _navigator.AddBreadCrumb(item, item.Name);
            }
        }
    }
}
