/*
 * Shows two lists of Bluetooth devices, those already paired and those found by discovery, and
 * turns a tap on either list into pairing or project setup. OnCreate resolves the Bluetooth
 * services from the container and subscribes to their events. OnCreateView builds both lists and
 * either hooks up swipe-to-refresh or runs a single refresh at once. Each refresh restarts
 * discovery and connects to every newly found device, listing only those that authenticate.
 * Tapping a paired device connects, checks the pairing PIN, writes the device into the project and
 * returns its object id to the calling activity; the _connecting flag keeps taps from overlapping.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Graphics;
using Android.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Helper;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA.Bluetooth;
using SentronA.ViewModels;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Android.Content;
using Android.App;
using Android.Views;
using Android.OS;
using Siemens.Automation.PMC.Core.Project;
using ConnectionState = Siemens.Automation.PMC.Com.Bluetooth.ConnectionState;

namespace SentronA.Fragments
{
    /// <summary>
    /// Acts as its own swipe-refresh listener, so a pull on the refresher ends up in the explicit
    /// OnRefresh implementation below.
    /// </summary>
    public class BluetoothFragment : AndroidX.Fragment.App.Fragment, SwipeRefreshLayout.IOnRefreshListener
    {
        #region private fields

        private SwipeRefreshLayout _refresher;
        private ListView _listViewNotPaired;
        private ListView _listViewPaired;
        private BluetoothSearchAdapter _adapterNotPaired;

        private BluetoothItemAdvancedAdapter _adapterPaired;
        private IBluetoothImplementation _bluetoothImplementation;
        private IBluetoothNotification _notification;
        /// <summary>
        /// Decides whether discovery runs on refresh and whether the refresher stays visibly
        /// spinning.
        /// </summary>
        private bool _searchEnabled;
        /// <summary>
        /// Replaced on every refresh and cancelled by StopRefreshing and on Bluetooth state
        /// changes; the initial instance means Cancel works before the first refresh.
        /// </summary>
        private CancellationTokenSource _searchCts = new CancellationTokenSource();
        /// <summary>
        /// Busy flag shared by both click handlers and the validation flow. For paired items it is
        /// cleared only by the ValidateAndCreate continuation or by a button of the failure dialog.
        /// </summary>
        private bool _connecting;
        /// <summary>
        /// Paired-list index taken at click time and read later by ValidateBluetoothItem; a Retry
        /// from the failure dialog reuses the last stored value.
        /// </summary>
        private int position;

        #endregion

        #region public methods

        public static BluetoothFragment NewInstance(bool searchEnabled)
        {
            var args = new Bundle();
            // The flag also goes into Arguments because the system restores Arguments when it
            // re-creates the fragment, while the field would be reset to false.
            args.PutBoolean("searchEnabled", searchEnabled);

            var fragment = new BluetoothFragment { Arguments = args, _searchEnabled = searchEnabled };
            return fragment;
        }

        #endregion

        #region overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Arguments win when present; a null bundle keeps the current field value.
            _searchEnabled = Arguments?.GetBoolean("searchEnabled", _searchEnabled) ?? _searchEnabled;
            HasOptionsMenu = true;
            _notification = MainActivity.Container.Resolve<IBluetoothNotification>();
            // These subscriptions are matched by the unsubscriptions in OnDestroy, so the
            // notification service stops calling into a destroyed fragment.
            _notification.DevicePairingFailed += OnDevicePairingFailed;
            _notification.DeviceConnectionStateChanged += OnDeviceConnectionStateChanged;
            _notification.BluetoothStateChanged += OnBluetoothIsDisabled;
            _bluetoothImplementation = MainActivity.Container.Resolve<IBluetoothImplementation>();
        }
        

        public override void OnDestroy()
        {
            base.OnDestroy();
            _notification.DevicePairingFailed -= OnDevicePairingFailed;
            _notification.DeviceConnectionStateChanged -= OnDeviceConnectionStateChanged;
            _notification.BluetoothStateChanged -= OnBluetoothIsDisabled;
            _adapterPaired.Release();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.PageSearch, null);
            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresher);            
            _adapterPaired = new BluetoothItemAdvancedAdapter(Activity.LayoutInflater);
            // The paired adapter is filled before it is bound to its list.
            _adapterPaired.Refresh();
            _listViewPaired = view.FindViewById<ListView>(Resource.Id.listPaired);
            _listViewPaired.ChoiceMode = ChoiceMode.None;
            _listViewPaired.NestedScrollingEnabled = true;
            _listViewPaired.ItemClick += OnListViewPairedItemClick;
            _listViewPaired.SetBackgroundColor(Color.White);
            _listViewPaired.Adapter = _adapterPaired;

            _adapterNotPaired = new BluetoothSearchAdapter(Activity);
            _listViewNotPaired = view.FindViewById<ListView>(Resource.Id.listDeviceSearch);
            _listViewNotPaired.ChoiceMode = ChoiceMode.None;
            _listViewNotPaired.NestedScrollingEnabled = true;
            _listViewNotPaired.ItemClick += OnListViewNotPairedItemClick;
            _listViewNotPaired.SetBackgroundColor(Color.White);

            if (_searchEnabled)
            {
                // With search enabled, the not-paired list, its adapter and this fragment as
                // listener are passed to the refresher's Connect helper.
                _refresher.Connect(_listViewNotPaired , _adapterNotPaired, this, Activity, true);
            }
            else
            {
                // Without search, the adapter is bound directly and one refresh runs now. Because
                // the flag is false, that refresh only reloads the paired list and clears the
                // other one. The spinner is then switched off.
                _listViewNotPaired.Adapter = _adapterNotPaired;
                ((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();
                _refresher.Refreshing = false;
            }

            // The snackbar is shown only while the fragment is attached. It stays until dismissed
            // and is anchored on the paired list.
            if (IsAdded)
            {
                Snackbar.Make(_listViewPaired, Resource.String.IfIdentificationLEDOfSentronFlash, Snackbar.LengthIndefinite).Show();
            }

            return view;
        }

        #endregion

        #region interface SwipeRefreshLayout.IOnRefreshListener

        void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {
            // The spinner mirrors the search flag: it stays on while discovery runs and is off
            // otherwise.
            Activity.RunOnUiThread(() => { _refresher.Refreshing = _searchEnabled; });
            var adapter = BluetoothAdapter.DefaultAdapter;
            // A running discovery is cancelled before the lists are reset.
            if (adapter.IsDiscovering)
            {
                adapter.CancelDiscovery();
            }
            _adapterPaired.Refresh();
            _adapterNotPaired.Clear();

            // A new token source per refresh, so a source cancelled earlier does not stop this
            // search.
            _searchCts = new CancellationTokenSource();

            if (_searchEnabled)
            {             
                // Discovered items are delivered on the application's synchronization context.
                // Connection records are updated only when the implementation is the Android type.
                _bluetoothImplementation.WhenDiscovered(_searchCts.Token)
                    .ObserveOn(Android.App.Application.SynchronizationContext)
                    .Subscribe(async item =>
                    {
                        #region AddDevice

                        (_bluetoothImplementation as BluetoothImplementationAndroid)?.UpdateConnectionRecords(item);
                        // Devices already in the paired list are skipped; each other device gets a
                        // connection attempt and appears only if it reaches Authenticated.
                        if (_adapterPaired.All(x => x.Address != item.Address))
                        {
                            var deviceItem = (BluetoothItem) item;
                            // ConfigureAwait(false) lets the rest run off the main thread, which
                            // is why the list is changed through RunOnUiThread.
                            var state = await ConnectToDevice(deviceItem).ConfigureAwait(false);
                            if (state == ConnectionState.Authenticated)
                            {
                                deviceItem.EnableDisconnect(false);
                                // The paired list is searched again after the await because it may
                                // have been refreshed meanwhile. A match takes the new Gatt and
                                // Device instead of being added as a duplicate.
                                var devicePaired = _adapterPaired.FirstOrDefault(x => x.Address.Equals(deviceItem.Address));
                                if (devicePaired != null)
                                {
                                    devicePaired.Gatt = deviceItem.Gatt;
                                    devicePaired.Device = deviceItem.Device;
                                }
                                else
                                {
                                    Activity?.RunOnUiThread(() => _adapterNotPaired.Add(deviceItem));
                                }                               
                            }
                        }
                        #endregion
                    });
            }
        }

        #endregion

        #region private methods

        private async void OnListViewNotPairedItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Ignores taps while another connect or pair is in progress.
            if (_connecting)
            {
                return;
            }
            _connecting = true;

            try
            {
                // Discovery is stopped first so it does not run alongside pairing.
                StopRefreshing();
                var res = await _bluetoothImplementation.PairDeviceAsync(_adapterNotPaired[e.Position]).ConfigureAwait(false);
                if (res == ConnectionState.Authenticated)
                {
                    // The position is read again after the await. Every entry with that address is
                    // removed; the ToList snapshot keeps the posted removals from changing the
                    // sequence being enumerated.
                    var address = _adapterNotPaired[e.Position].Address;
                    var item = _adapterNotPaired.Where(x => x.Address == address).ToList();
                    foreach (var device in item)
                    {
                        Activity.RunOnUiThread(() => _adapterNotPaired.Remove(device));
                    }
                }
            }
            finally
            {
                // Runs even when pairing throws, so the list never stays locked.
                _connecting = false;
            }
        }

        private async void OnListViewPairedItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            position = e.Position;
            await ValidateAndCreate();
        }

        private async Task ValidateAndCreate()
        {
            // The status is checked before Result, because reading Result on a faulted task
            // throws. A faulted or cancelled validation resets the busy row, the flag and the
            // list. A non-empty id also resets them, returns the id to the caller as
            // "TD400ObjectID" and finishes the activity. An empty id, returned when busy or after
            // a failed check, changes nothing here.
            await ValidateBluetoothItem().ContinueWith((t) =>
            {
                if (t.Status != TaskStatus.RanToCompletion)
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        _adapterPaired.UpdatingItemIndex = -1;
                        _connecting = false;
                        _adapterPaired.Refresh();
                    });
                    return;
                }
                if (t.Result != ObjectId.Empty)
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        _adapterPaired.UpdatingItemIndex = -1;

                        _connecting = false;                        

                        _adapterPaired.Refresh();

                        var intent = new Intent();
                        intent.PutExtra("TD400ObjectID", t.Result.ToString());
                        Activity?.SetResult(Result.Ok, intent);
                        Activity?.Finish();
                    });
                }
            });
        }

        private async Task<ObjectId> ValidateBluetoothItem()
        {
            // A second tap while busy returns ObjectId.Empty, which the continuation in
            // ValidateAndCreate ignores.
            if (_connecting)
            {
                return ObjectId.Empty;
            }
            _connecting = true;

            ObjectId td400ObjectID = ObjectId.Empty;

            // Marks the row being processed; -1 elsewhere clears the mark.
            _adapterPaired.UpdatingItemIndex = position;
            _adapterPaired.Refresh();

            var selectedDevice = _adapterPaired[position];

            // A failed connection only shows a short message; the method still goes on to the
            // pairing check.
            if (await ConnectToDevice(selectedDevice) != ConnectionState.Authenticated)
            {
                if (IsAdded)
                {
                    var text = string.Format(Activity.Resources.GetString(Resource.String.ConnectionToFailed),
                        selectedDevice.Name);
                    Snackbar.Make(_listViewPaired, text, Snackbar.LengthShort).Show();
                }
            }

            PasswordCheckFeedback.RegisterActivity(Activity);

            var bleDeviceHandler = new BluetoothDeviceHandler(MainActivity.Container);
            var isSuccess = await bleDeviceHandler.ConnectForPairingPinChange(selectedDevice, true);

            StopRefreshing();
            // On failure the empty id is returned, so the caller does not finish; the dialog shown
            // by ValidationFailed then owns resetting the state.
            if (isSuccess == false)
            {
                selectedDevice.EnableDisconnect(true);
                ValidationFailed();
                return td400ObjectID;
            }

            var td400Device = await bleDeviceHandler.AddOrUpdateTd400InProject(selectedDevice);

            // The id is captured right away so it can be returned once the properties are written.
            td400ObjectID = td400Device.ObjectId;

            var properties = await td400Device.GetPropertiesAsync().ConfigureAwait(false);
            var deviceAddress = properties.Get<IProperty>("DeviceAddress");
            var tagFunction = properties.Get<IProperty>("TagFunction");

            var macAddress = await bleDeviceHandler.GetMacAddress(selectedDevice);
            var macAddressForStorage = Helper.DeviceAddressToStorageString(macAddress);

            // Both property values are set inside one change scope that Using.Async opens with
            // Begin and closes when the action completes.
            await Using.Async(td400Device.Changes().Begin(), () =>
            {
                deviceAddress.Value.SetValue(macAddressForStorage, false);
                tagFunction.Value.SetValue(selectedDevice.Name, false);
            }).ConfigureAwait(false);

            // The project is saved only after the change scope closes, so the stored project holds
            // the new address and name.
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            await project.SaveAsync(null).ConfigureAwait(false);

            

            return td400ObjectID;
        }

        private void ValidationFailed()
        {
            Activity?.RunOnUiThread(() =>
            {
                // The dialog cannot be cancelled, so the user must pick a button. Cancel clears
                // the busy row and flag. Retry clears the flag and reruns validation for the same
                // stored position without awaiting it.
                var dialog = new AlertDialog.Builder(Activity);
                dialog.SetTitle(Resources.GetString(Resource.String.WrongPassword));
                dialog.SetCancelable(false);
                dialog.SetMessage(Resources.GetString(Resource.String.EnterTheValidPassword));
                dialog.SetPositiveButton(GetString(Resource.String.Cancel), (s, args) =>
                {
                    _adapterPaired.UpdatingItemIndex = -1;

                    _connecting = false;

                    _adapterPaired.Refresh();
                });
                dialog.SetNegativeButton(GetString(Resource.String.Retry), (s, args) =>
                {
                    _connecting = false;
                    ValidateAndCreate();
                });

                dialog.SetIcon(Resource.Drawable.ic_alert);
                dialog.Create().Show();
            });
        }

        private void OnDeviceConnectionStateChanged(EventArgs<IBluetoothDevice> eventArgs)
        {
            // Both lists are checked because the same address may appear in each; only a list that
            // holds the device is redrawn.
            if (_adapterPaired.Any(x => x.Address == eventArgs.Value.Address))
            {
                Activity?.RunOnUiThread(() =>
                {
                    _adapterPaired.NotifyDataSetChanged();
                });
            }
            if (_adapterNotPaired.Any(x => x.Address == eventArgs.Value.Address))
            {
                Activity?.RunOnUiThread(() =>
                {
                    _adapterNotPaired.NotifyDataSetChanged();
                });
            }
        }

        private void OnDevicePairingFailed(EventArgs<string> eventArgs)
        {
            // Only the discovered list is redrawn when pairing fails.
            var device = _adapterNotPaired.FirstOrDefault(x => x.Address == eventArgs.Value);
            if (device != null)
            {
                Activity?.RunOnUiThread(() =>
                {
                    _adapterNotPaired.NotifyDataSetChanged();
                });
            }
        }

        private void OnBluetoothIsDisabled(EventArgs<bool> eventArgs)
        {
            // Any Bluetooth state event, whatever its value, stops the current search and closes
            // the activity.
            _searchCts.Cancel();
            Activity.Finish();
        }        

        private async Task<ConnectionState> ConnectToDevice(BluetoothItem item)
        {
            try
            {
                // A CommunicationException is turned into Disconnected, so callers only need to
                // compare against Authenticated; other exceptions still propagate.
                return await _bluetoothImplementation.ConnectAsync(item).ConfigureAwait(false);
            }
            catch (CommunicationException)
            {
                return ConnectionState.Disconnected;
            }
        }

        private void StopRefreshing()
        {
            // Hides the spinner and cancels the discovery started by the latest refresh.
            Activity?.RunOnUiThread(() => { _refresher.Refreshing = false; });
            _searchCts.Cancel();
        }
        #endregion
    }
}
