/*
 * A cockpit tab that shows a Bluetooth-linked monitor's connection and battery status, with one
 * text button that connects or disconnects it. OnCreate loads the device by _objectId, gets its
 * TD400Monitor from the container and subscribes to the battery and connection-state events;
 * OnDestroy unsubscribes them. The button text and the battery display follow the state from
 * GetTd400StateAsync, and the event handlers update views through RunOnUiThread.
 * _isManualDisconnect tells the connection-state handler whether a drop was expected: an expected
 * drop only refreshes the UI, while any other drop opens a blocking error dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Autofac;
using Google.Android.Material.Snackbar;
using SentronA.Activities;
using SentronA.Bluetooth;
using SentronA.ViewModels;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Helper;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BatteryLevel = Siemens.Automation.PMC.Bluetooth.TD400Monitor.BatteryLevel;

namespace SentronA.Fragments
{
    public class TD400OverviewCockpitFragment : CockpitFragment, IViewPagerTab, View.IOnClickListener
    {
        public override string Title { get; protected set; } = "overview";
        /// <summary>
        /// GetTd400StateAsync produces these states. OnClick and UpdateUiStates both switch on them
        /// and throw for any other value.
        /// </summary>
        private enum TD400States
        {
            Connected,
            Disconnected,
            NotAvailable,
            InProgress
        }

        /// <summary>
        /// These request codes start activities through Activity, so their results go to the
        /// hosting activity's OnActivityResult, not to this fragment.
        /// </summary>
        private const int IdForBluetoothActivity = 1;
        private const int IDForEnableBle = 2;
        private TextView _connectTd400;
        private ImageView _batterystatusview;
        private TextView _batterystatustext;
        private TD400Monitor _td400Monitor;
        private IDevice _td400Device;
        /// <summary>
        /// Set when a drop is expected: the user chose disconnect, or Bluetooth was off at
        /// creation. Only a successful ConnectTd400 clears it. While it is set, lost connections
        /// refresh the UI instead of opening the error dialog.
        /// </summary>
        private bool _isManualDisconnect;


        /// <summary>
        /// Both ids are stored as strings in the arguments bundle, so the system can recreate the
        /// fragment with them.
        /// </summary>
        public static TD400OverviewCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
        {
            Bundle bundle = new Bundle();
            bundle.PutString("ProjectObjectId", (projectObjectId).ToString());
            bundle.PutString("ObjectId", (objectId).ToString());
            TD400OverviewCockpitFragment newTD400OverviewCockpitFragment = new TD400OverviewCockpitFragment
            {
                Arguments = bundle
            };
            return newTD400OverviewCockpitFragment;
        }
        /// <summary>
        /// Being async void, OnCreate returns to Android at the first await while loading goes on.
        /// Views from OnCreateView may therefore exist before the device and monitor are set, and
        /// the code after the awaits may run off the UI thread.
        /// </summary>
        public override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            _td400Device = await project.Items.GetAsync<IDevice>(_objectId).ConfigureAwait(false);

            // The monitor may be null. Later code guards against that, and GetTd400StateAsync
            // reports NotAvailable for it.
            _td400Monitor = await MainActivity.Container.Resolve<TD400MonitorFactory>().GetAsync(_td400Device).ConfigureAwait(false);
            if (_td400Monitor != null)
            {
                _td400Monitor.BatteryLevelEvent += OnTD400MonitorOnBatteryLevel;
                _td400Monitor.TD400ConnectionStateChanged += OnTd400ConnectionStateChanged;
            }
            IsEnableBluetooth();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Removes exactly the handlers added in OnCreate, so the monitor stops calling into a
            // destroyed fragment.
            if (_td400Monitor != null)
            {
                _td400Monitor.BatteryLevelEvent -= OnTD400MonitorOnBatteryLevel;
                _td400Monitor.TD400ConnectionStateChanged -= OnTd400ConnectionStateChanged;
            }
            PasswordCheckFeedback.UnregisterActivity();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.fragment_td400_overview, null);
            _connectTd400 = view.FindViewById<TextView>(Resource.Id.ConnectTD400);
            _connectTd400.SetOnClickListener(this);
            TextView td400NameText = view.FindViewById<TextView>(Resource.Id.TD400NameView);
            // The device may still be loading here; the null-conditional then leaves the name
            // empty.
            td400NameText.Text = _td400Device?.Name;
            _batterystatusview = view.FindViewById<ImageView>(Resource.Id.TD400BatteryStateView);
            _batterystatustext = view.FindViewById<TextView>(Resource.Id.TD400BatteryStateText);
            return view;
        }

        /// <summary>
        /// Runs each time the tab becomes visible. It asks the monitor, if any, to refresh, then
        /// rebuilds the button and battery display from the current state.
        /// </summary>
        Task IViewPagerTab.OnShowAsync()
        {
            Feedback.UnregisterView();
            _td400Monitor?.Update();
            UpdateUiStates(_td400Monitor);
            return Task.CompletedTask;
        }

        Task IViewPagerTab.OnHideAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The button is a toggle chosen by the state at click time: Connected disconnects,
        /// Disconnected connects, NotAvailable opens the Bluetooth search screen and InProgress is
        /// ignored. During both connect and disconnect the button shows the connecting text until a
        /// state refresh replaces it.
        /// </summary>
        public async void OnClick(View v)
        {
            if (v == _connectTd400)
            {
                var bleDevice = _td400Monitor != null ? await _td400Monitor.GetBluetoothDeviceAsync() : null;
                var td400State = await GetTd400StateAsync(_td400Monitor);

                switch (td400State)
                {
                    case TD400States.Connected:
                        _connectTd400.Text = GetString(Resource.String.connection_mode_connecting);
                        // Set before StopAsync, so a connection-state change raised during the
                        // stop counts as expected and opens no dialog.
                        _isManualDisconnect = true;
                        await DisconnectTd400(bleDevice).ConfigureAwait(false);
                        break;
                    case TD400States.Disconnected:
                        _connectTd400.Text = GetString(Resource.String.connection_mode_connecting);
                        await ConnectTd400(bleDevice).ConfigureAwait(false);
                        break;
                    case TD400States.NotAvailable:
                        Intent i = new Intent(Activity, typeof(BluetoothSearchActivity));
                        // ReorderToFront brings an existing search activity to the front instead
                        // of stacking a new one.
                        i.SetFlags(ActivityFlags.ReorderToFront);
                        Activity.StartActivityForResult(i, IdForBluetoothActivity);
                        break;
                    case TD400States.InProgress:
                        // ignore
                        Console.WriteLine("Connection in progress");
                        break;
                    default:
                        throw new InvalidOperationException("Unhandled type");
                }
            }
        }

        /// <summary>
        /// Runs only when the device is a BluetoothItem. It sets EnableDisconnect(true) before
        /// stopping the monitor.
        /// </summary>
        private async Task DisconnectTd400(IBluetoothDevice device)
        {

            var item = device as BluetoothItem;
            if (item != null)
            {
                item.EnableDisconnect(true);
                await _td400Monitor.StopAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sets EnableDisconnect(false) before starting the monitor. If the monitor is still not
        /// connected after StartAsync, a snackbar names the device and the button is rebuilt from
        /// the current state. On success only _isManualDisconnect is cleared, so later unexpected
        /// drops open the error dialog again.
        /// </summary>
        private async Task ConnectTd400(IBluetoothDevice device)
        {
            var item = device as BluetoothItem;
            if (item != null)
            {
                item.EnableDisconnect(false);
                await _td400Monitor.StartAsync().ConfigureAwait(false);
                if (!_td400Monitor.IsConnected)
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        var text = Activity.Resources.GetString(Resource.String.connection_error_td400);
                        // A duration of 0 equals Snackbar.LengthLong. device.Name fills the format
                        // placeholder in the resource string.
                        Snackbar.Make(View, string.Format(text, device.Name), 0).Show();
                    });
                    UpdateUiStates(_td400Monitor);
                }
                else
                {
                    _isManualDisconnect = false;
                }
            }
        }

        /// <summary>
        /// Returns at once when the fragment is not added, because Activity and resources are not
        /// usable then. Each level sets an icon, a text and a text colour; a level not listed
        /// throws inside the UI-thread callback. The Unknown case repeats SetUnknownBatteryLevel,
        /// so changing one means changing the other.
        /// </summary>
        private void OnTD400MonitorOnBatteryLevel(EventArgs<BatteryLevel> eventArgs)
        {
            if (!IsAdded)
            {
                return;
            }
            Activity.RunOnUiThread(() =>
            {
                BatteryLevel status = eventArgs.Value;
                switch (status)
                {
                    case BatteryLevel.Unknown:
                        _batterystatusview.SetImageResource(Resource.Drawable.Battery_unknown);
                        _batterystatustext.Text = GetString(Resource.String.batterystate_unknown);
                        _batterystatustext.SetTextColor(Android.Graphics.Color.ParseColor("#9F9F9F"));
                        break;
                    case BatteryLevel.Low:
                        _batterystatusview.SetImageResource(Resource.Drawable.Battery_empty);
                        _batterystatustext.Text = GetString(Resource.String.batterystate_empty);
                        _batterystatustext.SetTextColor(Android.Graphics.Color.ParseColor("#D51D5C"));
                        break;
                    case BatteryLevel.Full:
                        _batterystatusview.SetImageResource(Resource.Drawable.Battery_full);
                        _batterystatustext.Text = GetString(Resource.String.ok);
                        _batterystatustext.SetTextColor(Android.Graphics.Color.ParseColor("#4C9D1A"));
                        break;
                    case BatteryLevel.Mid:
                        _batterystatusview.SetImageResource(Resource.Drawable.Battery_middle);
                        _batterystatustext.Text = GetString(Resource.String.batterystate_half);
                        _batterystatustext.SetTextColor(Android.Graphics.Color.ParseColor("#FFB900"));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(eventArgs.Value.ToString());
                }
            });
        }

        /// <summary>
        /// Checks in order of priority: a connected monitor is Connected; a null _td400Monitor, a
        /// missing device or an address that fails Helper.AddressIsValid is NotAvailable; then
        /// IsConnecting gives InProgress; anything else is Disconnected. Only the first test reads
        /// the monitor argument, and the later ones read the field. For example, a monitor that is
        /// not connected, with a valid address and IsConnecting true, gives InProgress.
        /// </summary>
        private async Task<TD400States> GetTd400StateAsync(TD400Monitor monitor)
        {
            if (monitor != null && monitor.IsConnected)
            {
                return TD400States.Connected;
            }
            else if (_td400Monitor == null)
            {
                return TD400States.NotAvailable;
            }
            else
            {
                var bleDevice = await _td400Monitor.GetBluetoothDeviceAsync();
                // isSet is true when no device is found or its address is invalid.
                bool isSet = bleDevice == null || !Helper.AddressIsValid(bleDevice);
                if (isSet)
                {
                    return TD400States.NotAvailable;
                }
                else if (_td400Monitor.IsConnecting)
                {
                    return TD400States.InProgress;
                }
                else
                {
                    return TD400States.Disconnected;
                }
            }
        }

        /// <summary>
        /// A connected monitor or an expected drop only refreshes the button and battery display.
        /// Any other change counts as a lost connection and shows a warning dialog that cannot be
        /// cancelled; its OK button goes back through OnBackPressed.
        /// </summary>
        private void OnTd400ConnectionStateChanged(EventArgs<TD400Monitor> obj)
        {
            TD400Monitor monitor = obj.Value;
            if (monitor.IsConnected || _isManualDisconnect)
            {
                UpdateUiStates(monitor);
            }
            else
            {
                Activity?.RunOnUiThread(() =>
                {
                    new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                    .SetTitle(Resources.GetString(Resource.String.warning))
                    .SetCancelable(false)
                    .SetMessage(Resources.GetString(Resource.String.connection_error_pms))
                    .SetPositiveButton(GetString(Resource.String.ok),
                                       (EventHandler<DialogClickEventArgs>)((s, args) =>
                                       {
                                           Activity.OnBackPressed();
                                       }))
                    .SetIcon(Resource.Drawable.communication_connection_failed_l)
                    .Create()
                    .Show();
                    Thread.Sleep(2000);
                });
            }
        }

        /// <summary>
        /// Returns when the fragment is not added. The state is computed inside the UI-thread
        /// callback, so the lambda awaits GetTd400StateAsync there. Every state except Connected
        /// resets the battery display to unknown, so no old level stays on screen once the link is
        /// gone.
        /// </summary>
        private void UpdateUiStates(TD400Monitor monitor)
        {
            if (!IsAdded)
            {
                return;
            }
            Activity.RunOnUiThread(async () =>
            {
                var state = await GetTd400StateAsync(monitor);
                switch (state)
                {
                    case TD400States.Connected:
                        _connectTd400.Text = GetString(Resource.String.disconnect);
                        break;
                    case TD400States.NotAvailable:
                        _connectTd400.Text = GetString(Resource.String.not_available);
                        SetUnknownBatteryLevel();
                        break;
                    case TD400States.Disconnected:
                        _connectTd400.Text = GetString(Resource.String.connect);
                        SetUnknownBatteryLevel();
                        break;
                    case TD400States.InProgress:
                        _connectTd400.Text = GetString(Resource.String.connection_mode_connecting);
                        SetUnknownBatteryLevel();
                        break;
                    default:
                        throw new InvalidOperationException("Unhandled type");
                }
            });
        }

        private void SetUnknownBatteryLevel()
        {
            _batterystatusview.SetImageResource(Resource.Drawable.Battery_unknown);
            _batterystatustext.Text = GetString(Resource.String.batterystate_unknown);
            _batterystatustext.SetTextColor(Android.Graphics.Color.ParseColor("#9F9F9F"));
        }

        /// <summary>
        /// If the default adapter is off, asks the user to turn Bluetooth on. It sets
        /// _isManualDisconnect first, so connection-state changes while Bluetooth is off refresh
        /// the UI instead of opening the error dialog.
        /// </summary>
        private void IsEnableBluetooth()
        {
            if (!Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
            {
                _isManualDisconnect = true;
                Intent enableBluetooth = new Intent(Android.Bluetooth.BluetoothAdapter.ActionRequestEnable);
                Activity.StartActivityForResult(enableBluetooth, IDForEnableBle);
            }
        }
    }
}
