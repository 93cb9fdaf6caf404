/*
 * Shows a device's details in a swipe-to-refresh list inside a pager tab, and lets the user make
 * the device blink or, over a Bluetooth link, change its name or PIN. OnShowAsync and OnRefresh
 * both clear the adapter and call LoadInfoAsync. LoadInfoAsync picks a property source by device
 * type id, builds an observable of (title, value) pairs and subscribes to it on the UI context,
 * adding a row for each pair and stopping the spinner when it completes. The subscription is kept
 * in _disposables, which OnHideAsync disposes. OnHideAsync also records whether a load was still
 * running, so that the next show starts a refresh. Name and PIN input comes from dialogs that
 * complete a TaskCompletionSource, and the result is passed to TD400DeviceInfoUpdater.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.SwipeRefreshLayout.Widget;
using Android.Views;
using Android.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA.ViewModels;

namespace SentronA.Fragments
{
    public class DeviceInfoCockpitFragment : CockpitFragment, IViewPagerTab, SwipeRefreshLayout.IOnRefreshListener,
        View.IOnClickListener
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(DeviceInfoCockpitFragment));
        private readonly DeviceHandler _deviceHandler = new DeviceHandler();

        /// <summary>
        /// Token source for the current blink. A new one replaces it on each tap, it cancels itself
        /// after ten seconds, and OnHideAsync cancels it.
        /// </summary>
        private CancellationTokenSource _ctsBlinking;
        private SwipeRefreshLayout _refresher;
        private QuickInstallationDetailsItemAdapter _adapter;
        private ImageView _deviceTypeImageView;
        private TextView _deviceTypeNameView;
        /// <summary>
        /// Holds the info subscription. It is null after OnHideAsync until LoadInfoAsync or
        /// OnRefresh creates a new one.
        /// </summary>
        private CompositeDisposable _disposables;
        /// <summary>
        /// True when the tab was hidden while the spinner was still showing, meaning the last load
        /// may not have finished; OnShowAsync then runs a refresh.
        /// </summary>
        private bool _wasCanceled;
        private string _title = "info";
        private Snackbar _blinkSnackbar;
        private TextView _changePin;
        private LinearLayout _td400layout;

        public override string Title
        {
            get => _title;
            protected set => _title = value;
        }

        /// <summary>
        /// Both ids are stored as strings under the keys "ProjectObjectId" and "ObjectId", so these
        /// keys must match wherever the arguments are read back.
        /// </summary>
        public static DeviceInfoCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
        {
            var bundle = new Bundle();
            bundle.PutString("ProjectObjectId", projectObjectId.ToString());
            bundle.PutString("ObjectId", objectId.ToString());
            var fragment = new DeviceInfoCockpitFragment
            {
                Arguments = bundle
            };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.fragment_cockpit_device_info, null);
            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshDeviceInfo);
            _adapter = new QuickInstallationDetailsItemAdapter(Activity);
            var listView = view.FindViewById<ListView>(Resource.Id.deviceInfoList);

            _refresher.Connect(listView, _adapter, this, Activity);

            _deviceTypeImageView = view.FindViewById<ImageView>(Resource.Id.deviceInfoTypeImage);
            _deviceTypeImageView.Clickable = true;
            _deviceTypeImageView.Click += async (s, e) =>
            {
                var device = await GetDeviceAsync();
                // On devices without blink support the tap does nothing.
                if (!await _deviceHandler.IsBlinkSupported(device)) return;
                var ts = TimeSpan.FromSeconds(10);
                // Cancelling the earlier source first stops a blink that is still running, so only
                // the latest tap's token drives the device action.
                _ctsBlinking?.Cancel();
                // The ten-second timeout cancels the token by itself; the same token is passed as
                // StopBlinkingToken and as the call's cancellation token.
                _ctsBlinking = new CancellationTokenSource(ts);
                BlinkHelper.Blink(device.TypeId, _deviceTypeImageView, ts, GetString(Resource.String.blinked));
                try
                {
                    await device.Runtime.ExecuteDeviceActionAsync<ISetBlinkingModeDeviceActionInit>("SetBlinkingMode",
                        init => { init.StopBlinkingToken = _ctsBlinking.Token; },
                        token: _ctsBlinking.Token);
                }
                catch (Exception e2)
                {
                    // Any failure of the device action is only written to the console and never
                    // shown to the user.
                    Console.WriteLine("RefreshChildrenAsync " + e2);
                }
            };
            _deviceTypeNameView = view.FindViewById<TextView>(Resource.Id.deviceInfoTypeName);

            var td400macTextView = view.FindViewById<TextView>(Resource.Id.td400MacAddr);
            // The address view stays hidden here, and the TD400 section starts hidden;
            // LoadInfoAsync shows the section only for the TD400 type id.
            td400macTextView.Visibility = ViewStates.Gone;

            _td400layout = view.FindViewById<LinearLayout>(Resource.Id.TD400_Layout);
            _td400layout.Visibility = ViewStates.Gone;

            _changePin = view.FindViewById<TextView>(Resource.Id.changePin);
            // Both text views share OnClick, which tells them apart by comparing the clicked view
            // with _changePin.
            _changePin.SetOnClickListener(this);

            var changeName = view.FindViewById<TextView>(Resource.Id.changeName);
            changeName.SetOnClickListener(this);

            return view;
        }

        async Task IViewPagerTab.OnShowAsync()
        {
            _adapter.Clear();
            // The spinner is turned off when the info observable completes, or earlier in the
            // TD400 branch when the device is not connected.
            _refresher.Refreshing = true;
            var device = await LoadInfoAsync();

            // If the tab was hidden in the middle of a load, a full refresh runs right after this
            // load; it disposes the subscription just made, clears the list and loads again.
            if (_wasCanceled) ((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();

            if (await _deviceHandler.IsBlinkSupported(device))
            {
                // Uses the device returned by LoadInfoAsync, so the hint appears only for
                // blink-capable devices; OnHideAsync dismisses it.
                _blinkSnackbar = Snackbar.Make(View, Resource.String.switchToBlinkActionText,
                    Snackbar.LengthLong);
                _blinkSnackbar.Show();
            }
        }

        /// <summary>
        /// Sets the header image and name, then builds the observable for the device type: TD400
        /// uses its monitor, 3WL uses Get3WLDeviceValues, and every other type uses
        /// GetNon3WLDeviceValues. The first two steps receive the default address pair.
        /// </summary>
        private async Task<IDevice> LoadInfoAsync()
        {
            var device = await GetDeviceAsync();
            _deviceTypeImageView.SetImageResource(device.TypeId.GetImageId());
            _deviceTypeNameView.Text = device.TypeId.GetDefaultText();

            var deviceProperties = await device.GetPropertiesAsync();
            // The com interface's address is read for every type, even for TD400, where the TD400
            // branch throws away the default pair.
            var ip = await (await device.GetComInterfaceAsync()).ToAddressStringAsync();
            var cockpitDeviceProperties = new CockpitDeviceInfoExtension();
            var ipaddress_title = device.TypeId == Sentron3VA.TypeId
                ? GetText(Resource.String.ip_addr_3va)
                : GetText(Resource.String.ip_addr);
            // Default observable that emits one (title, address) pair and then completes.
            var ipAddress = Observable.Create<(string title, string value)>(o =>
            {
                o.OnNext((ipaddress_title, ip));
                o.OnCompleted();
                return Disposable.Empty;
            });
            IList<string> td400Addr = null;
            if (device.TypeId == TD400.TypeId)
            {
                _td400layout.Visibility = ViewStates.Visible;
                var td400Monitor = await MainActivity.Container.Resolve<TD400MonitorFactory>().GetAsync(device);
                // For TD400 the observable comes from the monitor's device, and td400Addr is
                // filled through the out parameter.
                ipAddress = cockpitDeviceProperties.GetTD400DeviceValues(td400Monitor.TD400Device, deviceProperties,
                    out td400Addr);
                var td400Device = await ProjectHandler.GetProjectAsync();
                // Looks the device up again in the project by _objectId to reach its com
                // interface.
                var td400 = await td400Device.Items.GetAsync<IDevice>(_objectId);
                var comInterface = await td400.GetComInterfaceAsync() as IBluetoothComInterface;
                if (comInterface != null)
                {
                    var cd = await comInterface.GetBluetoothDeviceAsync();
                    // If either the Bluetooth device or the monitor is disconnected, the section
                    // is hidden, the spinner stops, and each name in td400Addr is added as a row
                    // with an empty value. The observable is still subscribed below.
                    if (!cd.IsConnected || !td400Monitor.IsConnected)
                    {
                        _td400layout.Visibility = ViewStates.Gone;
                        _refresher.Refreshing = false;
                        Snackbar.Make(_refresher, Resource.String.td400_not_connected, Snackbar.LengthLong).Show();

                        foreach (var addr in td400Addr) _adapter.Add(addr, "", Configdata.Undefined);
                    }
                }

                td400Monitor = null;
                td400Addr = null;
            }
            else if (device.TypeId != Sentron3WL.TypeId)
            {
                ipAddress = await cockpitDeviceProperties.GetNon3WLDeviceValues(device, deviceProperties, ipAddress);
            }
            else
            {
                ipAddress = await cockpitDeviceProperties.Get3WLDeviceValues(device, deviceProperties, ipAddress);
            }

            // _disposables may be null after OnHideAsync, so it is created here when LoadInfoAsync
            // is reached through OnShowAsync.
            if (_disposables == null) _disposables = new CompositeDisposable();

            // ObserveOn moves the callbacks to the UI context, which the adapter and refresher
            // need. If adding one row fails, the error is logged and the subscription keeps
            // running. An error from the stream is logged and sent to the activity only while the
            // fragment IsAdded, because Activity is null otherwise. Only completion stops the
            // spinner.
            _disposables.Add(
                ipAddress.ObserveOn(Application.SynchronizationContext).Subscribe(x =>
                {
                    try
                    {
                        _adapter.Add(x.title, x.value, Configdata.Undefined);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("Error getting device info items: ", ex);
                    }
                }, ex =>
                {
                    _logger.Error("Error getting device info: ", ex);
                    if (IsAdded) ((CockpitFragment.ICallback)Activity).OnCommunicationError(ex);
                }, () => { _refresher.Refreshing = false; }));

            return device;
        }

        Task IViewPagerTab.OnHideAsync()
        {
            _adapter.Clear();
            _blinkSnackbar?.Dismiss();
            // Read before the subscription is disposed; it records whether the spinner was still
            // showing when the tab was hidden.
            _wasCanceled = _refresher.Refreshing;
            _disposables?.Dispose();
            _disposables = null;
            _ctsBlinking?.Cancel();
            return Task.CompletedTask;
        }

        /// <summary>
        /// This is async void, so only OperationCanceledException is caught here, and any other
        /// exception from LoadInfoAsync escapes the handler.
        /// </summary>
        async void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {
            try
            {
                _refresher.Visibility = ViewStates.Visible;
                _refresher.Refreshing = true;
                // Disposing the old subscription before clearing the list stops rows from an
                // earlier load arriving after the clear.
                _disposables?.Dispose();
                _disposables = new CompositeDisposable();
                _adapter.Clear();

                await LoadInfoAsync();
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("Operation Cancelled exception when TD400 is not connected ");
            }
        }

        /// <summary>
        /// Handles the change-PIN and change-name clicks. It returns silently if the device is
        /// missing or its com interface is not Bluetooth, and it shows a snackbar if the Bluetooth
        /// device is not connected.
        /// </summary>
        public async void OnClick(View v)
        {
            var td400Device = await ProjectHandler.GetProjectAsync();
            var td400 = await td400Device.Items.GetAsync<IDevice>(_objectId);
            if (td400 == null) return;
            var comInterface = await td400.GetComInterfaceAsync() as IBluetoothComInterface;
            if (comInterface != null)
            {
                var cd = await comInterface.GetBluetoothDeviceAsync();
                if (!cd.IsConnected)
                {
                    Snackbar.Make(v, Resource.String.td400_not_connected, Snackbar.LengthLong).Show();
                    return;
                }

                var td400Update = new TD400DeviceInfoUpdater();

                if (v == _changePin)
                {
                    // If the dialog is cancelled, isOk is false and nothing is sent.
                    var (isOk, pin) = await GetDevicePIN();
                    if (!isOk) return;
                    td400Update.UpdatePin(td400, pin);
                }
                else
                {
                    var (isOk, newName) = await GetDeviceName();
                    if (!isOk) return;
                    // OK is enabled for any non-empty text, but the text is trimmed. For input "
                    // " OK is enabled, Trim gives "", and no update is sent.
                    if (!string.IsNullOrEmpty(newName)) td400Update.UpdateName(td400, newName);
                }
            }
        }

        /// <summary>
        /// Returns (false, "") at once when there is no Activity. Otherwise the task completes only
        /// when one of the dialog's buttons is pressed.
        /// </summary>
        private Task<(bool isOk, string name)> GetDeviceName()
        {
            if (Activity == null) return Task.FromResult((false, ""));

            var tcs = new TaskCompletionSource<(bool, string)>();
            var deviceEdtView = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_edit_device_name, null);
            var nameEdit = deviceEdtView.FindViewById<EditText>(Resource.Id.nameEdit);
            var alertDialogBuilder = new
                AlertDialog.Builder(Activity);
            alertDialogBuilder.SetView(deviceEdtView);
            // Because the dialog can't be cancelled, back presses and outside touches don't close
            // it, so one of the two button handlers always completes the task.
            alertDialogBuilder.SetCancelable(false)
                .SetPositiveButton("OK", (sender, args) => { tcs.SetResult((true, nameEdit.Text.Trim())); })
                .SetNegativeButton("Cancel", (sender, args) => { tcs.SetResult((false, "")); });

            // The buttons are looked up after Show, because an AlertDialog creates its buttons
            // only when it is shown.
            Activity.RunOnUiThread(() =>
            {
                var alertDialog = alertDialogBuilder.Create();
                alertDialog.Show();
                // OK starts disabled and is enabled only while the field holds at least one
                // character.
                alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = false;
                EventHandler<Android.Text.TextChangedEventArgs> handler = (sender, args) =>
                {
                    if (args.Text.ToString().Length == 0)
                        alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = false;
                    else
                        alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = true;
                };
                nameEdit.TextChanged += handler;
            });
            return tcs.Task;
        }

        private Task<(bool isOk, uint pin)> GetDevicePIN()
        {
            // Works like GetDeviceName, except that the validator decides whether OK is enabled
            // and the text is parsed as a uint.
            if (Activity == null) return Task.FromResult((false, (uint)0));

            var tcs = new TaskCompletionSource<(bool, uint)>();
            var deviceEdtView = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_edit_device_pin, null);
            var pwdEdit = deviceEdtView.FindViewById<EditText>(Resource.Id.pwdEdit);
            var layout = deviceEdtView.FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.pwdEditOuter);
            var alertDialogBuilder = new
                AlertDialog.Builder(Activity);
            alertDialogBuilder.SetView(deviceEdtView);
            alertDialogBuilder.SetCancelable(false)
                .SetPositiveButton("OK", (sender, args) =>
                {
                    // Parsed again on OK. Text that fails uint parsing, such as "12a4" or a value
                    // above 4294967295, shows a snackbar, and this handler does not complete the
                    // task.
                    if (!uint.TryParse(pwdEdit.Text, out var pin))
                    {
                        Snackbar.Make(View, Resource.String.valuesAreNotValid, Snackbar.LengthLong).Show();
                        return;
                    }

                    tcs.SetResult((true, pin));
                })
                .SetNegativeButton("Cancel", (sender, args) => { tcs.SetResult((false, 0)); });
            Activity.RunOnUiThread(() =>
            {
                var alertDialog = alertDialogBuilder.Create();
                alertDialog.Show();
                alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = false;
                EventHandler<Android.Text.TextChangedEventArgs> handler = (sender, args) =>
                {
                    // OK is enabled and the field error cleared only while the validator accepts
                    // the text; otherwise the field shows the invalid-values message.
                    if (DevicePropertyValidator.IsAValidBluetoothPassword(args.Text.ToString()))
                    {
                        alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = true;
                        layout.Error = null;
                    }
                    else
                    {
                        alertDialog.GetButton((int)DialogButtonType.Positive).Enabled = false;
                        layout.Error = GetString(Resource.String.valuesAreNotValid);
                    }
                };
                pwdEdit.TextChanged += handler;
            });
            return tcs.Task;
        }
    }
}
