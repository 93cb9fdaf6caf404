/*
 * Shows the breaker connected to a TD400 gateway device: its state, its trip reason and its
 * highest phase current. The fragment also lets the user open that breaker's project entry or
 * create one. OnCreate loads the TD400 device from the project and subscribes to its monitor's
 * BreakerChangedEvent. Each event searches the project for a device with the same serial number,
 * which sets _breakerAction, and then builds the runtime subscriptions through
 * FetchCurrentValueAsync. Those subscriptions live in _disposables, which OnHideAsync disposes and
 * sets to null; the update callbacks return early while it is null. Clicking the details text
 * either creates a 3VA or 3WL device linked under the TD400, or returns the found breaker's id to
 * the calling activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using SentronA.Activities;
using SentronA.ViewModels;
using SentronA.Views;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;

namespace SentronA.Fragments
{
    /// <summary>
    /// Serves both as a pager tab, through OnShowAsync and OnHideAsync, and as the click listener
    /// for the details text.
    /// </summary>
    class TD400BreakerCockpitFragment : CockpitFragment, IViewPagerTab, View.IOnClickListener
    {
        private LinearLayout _mainLayout;
        private LinearLayout _linearLayoutBreakerStatus;
        private ImageView _breakerStateImageView;
        private TextView _breakerStateTextView;
        private TextView _breakerTypeTextView;
        private TextView _moreDetails;
        private TextView _maxCurrentTextView;
        private TextView _maxCurrentValueView;
        private ImageView _tripReasonImageView;
        private TextView _tripReasonTextView;
        private CircleView _maxCurrentPhaseCircleView;
        private TextView _maxCurrentPhaseIrView;
        private TextView _maxCurrentPhaseNameView;
        /// <summary>
        /// Null until the awaits in OnCreate finish, and stays null if the factory returns none; in
        /// that case no breaker events ever arrive.
        /// </summary>
        private TD400Monitor _td400Monitor;
        /// <summary>
        /// Serial number from the last breaker event; the create methods write it into the new
        /// device's serial property and its name.
        /// </summary>
        private string _serialNumber;
        /// <summary>
        /// Set only when FindBreakerInProjectAsync finds a project device with a matching serial;
        /// the GoTo click reads it.
        /// </summary>
        private ObjectId _breakerObjectId;
        private IBreakerStatusDisplay _breakerStatusDisplay;
        private IBreakerCurrentDisplay _breakerCurrentDisplay;
        private IDevice _td400Device;
        /// <summary>
        /// Holds the runtime and display registrations for the current breaker. Null means the tab
        /// is hidden or nothing has been fetched yet, and both update callbacks then drop their
        /// values.
        /// </summary>
        private CompositeDisposable _disposables;
        /// <summary>
        /// Chosen by FindBreakerInProjectAsync; it decides what a click does and which label
        /// _moreDetails shows. It defaults to Nothing.
        /// </summary>
        private BreakerAction _breakerAction;
        /// <summary>
        /// True only between OnShowAsync and OnHideAsync; a breaker-removed event shows its
        /// snackbar only while this is true.
        /// </summary>
        private bool _isTd400BreakerFragment;

        private static readonly Siemens.Automation.PMC.Core.Logging.ILog _logger = Log.GetLogger(typeof(TD400BreakerCockpitFragment), "");

        public override string Title { get; protected set; } = "breaker";

        /// <summary>
        /// Last breaker event, kept so that a click-driven create can search the project again with
        /// the same type and serial.
        /// </summary>
        private Siemens.Automation.PMC.Core.EventArgs<TD400Monitor.ConnectedBreakerEventArg> BreakerDeviceObject { get; set; }

        /// <summary>
        /// The ids are stored as strings in the arguments bundle, which Android keeps when it
        /// recreates the fragment.
        /// </summary>
        public static TD400BreakerCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
        {
            Bundle bundle = new Bundle();
            bundle.PutString("ProjectObjectId", projectObjectId.ToString());
            bundle.PutString("ObjectId", objectId.ToString());
            return new TD400BreakerCockpitFragment { Arguments = bundle };
        }

        /// <summary>
        /// async void: base.OnCreate and the view creation can run before the project has loaded,
        /// so _td400Monitor may still be null when the tab is first shown.
        /// </summary>
        public override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // ConfigureAwait(false) lets the rest of this method continue off the UI thread; no
            // views are touched here.
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);

            var info = await project.Items.GetAsync<IDevice>(_objectId).ConfigureAwait(false);

            _td400Device = info;

            var monitor = await MainActivity.Container.Resolve<TD400MonitorFactory>().GetAsync(_td400Device).ConfigureAwait(false);
            _td400Monitor = monitor;

            if (_td400Monitor != null)
            {
                _td400Monitor.BreakerChangedEvent += OnBreakerStatusChanged;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the handler added in OnCreate, so the monitor no longer calls into this
            // fragment after it is destroyed.
            if (_td400Monitor != null)
            {
                _td400Monitor.BreakerChangedEvent -= OnBreakerStatusChanged;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = inflater.Inflate(Resource.Layout.fragment_3VA_parameter, null);

            _mainLayout = view.FindViewById<LinearLayout>(Resource.Id.fragment_center_linearLayout);
            // The content stays hidden until a breaker event with a non-empty type id arrives.
            _mainLayout.Visibility = ViewStates.Gone;

            _breakerTypeTextView = view.FindViewById<TextView>(Resource.Id.back_type_textView);

            _moreDetails = view.FindViewById<TextView>(Resource.Id.more_details_Text_View);
            _moreDetails.SetOnClickListener(this);

            _linearLayoutBreakerStatus = view.FindViewById<LinearLayout>(Resource.Id.fragment_back_status_linearLayout);
            _breakerStateImageView = view.FindViewById<ImageView>(Resource.Id.breaker_state_imageview);
            _breakerStateTextView = view.FindViewById<TextView>(Resource.Id.back_state_textview);

            var separator = view.FindViewById<FrameLayout>(Resource.Id.back_separator_layout);

            // The status row is shown later only for a 3WL breaker, in OnShowAsync; the separator
            // stays hidden.
            _linearLayoutBreakerStatus.Visibility = ViewStates.Gone;
            separator.Visibility = ViewStates.Gone;

            var breakerStateHeaderText = view.FindViewById<TextView>(Resource.Id.back_state_header_textview);

            breakerStateHeaderText.Text = GetString(Resource.String.breaker_state);

            _tripReasonImageView = view.FindViewById<ImageView>(Resource.Id.back_trip_reason_image_view);

            var tripReasonHeaderText = view.FindViewById<TextView>(Resource.Id.back_trip_reason_header_textview);
            tripReasonHeaderText.Text = GetString(Resource.String.trip_reason);
            _tripReasonTextView = view.FindViewById<TextView>(Resource.Id.back_trip_reason_textview);

            _maxCurrentTextView = view.FindViewById<TextView>(Resource.Id.back_max_current_textview);
            _maxCurrentValueView = view.FindViewById<TextView>(Resource.Id.back_max_current_value_textview);

            _maxCurrentPhaseCircleView = view.FindViewById<CircleView>(Resource.Id.back_max_current_phase_circle);
            _maxCurrentPhaseIrView = view.FindViewById<TextView>(Resource.Id.back_max_current_phase_ir_textview);
            _maxCurrentPhaseNameView = view.FindViewById<TextView>(Resource.Id.back_max_current_phase_name_textview);

            return view;
        }

        /// <summary>
        /// Disposing the set stops the runtime and display updates while the tab is hidden. Only
        /// the next breaker event rebuilds the set, through FetchCurrentValueAsync; OnShowAsync
        /// does not.
        /// </summary>
        public Task OnHideAsync()
        {
            _isTd400BreakerFragment = false;
            _disposables?.Dispose();
            _disposables = null;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Refreshes the row visibility and the button label from the current state; it starts no
        /// subscriptions.
        /// </summary>
        public async Task OnShowAsync()
        {
            Feedback.UnregisterView();
            _isTd400BreakerFragment = true;

            // This covers two cases: the monitor has not loaded yet, or the TD400 has no breaker
            // attached.
            if (_td400Monitor?.BreakerDevice == null)
            {
                Snackbar.Make(_mainLayout, Resource.String.snack_bar_connect_to_breaker, Snackbar.LengthLong).Show();
            }

            // Only a 3WL breaker shows the state row. UpdateBreakerState checks this visibility
            // before it writes the state image and text.
            _linearLayoutBreakerStatus.Visibility = (_td400Monitor?.BreakerDevice?.TypeId == Sentron3WL.TypeId) ? ViewStates.Visible : ViewStates.Gone;
            // Any action other than GoTo, including Nothing, shows the create label.
            _moreDetails.Text = _breakerAction == BreakerAction.GoTo ? GetString(Resource.String.goto_breaker) : GetString(Resource.String.create_breaker);

            await Task.CompletedTask;
        }

        /// <summary>
        /// Callback that the status display receives in FetchCurrentValueAsync. A false result from
        /// UpdateChangedValuesAsync is treated as the breaker being gone, and the cockpit activity
        /// is closed.
        /// </summary>
        private async void UpdateBreakerState(ChangedValues values)
        {
            // Activity is null once the fragment is detached. A null _disposables means the tab
            // was hidden, so late values are dropped.
            if (Activity == null || _disposables == null)
            {
                return;
            }

            bool result = await _breakerStatusDisplay.UpdateChangedValuesAsync(values);

            if (result)
            {
                // RunOnUiThread moves the view writes onto the UI thread, whatever thread the
                // callback arrived on.
                Activity.RunOnUiThread(() =>
                {
                    if (_linearLayoutBreakerStatus.Visibility == ViewStates.Visible)
                    {
                        _breakerStateImageView.SetImageResource(_breakerStatusDisplay.DisplayedBreakerState.GetStatusDrawableId(_breakerStatusDisplay.BreakerIsInFrame));
                        _breakerStateTextView.Text = _breakerStatusDisplay.GetBreakerStateText(CultureInfo.CurrentUICulture);
                    }

                    // The trip reason and its warning-level icon are written for either breaker
                    // type.
                    _tripReasonTextView.Text = _breakerStatusDisplay.GetTripReasonText(CultureInfo.CurrentUICulture);
                    _tripReasonImageView.SetImageResource(_breakerStatusDisplay.DisplayedBreakerState.GetWarningLevelId());
                });
            }
            else
            {
                Activity?.RunOnUiThread(HandleDeviceNotFound);
            }
        }

        /// <summary>
        /// The cast expects the host activity to be a CockpitsActivity. The snackbar is anchored on
        /// MainActivity.Fab, not on a view of the activity being finished.
        /// </summary>
        private void HandleDeviceNotFound()
        {
            ((CockpitsActivity)Activity).Finish();
            Snackbar.Make(MainActivity.Fab, GetString(Resource.String.snack_bar_breaker_not_found), Snackbar.LengthLong).Show();
        }

        /// <summary>
        /// Each update builds a new CircleAnimationHelper from the circle view and the current
        /// display. From it, the method takes the arc animation for these values and the texts for
        /// the phase, its name and the maximum value.
        /// </summary>
        private void UpdateMaxCurrentPhase(ChangedValues values)
        {
            if (Activity == null || _disposables == null)
            {
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                CircleAnimationHelper circleAnimationHelper = new CircleAnimationHelper(_maxCurrentPhaseCircleView, _breakerCurrentDisplay);
                CircleAngleAnimation circleViewAnimation = circleAnimationHelper.GetCircleViewAnimation(values);
                _maxCurrentPhaseCircleView.StartAnimation(circleViewAnimation);

                _maxCurrentPhaseIrView.TextFormatted = circleAnimationHelper.MaxCurrentPhaseIr;
                _maxCurrentPhaseNameView.Text = circleAnimationHelper.MaxCurrentPhaseName;
                _maxCurrentValueView.Text = circleAnimationHelper.MaxCurrentValue;
            });
        }

        /// <summary>
        /// Only the details text is handled. A create step adds the device, switches to GoTo and
        /// then searches the project again, so _breakerObjectId is set before the next click.
        /// </summary>
        public async void OnClick(View v)
        {
            Intent intent = new Intent();
            if (v == _moreDetails)
            {
                if (_breakerAction == BreakerAction.Create3VA)
                {
                    // This await has no ConfigureAwait(false), so the code after it resumes on the
                    // UI thread and can write _moreDetails.
                    await CreateBreaker3VAAsync();
                    _breakerAction = BreakerAction.GoTo;
                    _moreDetails.Text = GetString(Resource.String.goto_breaker);
                    // The search overwrites _breakerAction. When the new device's serial matches,
                    // the action stays GoTo and the new object id is stored.
                    await FindBreakerInProjectAsync(BreakerDeviceObject);
                }
                else if (_breakerAction == BreakerAction.Create3WL)
                {
                    await CreateBreaker3WLAsync();
                    _breakerAction = BreakerAction.GoTo;
                    _moreDetails.Text = GetString(Resource.String.goto_breaker);
                    await FindBreakerInProjectAsync(BreakerDeviceObject);
                }
                else if (_breakerAction == BreakerAction.GoTo)
                {
                    // The result intent carries the breaker to open and the TD400 to come back to;
                    // the activity then finishes with Ok.
                    intent.PutExtra("DeviceToOpen", _breakerObjectId.ToString());
                    intent.PutExtra("TD400ObjectID", _td400Device.ObjectId.ToString());
                    Activity.SetResult(Android.App.Result.Ok, intent);
                    Activity.Finish();
                }
            }
        }

        /// <summary>
        /// The handler runs on the UI thread because it writes views. It first awaits the project
        /// search and then the fetch, so the action and the type label are set before values start
        /// to flow.
        /// </summary>
        private void OnBreakerStatusChanged(EventArgs<TD400Monitor.ConnectedBreakerEventArg> eventArgs)
        {
            Activity.RunOnUiThread(async () =>
            {
                _serialNumber = eventArgs.Value.SerialNumber;

                BreakerDeviceObject = eventArgs;

                await FindBreakerInProjectAsync(eventArgs);

                // An empty type id means no breaker is attached. The content is hidden, and the
                // prompt appears only while this tab is shown.
                if (eventArgs.Value.TypeId == TypeId.Empty)
                {
                    _mainLayout.Visibility = ViewStates.Gone;
                    if (_isTd400BreakerFragment)
                    {
                        Snackbar.Make(_mainLayout, Resource.String.snack_bar_connect_to_breaker, Snackbar.LengthLong).Show();
                    }
                }
                else
                {
                    _mainLayout.Visibility = ViewStates.Visible;
                    // The device is taken from the monitor's BreakerDevice, not from the event
                    // arguments.
                    await FetchCurrentValueAsync(_td400Monitor.BreakerDevice);
                }
            });
        }

        /// <summary>
        /// Replaces all registrations: the old set is disposed before a new one is built, so a
        /// previous breaker's updates stop. The runtime is started first, then the status display
        /// and the current display are registered with UpdateBreakerState and
        /// UpdateMaxCurrentPhase.
        /// </summary>
        private async Task FetchCurrentValueAsync(IDevice device)
        {
            try
            {
                _disposables?.Dispose();
                _disposables = new CompositeDisposable();

                if (device != null)
                {
                    if (device.Runtime != null)
                    {
                        _disposables.Add(await device.Runtime.StartAsync());
                    }

                    // Both displays are resolved from the container keyed on the breaker's type
                    // id.
                    _breakerStatusDisplay = MainActivity.Container.ResolveKeyed<IBreakerStatusDisplay>(device.TypeId);

                    // Without a runtime no callbacks are registered, and _breakerCurrentDisplay
                    // keeps its previous value.
                    if (device.Runtime != null)
                    {
                        // OnHideAsync can null the set during the awaits above; the ?. then skips
                        // adding the registration to any set.
                        _disposables?.Add(await _breakerStatusDisplay.RegisterAsync(device, UpdateBreakerState));
                        _breakerCurrentDisplay = MainActivity.Container.ResolveKeyed<IBreakerCurrentDisplay>(device.TypeId);
                        _disposables?.Add(await _breakerCurrentDisplay.RegisterAsync(UpdateMaxCurrentPhase, device, CultureInfo.CurrentUICulture));
                        _maxCurrentTextView.Text = _breakerCurrentDisplay.DisplayText;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation, disposal and device validation errors are only logged; the views
                // keep the values they last showed.
                _logger.Warn("Canceled: " + _td400Device.ObjectId.ToString());
            }
            catch(ObjectDisposedException)
            {
                _logger.Warn("Trying to access the disposed object");
            }
            catch (Siemens.Automation.PMC.Core.Com.DeviceValidationException deviceValidationException)
            {
                _logger.Warn(deviceValidationException.Message);
            }
        }

        /// <summary>
        /// First resets the action to Nothing, then checks every project device for the serial
        /// property that belongs to the event's type. Example: for a 3WL event with serial S, the
        /// first device whose EnvIdentCircuitBreaker storage string equals S gives GoTo and that
        /// device's id. No match gives Create3WL. A type that is neither 3VA nor 3WL leaves
        /// Nothing.
        /// </summary>
        private async Task FindBreakerInProjectAsync(EventArgs<TD400Monitor.ConnectedBreakerEventArg> eventArgs)
        {
            var project = await ProjectHandler.GetProjectAsync();

            _breakerAction = BreakerAction.Nothing;

            IEnumerable<IDevice> devices = await project.Items.GetItemsAsync<IDevice>();

            foreach (IDevice deviceinfo in devices)
            {
                IParameterSetItemInstances parameters = await deviceinfo.GetPropertiesAsync();

                if (eventArgs.Value.TypeId == Sentron3VA.TypeId)
                {
                    // Properties are loaded for every device in turn; a device where this property
                    // is null is skipped.
                    var serialProperty = parameters.Get<IProperty>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber");
                    // The type label is set inside the loop, so with no devices in the project it
                    // is not updated.
                    _breakerTypeTextView.Text = "3VA";

                    // The match is an exact string comparison of the stored value with the event's
                    // serial.
                    if (serialProperty != null && serialProperty.Value.ToStorageString() == eventArgs.Value.SerialNumber)
                    {
                        _breakerAction = BreakerAction.GoTo;
                        _breakerObjectId = deviceinfo.ObjectId;
                        break;
                    }
                }

                if (eventArgs.Value.TypeId == Sentron3WL.TypeId)
                {
                    var serialProperty = parameters.Get<IProperty>("EnvIdentCircuitBreaker");
                    _breakerTypeTextView.Text = "3WL";

                    if (serialProperty != null && serialProperty.Value.ToStorageString() == eventArgs.Value.SerialNumber)
                    {
                        _breakerAction = BreakerAction.GoTo;
                        _breakerObjectId = deviceinfo.ObjectId;
                        break;
                    }
                }
            }

            if (_breakerAction == BreakerAction.Nothing)
            {
                if (eventArgs.Value.TypeId == Sentron3VA.TypeId)
                {
                    _breakerAction = BreakerAction.Create3VA;
                }

                if (eventArgs.Value.TypeId == Sentron3WL.TypeId)
                {
                    _breakerAction = BreakerAction.Create3WL;
                }
            }
            _moreDetails.Text = _breakerAction == BreakerAction.GoTo ? GetString(Resource.String.goto_breaker) : GetString(Resource.String.create_breaker);
        }

        /// <summary>
        /// Does nothing unless the TD400 has a Bluetooth com interface. A new 3VA device is added
        /// and linked under the TD400. Inside one change scope it then gets the serial, a name and
        /// a com interface, and the project is saved a second time to keep those edits.
        /// </summary>
        public async Task CreateBreaker3VAAsync()
        {
            var td400ComInterface = await _td400Device.GetComInterfaceAsync().ConfigureAwait(false) as IBluetoothComInterface;

            if (td400ComInterface != null)
            {
                var bluetoothDevice = await td400ComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);

                var breakerDevice = MainActivity.Container.ResolveKeyed<IDevice>(Sentron3VA.TypeId);
                await AddBreakerToProjectAsync(breakerDevice).ConfigureAwait(false);

                await Using.Async(breakerDevice.Changes().Begin(), async () =>
                                {
                                    var serialNumberProperty = (await breakerDevice.GetPropertiesAsync().ConfigureAwait(false)).Get<IProperty>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber");
                                    serialNumberProperty.Value.SetValue(_serialNumber);
                                    // The name is the type's default text, a space, then the
                                    // serial number.
                                    breakerDevice.Name = Sentron3VA.TypeId.GetDefaultText() + " " + _serialNumber;

                                    await SetComInterfaceAsync(breakerDevice, bluetoothDevice, Sentron3VA.TypeId).ConfigureAwait(false);
                                }).ConfigureAwait(false);

                await (await ProjectHandler.GetProjectAsync().ConfigureAwait(false)).SaveAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same steps as CreateBreaker3VAAsync, using the 3WL type id and the
        /// EnvIdentCircuitBreaker property for the serial.
        /// </summary>
        private async Task CreateBreaker3WLAsync()
        {
            var td400ComInterface = await _td400Device.GetComInterfaceAsync().ConfigureAwait(false) as IBluetoothComInterface;

            if (td400ComInterface != null)
            {
                var bluetoothDevice = await td400ComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);

                var breakerDevice = MainActivity.Container.ResolveKeyed<IDevice>(Sentron3WL.TypeId);
                await AddBreakerToProjectAsync(breakerDevice).ConfigureAwait(false);

                await Using.Async(breakerDevice.Changes().Begin(), async () =>
                {
                    var serialNumberProperty = (await breakerDevice.GetPropertiesAsync().ConfigureAwait(false)).Get<IProperty>("EnvIdentCircuitBreaker");
                    serialNumberProperty.Value.SetValue(_serialNumber);
                    breakerDevice.Name = Sentron3WL.TypeId.GetDefaultText() + " " + _serialNumber;

                    await SetComInterfaceAsync(breakerDevice, bluetoothDevice, Sentron3WL.TypeId).ConfigureAwait(false);
                }).ConfigureAwait(false);

                await (await ProjectHandler.GetProjectAsync().ConfigureAwait(false)).SaveAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates a front-side-bus interface for the breaker type from the TD400's Bluetooth
        /// address and name, sets it on the device, then calls AdjustDependenciesAsync.
        /// </summary>
        private static async Task SetComInterfaceAsync(IDevice breakerDevice, IBluetoothDevice bluetoothDevice, TypeId typeId)
        {
            await breakerDevice.SetComInterfaceAsync(MainActivity.Container.Resolve<IComInterfaceFactory>()
                                                    .Create(typeId,
                                                            DeviceInterfaceId.FrontSideBus,
                                                            new BluetoothComInterfaceDataProvider
                                                            {
                                                                BluetoothAddress = bluetoothDevice.Address,
                                                                BluetoothName = bluetoothDevice.Name
                                                            })).ConfigureAwait(false);

            await breakerDevice.AdjustDependenciesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Adds the device with the project's master data, links it to the TD400 as a gateway
        /// child, then saves the project.
        /// </summary>
        private async Task AddBreakerToProjectAsync(IDevice breakerDevice)
        {
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);

            await project.Items.AddAsync(breakerDevice, project.MasterData).ConfigureAwait(false);
            var links = await _td400Device.GetLinksAsync().ConfigureAwait(false);
            await links.AddAsync(breakerDevice.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);

            await project.SaveAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Nothing: the type is neither 3VA nor 3WL. Create3VA and Create3WL: no project device has
        /// the serial. GoTo: a matching project device exists.
        /// </summary>
        private enum BreakerAction { Nothing, Create3VA, Create3WL, GoTo }
    }
}
