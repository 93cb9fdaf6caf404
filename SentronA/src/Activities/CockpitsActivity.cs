/*
 * Shows a tabbed cockpit for one device, identified by object ids in the launch intent. On each
 * resume, setup cancels any earlier run and loads the device. It may swap in the breaker device
 * from a TD400Monitor, then starts a runtime connection and builds the tab pages on the UI thread.
 * If the connection fails and the device type does not allow an offline cockpit, it closes the
 * screen instead. The shared _cts source marks the current setup run, so a run whose captured
 * source no longer equals _cts stops; pause and destroy cancel it. Callbacks from fragments and
 * list adapters open detail screens or another cockpit, or show dialogs whose buttons complete a
 * task the caller awaits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Tabs;
using NodaTime.Text;
using SentronA.Adapter;
using SentronA.Bluetooth;
using SentronA.Fragments;
using SentronA.Models;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Models;
using NodaTime;
using NodaTime.Extensions;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace SentronA.Activities
{
    /// <summary>
    /// Orientation and screen size changes are handled by the running instance instead of
    /// recreating it, so a rotation does not repeat OnCreate or the connection setup.
    /// </summary>
    [Activity(Label = "", MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]

    public class CockpitsActivity : AppCompatActivity, CockpitFragment.ICallback,
        MessagesCockpitItemAdapter.ICallback, COMx00OverviewItemAdapter.ICallback, IBreakerStatusProvider, IFeedbackView
    {
        /// <summary>
        /// Parsed from the intent in OnCreate, passed to the fragment helper, and forwarded when
        /// the cockpit is reloaded.
        /// </summary>
        private ObjectId _projectObjectId;

        /// <summary>
        /// Id of the device the cockpit was opened for; GetDeviceAsync(true) looks it up again.
        /// </summary>
        private ObjectId _objectId;

        /// <summary>
        /// Set by OnPause and ClearAsync; OnResume clears it only while no adapter exists. While it
        /// is true, setup skips InitData, and InitData reuses fragments held by the fragment
        /// manager unless offline.
        /// </summary>
        private bool _isPaused;

        private Button _cancelButton;

        private ProgressBar _progressBar;

        private FrameLayout _progressBarFrame;

        /// <summary>
        /// Replaced at the start of every setup run; comparing a run's captured source with this
        /// field tells whether a newer run has taken over.
        /// </summary>
        private CancellationTokenSource _cts;

        private TabLayout _tabLayout;

        private TabsFragmentPagerAdapter _adapter;

        /// <summary>
        /// Connection handle returned by Runtime.StartAsync; disposed on pause and in ClearAsync.
        /// </summary>
        private IRuntimeConnection _runtimeDisposer;

        /// <summary>
        /// Non-null while a communication error dialog is open, so errors arriving in the meantime
        /// do not stack more dialogs.
        /// </summary>
        private TaskCompletionSource<object> _communicationErrorTcs;

        /// <summary>
        /// Saved state from OnCreate; cleared on pause, so a later InitData no longer sees the
        /// state it was created with.
        /// </summary>
        private Bundle _bundle;

        /// <summary>
        /// Address text of the device's com interface, shown in the error dialog and handed to the
        /// breaker-add call.
        /// </summary>
        private string _address;

        /// <summary>
        /// True when the runtime could not start or an error arrived for a type with an offline
        /// cockpit; it forces freshly built pages in offline mode.
        /// </summary>
        private bool _offline;

        /// <summary>
        /// Device actually being talked to; setup may replace the looked-up device with the breaker
        /// device of a TD400Monitor.
        /// </summary>
        private IDevice _actualCommunicationDevice;

        public CancellationTokenSource Cts => _cts;

        /// <summary>
        /// The lock makes only the first error create the completion source and dialog; the method
        /// returns at once instead of waiting for the user. Either the OK button or a dismissal
        /// completes the source, and dismissal also clears the field so a later error can show a
        /// new dialog.
        /// </summary>
        Task CockpitFragment.ICallback.OnCommunicationError(Exception exception)
        {
            lock (this)
            {
                if (_communicationErrorTcs == null)
                {
                    _communicationErrorTcs = new TaskCompletionSource<object>();

                    RunOnUiThread(() =>
                    {
                        AlertDialog dialog = new AlertDialog.Builder(this)
                               .SetTitle(Resources.GetString(Resource.String.AppName))
                               .SetMessage(Resources.GetString(Resource.String.CommunicationError))
                               .SetNegativeButton("OK", (s, e) =>
                               {
                                   _communicationErrorTcs.SetResult(null);
                               })
                               .SetIcon(Resource.Drawable.icon_warning)
                               .Create();

                        dialog.DismissEvent += (s, e) =>
                        {
                            if (!_communicationErrorTcs.Task.IsCompleted)
                            {
                                _communicationErrorTcs.SetResult(null);
                            }
                            _communicationErrorTcs = null;
                        };
                        dialog.Show();
                    });
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resolves texts with the current device, the UI culture and the system's default time
        /// zone. The details are fetched before the cancellation check, so a paused or destroyed
        /// screen opens nothing. Details are flattened to strings, e.g. Name "A" with Value "3"
        /// becomes "A=3", and the timestamp is converted to local time as HH:mm:ss.
        /// </summary>
        async void MessagesCockpitItemAdapter.ICallback.OnListItemClick(IMessageLogEntries entries, IMessageLogEntry entry)
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            var timeZone = DateTimeZoneProviders.Tzdb.GetSystemDefault();

            var resolver = new DeviceMessageTextResolver(_actualCommunicationDevice, entries, culture, timeZone);

            var details = await entry.GetDetailsAsync(resolver);

            if (!_cts.IsCancellationRequested)
            {
                Intent intent = new Intent(this, typeof(MessagesCockpitDetailsActivity));
                intent.SetFlags(ActivityFlags.ClearTop);
                intent.PutExtra("Severity", entry.Severity.ToString());
                intent.PutExtra("Timestamp", entry.Timestamp.InZone(timeZone).ToString("HH:mm:ss", culture));
                intent.PutExtra("Message", await entry.GetTextAsync(resolver));
                intent.PutStringArrayListExtra("Details", details
                    .Select(x => x.Name + "=" + x.Value)
                    .ToArray());

                StartActivity(intent);
            }
        }

        /// <summary>
        /// Adds the clicked breaker through the communication module using this cockpit's address
        /// and object id and the loaded project. It then opens a cockpit for the returned device
        /// (Item2) in a new task. When Item1 is true, the extra "showsnackbar"="1" makes that
        /// cockpit's OnCreate show the engineer-not-present snackbar.
        /// </summary>
        async void COMx00OverviewItemAdapter.ICallback.OnListItemClick(COMx00OverviewItem item)
        {
            var breakerAddr = item.BreakerAddress;
            var breakername = item.Device.Name;
            var address = _address;
            var objectId = _objectId;
            var test = await Siemens.Automation.PMC.App.Common.ProjectHandler.GetProjectAsync();
            var detailsTuple = await COMx00OverViewHandler.AddBreakerViaCom(breakerAddr, breakername, address, objectId, test).ConfigureAwait(true);

            var cockpit = new Intent(this, typeof(CockpitsActivity));
            cockpit.SetFlags(ActivityFlags.NewTask);
            cockpit.PutExtra("ObjectId", detailsTuple.Item2.ObjectId.ToString());
            if (detailsTuple.Item1)
                cockpit.PutExtra("showsnackbar", "1");
            StartActivity(cockpit);
        }

        private ObjectId _td400ObjectID;
        private TD400Monitor _td400Monitor;
        TD400MonitorFactory _td400MonitorFactory;
        /// <summary>
        /// Request codes that OnActivityResult uses to tell the Bluetooth screen's result apart
        /// from the enable-Bluetooth prompt.
        /// </summary>
        public const int IDForBluetoothActivity = 1;
        public const int IDForEnableBle = 2;


        /// <summary>
        /// Only reads the intent and wires views; the device is loaded later in OnResume.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _projectObjectId = ObjectId.Parse(Intent.GetStringExtra("ProjectObjectId"));
            _objectId =  ObjectId.Parse(Intent.GetStringExtra("ObjectId"));

            _td400MonitorFactory = MainActivity.Container.Resolve<TD400MonitorFactory>();

            // Convert.ToInt32 returns 0 for a null string, so a missing extra means no snackbar.
            int showSnackbarInt = System.Convert.ToInt32(this.Intent.GetStringExtra("showsnackbar"));
            if (Intent.HasExtra("TD400ObjectID"))
            {
                _td400ObjectID = Siemens.Automation.PMC.Core.Project.ObjectId.Parse(Intent.GetStringExtra("TD400ObjectID"));
            }

            SetContentView(Resource.Layout.activity_cockpit);

            Toolbar toolbar = this.FindViewById<Toolbar>(Resource.Id.toolbar);
            this.SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            _cancelButton = this.FindViewById<Button>(Resource.Id.button_cancel_cockpit);
            _cancelButton.Click += OnConnectingCancelButtonClick;

            _progressBar = this.FindViewById<ProgressBar>(Resource.Id.cockpit_progress_bar);
            _progressBarFrame = FindViewById<FrameLayout>(Resource.Id.cockpit_frame_progress);            
            _tabLayout = FindViewById<TabLayout>(Resource.Id.tabLayout);
            // Tabs stay hidden until InitData has pages to show.
            _tabLayout.Visibility = ViewStates.Gone;

            // Kept so InitData can tell a first start (null) from a system recreation (saved state
            // present).
            _bundle = savedInstanceState;

            if(showSnackbarInt == 1) {
                Snackbar.Make(_tabLayout, Resource.String.alert_engineer_notpresent, Snackbar.LengthLong).Show();
            }

            PasswordCheckFeedback.RegisterActivity(this);
        }

        /// <summary>
        /// Unregisters both feedback hooks, cancels any running setup, and lets the adapter release
        /// its pages.
        /// </summary>
        protected override void OnDestroy()
        {
            Siemens.Automation.PMC.Feedback.UnregisterView();
            PasswordCheckFeedback.UnregisterActivity();
            _cts?.Cancel();
            _adapter?.OnDestroy();
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            // Registered before setup starts so prompts raised during the connection reach this
            // activity.
            Siemens.Automation.PMC.Feedback.RegisterView(this);
            base.OnResume();
            // Pages that were never built cannot be reused, so setup builds them as new.
            if (_adapter == null)
            {
                _isPaused = false;
            }
            // Not awaited; OnResume returns while the device loads and the connection starts.
            CockpitSetupAsync();
        }

        private async Task CockpitSetupAsync()
        {
            // Cancelling first stops the previous run; the local copy lets this run detect later
            // whether it is still current.
            _cts?.Cancel();
            _cts = new CancellationTokenSource();
            var cts = _cts;

            var deviceHandler = new DeviceHandler();

            // An unknown object id leaves nothing to show, so the screen goes back.
            _actualCommunicationDevice = await deviceHandler.GetDeviceAsync(_objectId);
            if (_actualCommunicationDevice == null)
            {
                HideProgressBar();
                OnBackPressed();
                return;
            }
            // Types with a BL interface skip the runtime start and build their pages directly,
            // without the paused check used further down.
            if (_actualCommunicationDevice.TypeId.HasBLInterface())
            {
                InitData(_bundle);
                HideProgressBar();
                return;
            }

            // When a TD400 id is given and the device is not reached over Bluetooth, the device's
            // properties are copied onto the monitor's breaker device, and all later communication
            // uses that device.
            if (_td400ObjectID != ObjectId.Empty && !(await _actualCommunicationDevice.GetComInterfaceAsync() is BluetoothComInterface))
            {
                var device = await deviceHandler.GetDeviceAsync(_td400ObjectID);
                var td400Monitor = await _td400MonitorFactory.GetAsync(device).ConfigureAwait(false);
                await Siemens.Automation.PMC.DevicePropertyHandler.CopyProperties(_actualCommunicationDevice, td400Monitor.BreakerDevice);
                _actualCommunicationDevice = td400Monitor.BreakerDevice;
            }

            // ConfigureAwait(false) lets the rest run off the UI thread, which is why
            // HideProgressBar and InitData post their view work with RunOnUiThread.
            _address = await(await _actualCommunicationDevice.GetComInterfaceAsync().ConfigureAwait(false)).ToAddressStringAsync().ConfigureAwait(false);

            var success = await RuntimeStartAsync(cts, _actualCommunicationDevice).ConfigureAwait(false);

            // A later resume has started its own setup with a new token; this run leaves the
            // screen to it.
            if (cts != _cts)
            {
                return;
            }

            // A failed start closes the screen unless the type offers an offline cockpit;
            // cancelling first also stops any error callback from acting on the old run.
            if (!success && !_actualCommunicationDevice.TypeId.IsOfflineCockpitEnabled())
            {
                cts.Cancel();
                HideProgressBar();
                Finish();
                return;
            }

            _offline = !success;

            // A pause during the connection means the pages are not built from this run.
            if (!_isPaused)
            {
                InitData(_bundle);
            }

            HideProgressBar();
        }

        /// <summary>
        /// The Bluetooth screen's result is handled without awaiting; the enable-Bluetooth prompt
        /// leaves the cockpit when refused.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == IDForBluetoothActivity)
            {
                HandleCockpitsActivity(resultCode, data);
            }
            else if (requestCode == IDForEnableBle)
            {
                if (resultCode != Result.Ok)
                {
                    // Enable of bluetooth failed.
                    Toast.MakeText(this, GetString(Resource.String.AppNeedsBle), ToastLength.Short).Show();

                    OnBackPressed();
                }
            }
        }

        /// <summary>
        /// Cancels the current run and starts disposing the connection without waiting. Clearing
        /// the bundle and setting the paused flag make the next resume reuse existing pages when an
        /// adapter already exists.
        /// </summary>
        protected override void OnPause()
        {
            Siemens.Automation.PMC.Feedback.UnregisterView();
            _bundle = null;
            _isPaused = true;
            _cts?.Cancel();
            _runtimeDisposer?.DisposeAsync();

            base.OnPause();
        }
        
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up button finishes this activity instead of navigating to a declared parent.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Cancels the current token; if the runtime start then throws OperationCanceledException,
        /// RuntimeStartAsync returns false and setup closes the screen unless the type allows an
        /// offline cockpit.
        /// </summary>
        private void OnConnectingCancelButtonClick(object sender, EventArgs e)
        {
            _cts.Cancel();
        }

        /// <summary>
        /// Returns true only after the runtime has started and the project has been saved. The
        /// error callback returns a task of ErrorConfirmation that the runtime awaits. A cancelled
        /// run answers ReconnectAttempt at once, and other errors show the outcome on screen.
        /// Offline-capable types switch to offline pages, validation errors show their message, and
        /// all other errors ask the user through a dialog.
        /// </summary>
        private async Task<bool> RuntimeStartAsync(CancellationTokenSource cts, IDevice device)
        {
            try
            {
                IComInterface comInterface;

                _runtimeDisposer = await device.Runtime.StartAsync(
                    null,
                    (ex) =>
                    {
                        TaskCompletionSource<ErrorConfirmation> tcs = new TaskCompletionSource<ErrorConfirmation>();

                        RunOnUiThread(async () =>
                        {
                            // Re-reads the address on each error so the dialog shows the current
                            // interface.
                            comInterface = await device.GetComInterfaceAsync();
                            _address = await comInterface.ToAddressStringAsync(null);

                            if (cts.IsCancellationRequested)
                            {
                                tcs.SetResult(ErrorConfirmation.ReconnectAttempt);
                            }
                            else if (device.TypeId.IsOfflineCockpitEnabled())
                            {
                                _offline = true;
                                HideProgressBar();
                                InitData(_bundle);
                            }
                            else if (ex is DeviceValidationException)
                            {
                                ShowExceptionMsg(ex);
                            }
                            else
                            {
                                ShowCommunicationErrorDialog(tcs);
                            }
                        });

                        return tcs.Task;
                    },
                    null,
                    cts.Token);

                // The project is saved after the start succeeds, before true is returned.
                await (await ProjectHandler.GetProjectAsync()).SaveAsync();

                return true;
            }
            catch (DeviceValidationException ex)
            {
                // The message needs the UI thread because this catch may run on a worker thread
                // after ConfigureAwait(false) in setup.
                RunOnUiThread(() => ShowExceptionMsg(ex));
                return false;
            }
            catch (NullReferenceException)
            {
                return false;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        /// <summary>
        /// Cancel answers Cancel and Yes answers ReconnectAttempt. Dismissing the dialog without a
        /// button, e.g. with the back key, also answers ReconnectAttempt, and the completion check
        /// keeps the result from being set twice.
        /// </summary>
        private void ShowCommunicationErrorDialog(TaskCompletionSource<ErrorConfirmation> tcs)
        {
            AlertDialog dialog = new AlertDialog.Builder(this)
                   .SetTitle(Resources.GetString(Resource.String.AppName))
                   .SetMessage(Resources.GetString(Resource.String.CommunicationErrorOccured) + " " + _address)
                   .SetNegativeButton(GetString(Resource.String.Cancel), (s, e) =>
                   {
                       tcs.SetResult(ErrorConfirmation.Cancel);
                   })
                   .SetPositiveButton(GetString(Resource.String.Yes), (s, e) =>
                   {
                       tcs.SetResult(ErrorConfirmation.ReconnectAttempt);
                   })
                   .SetIcon(Resource.Drawable.icon_warning)
                   .Create();

            dialog.DismissEvent += (s, e) =>
            {
                if (!tcs.Task.IsCompleted)
                {
                    tcs.SetResult(ErrorConfirmation.ReconnectAttempt);
                }
            };
            dialog.Show();
        }

        /// <summary>
        /// Non-cancelable dialog showing the exception text; its OK button leaves the cockpit.
        /// </summary>
        private void ShowExceptionMsg(Exception ex)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetMessage(ex.Message);

            builder.SetPositiveButton("OK", (senderAlert, args) => {
                OnBackPressed();
            });

            AlertDialog dialog = builder.Create();
            dialog.SetCancelable(false);
            dialog.Show();
        }

        /// <summary>
        /// All view work runs on the UI thread. On a first start (no bundle, not paused) or in
        /// offline mode it builds new pages for the device type. Otherwise it reuses the
        /// CockpitFragments the fragment manager already holds, e.g. after the system recreated the
        /// activity from saved state. An empty page list finishes the screen.
        /// </summary>
        private void InitData(Bundle bundle)
        {
            RunOnUiThread(() =>
            {
                SupportActionBar.Title = _actualCommunicationDevice.Name;            
                _tabLayout.Visibility = ViewStates.Visible;
                List<CockpitFragment> fragments = new List<CockpitFragment>();

                if (_offline || (bundle == null && !_isPaused))
                {
                    // It is a new Activity.
                    fragments = CockpitFragmentHelper.GetFragmentsForCockpitView(_actualCommunicationDevice.TypeId, _projectObjectId, _objectId, _offline).ToList();
                }
                else
                {
                    // The Activity is recreated by the system.
                    fragments.AddRange(this.SupportFragmentManager.Fragments.OfType<CockpitFragment>());
                }
                _adapter = new TabsFragmentPagerAdapter(this.SupportFragmentManager, fragments.ToArray(), this);

                if (!fragments.AsEnumerable().Any())
                {
                    Finish();
                    return;
                }

                ViewPager viewpager = this.FindViewById<ViewPager>(Resource.Id.viewpager);
                viewpager.Adapter = _adapter;
                // Keeping every page alive avoids rebuilding pages while swiping; with 4 pages the
                // limit is 4.
                viewpager.OffscreenPageLimit = fragments.Count;

                _tabLayout.TabGravity = TabLayout.GravityFill;
                _tabLayout.SetupWithViewPager(viewpager);
                _tabLayout.TabMode = TabLayout.ModeFixed;
            });
        }

        /// <summary>
        /// Hides the spinner and cancel button and makes the covering frame fully transparent;
        /// StartProgressBar restores all three.
        /// </summary>
        private void HideProgressBar()
        {
            RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Gone;
                _cancelButton.Visibility = ViewStates.Gone;
                _progressBarFrame.Alpha = 0;
            });
        }

        private void StartProgressBar()
        {
            RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Visible;
                _cancelButton.Visibility = ViewStates.Visible;
                _progressBarFrame.Alpha = 1;
            });
        }

        /// <summary>
        /// Looks up the original device, not the TD400 breaker. For a TD400 slave type with an OK
        /// result, the TD400 id from the returned data is validated unless it is empty. Any other
        /// OK result recreates the activity, and a non-OK result does nothing.
        /// </summary>
        private async Task HandleCockpitsActivity(Result resultCode, Intent data)
        {
            var device = await GetDeviceAsync(true);
            if (resultCode == Result.Ok && device.IsTD400SlaveType())
            {
                var td400ObjectID = Siemens.Automation.PMC.Core.Project.ObjectId.Parse(data.GetStringExtra("TD400ObjectID"));
                if (td400ObjectID != ObjectId.Empty)
                {
                    await ValidateDevicesAsync(td400ObjectID);
                }
            }
            else
            {
                if (resultCode == Result.Ok)
                {
                    Recreate();
                }
            }
        }

        /// <summary>
        /// Polls the monitor until its breaker device exists and its current serial number is
        /// non-empty and equal to the cockpit device's serial. With retry starting at 5, that is at
        /// most five checks, each followed by a one-second delay, so about five seconds when no
        /// match appears. A match reloads the cockpit with the TD400 id. A mismatch shows a
        /// non-cancelable dialog whose OK reloads without it (ObjectId.Empty).
        /// </summary>
        private async Task ValidateDevicesAsync(ObjectId td400ObjectID)
        {
            StartProgressBar();

            var breakerDevice = await new DeviceHandler().GetDeviceAsync(td400ObjectID);
            _td400Monitor = await _td400MonitorFactory.GetAsync(breakerDevice).ConfigureAwait(false);
            string actualSerial = await _actualCommunicationDevice.GetSerialAsync();
            int retry = 5;
            do
            {
                if ((_td400Monitor.BreakerDevice != null) && _td400Monitor.CurrentSerialNumber.IsNotNullOrEmpty() && actualSerial == _td400Monitor.CurrentSerialNumber)
                {
                    break;
                }
                await Task.Delay(1000);
            } while (--retry > 0);

            RunOnUiThread(() =>
            {
                // Skipped when the activity is already finishing, since no dialog or reload should
                // start from a closing screen.
                if (IsFinishing == false)
                {
                    if (actualSerial == _td400Monitor.CurrentSerialNumber && _td400Monitor.CurrentSerialNumber.IsNotNullOrEmpty())
                    {
                        ReloadCockpitView(_objectId, td400ObjectID);
                    }
                    else
                    {
                        var builder = new Android.App.AlertDialog.Builder(this);
                        builder.SetTitle(this.Resources.GetString(Resource.String.AppName));
                        builder.SetMessage(this.GetString(Resource.String.td400_different_breaker));

                        builder.SetPositiveButton(this.GetString(Resource.String.cockpit_pwd_warn_ok), (senderAlert, args) => {
                            ReloadCockpitView(_objectId, ObjectId.Empty);
                        });

                        Android.App.AlertDialog dialog = builder.Create();
                        dialog.SetCancelable(false);
                        dialog.Show();
                    }
                }
            });
        }

        /// <summary>
        /// Starts ClearAsync without awaiting it, then opens a cockpit with ClearTop carrying the
        /// device, TD400 and project ids. Passing zero animations makes the reload look like an
        /// in-place refresh.
        /// </summary>
        internal void ReloadCockpitView(Siemens.Automation.PMC.Core.Project.ObjectId objectId, ObjectId td400ObjectID)
        {
            ClearAsync();
            var cockpit = new Intent(this, typeof(CockpitsActivity));
            cockpit.SetFlags(ActivityFlags.ClearTop);
            
            cockpit.PutExtra("TD400ObjectID", td400ObjectID.ToString());
            cockpit.PutExtra("ObjectId", objectId.ToString());
            cockpit.PutExtra("ProjectObjectId", _projectObjectId.ToString());

            StartActivity(cockpit);
            OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// Marking the activity paused keeps a running setup from building pages; the connection is
        /// then disposed and awaited.
        /// </summary>
        private async Task ClearAsync()
        {
            _isPaused = true;
            _cts?.Cancel();
            if (_runtimeDisposer != null)
            {
                await _runtimeDisposer.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The identifier is a string resource id, resolved in the current locale.
        /// </summary>
        string IBreakerStatusProvider.GetStatus(int identifier)
            => GetString(identifier);

        /// <summary>
        /// true looks up the device stored under _objectId again; false returns the device
        /// currently used for communication, which may be the TD400 breaker device.
        /// </summary>
        internal async Task<IDevice> GetDeviceAsync(bool originalDevice)
        {
            if (originalDevice)
            {
                return await new DeviceHandler().GetDeviceAsync(_objectId);
            }
            else
            {
                return _actualCommunicationDevice;
            }
        }

        /// <summary>
        /// For the two breaker type ids checked here, it shows a non-cancelable warning and
        /// completes with FeedbackChoice.One when its button is pressed. Every other type gets
        /// FeedbackChoice.Yes at once without a dialog.
        /// </summary>
        public Task<FeedbackChoice> Show(string message, string details, FeedbackChoice choice, IDevice device)
        {
            var tcs = new TaskCompletionSource<FeedbackChoice>();
            if(device.TypeId == Sentron3VA.TypeId || device.TypeId == Sentron3WL.TypeId)
            {
                RunOnUiThread(() => {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle(Resources.GetString(Resource.String.cockpit_pwd_warn_title))
                         .SetMessage(message)
                         .SetCancelable(false)
                         .SetIcon(Resource.Drawable.icon_warning)
                         .SetPositiveButton(Resources.GetString(Resource.String.cockpit_pwd_warn_ok), (sender, args) =>
                         {
                             tcs.SetResult(FeedbackChoice.One);
                         });

                    AlertDialog warnDialog = alert.Create();
                    warnDialog.Show();

                });
            }
            else
            {
                tcs.SetResult(FeedbackChoice.Yes);
            }
            return tcs.Task;
        }
    }
}
