/*
 * Runs the screen that adds a new device to the project below a parent item named in the launching
 * intent, taking a Bluetooth path for TD400 and an Ethernet or serial path for every other type.
 * Spinner and focus handlers keep field visibility, hints, the default port and a suggested name
 * in step with the chosen type and connection. Validation results land in _name, _ipAddress, _port
 * and _modbusAddress, where empty or zero marks a failed check. Saving validates, may ping or
 * discover the device, then hands creation to the device creators or DeviceHandler, asking the
 * user through dialogs when the found device differs or is missing. _isSerial and
 * _isForcedChildCreation carry state from earlier steps to later ones, and creation paths that get
 * an item end in FinishDeviceActivity.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Autofac;
using Google.Android.Material.TextField;
using Java.Lang;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WA;
using System.Linq;
using Android.Net.Wifi;
using SentronA.Adapter;
using SentronA.Bluetooth;
using SentronA.ViewModels;
using Siemens.Automation.PMC.Helper;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Core;

namespace SentronA.Activities
{
    /// <summary>
    /// SingleInstance keeps a single instance in its own task. Listing Orientation and ScreenSize
    /// in ConfigurationChanges stops Android from recreating the activity on rotation, so typed
    /// values and handler state survive a turn of the screen.
    /// </summary>
    [Activity(Label="@string/device", MainLauncher=false, LaunchMode=Android.Content.PM.LaunchMode.SingleInstance, ConfigurationChanges=Android.Content.PM.ConfigChanges.Orientation|Android.Content.PM.ConfigChanges.ScreenSize)]
    public class DeviceActivity: AndroidX.AppCompat.App.AppCompatActivity
    {
        /// <summary>
        /// Handles gateway queries and plain device adds for the whole screen.
        /// </summary>
        private readonly DeviceHandler _deviceHandler = new DeviceHandler();
        /// <summary>
        /// Both creators are resolved from MainActivity.Container while the activity object is
        /// constructed, so the container must be built before Android instantiates this activity.
        /// </summary>
        private readonly IEthernetDeviceCreator _ethernetDeviceCreator = MainActivity.Container.Resolve<IEthernetDeviceCreator>();
        private readonly IBleDeviceCreator _bleDeviceCreator = MainActivity.Container.Resolve<IBleDeviceCreator>();
        /// <summary>
        /// Id of the project item the new device goes under. It is parsed from the "ParentObjectId"
        /// extra and used for every parent lookup and gateway query.
        /// </summary>
        private ObjectId _parentObjectId;

        private ImageView _deviceTypeImage;
        private AppCompatSpinner _typesSpinner;
        private AppCompatSpinner _pairedDevicesSpinner;
        private LinearLayout _inputLayoutPairedDevices;
        private TextInputLayout _inputLayoutIp;
        private EditText _inputIp;
        private TextInputLayout _inputLayoutPort;
        private EditText _inputPort;
        private TextInputLayout _inputLayoutModbusAddress;
        private EditText _inputModbusAddress;
        private TextInputLayout _inputLayoutName;
        private EditText _inputName;

        /// <summary>
        /// Holds the latest progress dialog. ShowProgressDialog replaces it each time, and
        /// DismissProgressDialog closes only this one.
        /// </summary>
        private ProgressDialog _progress;
        private BluetoothItemBasicAdapter _bluetoothItemBasicAdapter;

        /// <summary>
        /// Validated name. ValidateName leaves "" when the text fails, and both the BLE path and
        /// IsUIValidationError treat empty as invalid.
        /// </summary>
        private string _name;
        /// <summary>
        /// Validated IP text, or "" after a failed ValidateIpAddress.
        /// </summary>
        private string _ipAddress;
        /// <summary>
        /// Validated bus address. 0 marks a missing or failed value, which IsUIValidationError
        /// rejects for serial and Sentron3VA entries.
        /// </summary>
        private byte _modbusAddress;
        /// <summary>
        /// Validated port. 0 marks a failed check.
        /// </summary>
        private ushort _port;
        /// <summary>
        /// One-based gateway interface. OnConnectionTypeItemSelected stores the spinner position
        /// plus one, so the default of 1 matches the first entry.
        /// </summary>
        private int _selectedInterface = 1;
        /// <summary>
        /// Device types offered in the types spinner, in filtered order. Spinner positions index
        /// into this sequence.
        /// </summary>
        private IEnumerable<TypeId> _deviceTypes;

        /// <summary>
        /// True while the selected type is serial-capable under a PAC4200 parent. UpdateVisibility
        /// and OnConnectionTypeItemSelected set it, SetSerialFlagBasedOnParent clears it for COMx00
        /// parents, and validation and creation branch on it.
        /// </summary>
        private bool _isSerial;
        /// <summary>
        /// Built once in OnCreate. SetupConnectionTypeSpinner uses the serial adapter for
        /// serial-capable types and this one for all other types.
        /// </summary>
        private ArrayAdapter _connectionTypes_3wa;
        private ArrayAdapter _connectionTypes_serial;
        /// <summary>
        /// Set by CreateEthernetDevice before creation, read by
        /// CreateChildDeviceUnderExistingParent and reset there. It is true only after the user
        /// confirms a warning dialog.
        /// </summary>
        private bool _isForcedChildCreation = false;

        /// <summary>
        /// Type of the parent item, taken from the "ParentObjectTypeId" extra. A missing extra
        /// reads as 0.
        /// </summary>
        private TypeId _parentTypeId;

        /// <summary>
        /// Finds the views and hooks the handlers, then calls UpdateVisibility once for the
        /// initially selected type so the layout matches before the user picks anything.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The caller must pass the parent id as a string extra that ObjectId.Parse accepts.
            _parentObjectId = ObjectId.Parse(Intent.GetStringExtra("ParentObjectId"));
            SetContentView(Resource.Layout.addnewdevice_activity);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            var backArrow = Resources.GetDrawable(Resource.Drawable.ic_arrow_back_black_24dp, Theme);
            backArrow.SetAlpha(255);
            backArrow.SetTint(Resource.Color.colorNavIcon);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true); // show back button
            SupportActionBar.SetHomeAsUpIndicator(backArrow);
            SupportActionBar.SetHomeButtonEnabled(true);

            _connectionTypes_3wa = ArrayAdapter.CreateFromResource(
                this, Resource.Array.connectionType_3wa, Android.Resource.Layout.SimpleSpinnerItem);
            _connectionTypes_serial = ArrayAdapter.CreateFromResource(
                this, Resource.Array.connectionType_serial, Android.Resource.Layout.SimpleSpinnerItem);

            int parentTypeIdValue = Intent.GetIntExtra("ParentObjectTypeId", 0);
            _parentTypeId = TypeId.FromInt(parentTypeIdValue);

            // All known types are reordered and filtered for this parent and the feature toggle.
            // The result must not be empty, because First() below throws on an empty sequence.
            _deviceTypes = TypeId.GetAll();
            _deviceTypes = _deviceTypes.ReorderAndFilterDeviceList(_parentTypeId, MainActivity.FeatureToggle);

            _deviceTypeImage = FindViewById<ImageView>(Resource.Id.device_type_image);
            _deviceTypeImage.SetImageResource((_deviceTypes.First()).GetImageId());

            // The types spinner's item id is later converted back with TypeId.FromInt, so the
            // adapter's ids carry the type values.
            var deviceTypeAdapter = new DeviceTypeAdapter(this, _deviceTypes);

            _typesSpinner = FindViewById<AppCompatSpinner>(Resource.Id.spinner_devicetypes);
            _typesSpinner.Adapter = deviceTypeAdapter;
            _typesSpinner.ItemSelected += OnTypesSpinnerItemSelected;

            _bluetoothItemBasicAdapter = new BluetoothItemBasicAdapter(LayoutInflater);
            // The adapter is refreshed before the event is subscribed. After that,
            // OnPairedDeviceListChanged handles later list changes by re-running UpdateVisibility
            // and UpdateName.
            _bluetoothItemBasicAdapter.Refresh();
            _bluetoothItemBasicAdapter.PairedDeviceListChanged += OnPairedDeviceListChanged;
            _pairedDevicesSpinner = FindViewById<AppCompatSpinner>(Resource.Id.spinner_paired_devices);
            _pairedDevicesSpinner.Adapter = _bluetoothItemBasicAdapter;
            _pairedDevicesSpinner.ItemSelected += PairedDevicesSpinnerOnItemSelected;

            _inputLayoutPairedDevices = FindViewById<LinearLayout>(Resource.Id.ip_paired_layout);
            _inputLayoutIp = FindViewById<TextInputLayout>(Resource.Id.ip_address_layout);
            _inputIp = FindViewById<EditText>(Resource.Id.ip_address);
            // Pre-fills the start of an address, so the user only types the remaining part.
            _inputIp.Append("192.168.");
            _inputIp.FocusChange += OnInputIpFocusChange;
            // Every change to the IP text rebuilds the suggested name through UpdateName, because
            // a non-Bluetooth name ends with the IP text.
            _inputIp.AfterTextChanged += OnInputIpAfterTextChanged;

            _inputLayoutPort = FindViewById<TextInputLayout>(Resource.Id.port_layout);
            _inputPort = FindViewById<EditText>(Resource.Id.port);
            // Starting port text. UpdateVisibility replaces it with the gateway port for
            // serial-capable types.
            _inputPort.Text = "502";
            _inputPort.FocusChange += OnInputPortFocusChange;

            _inputLayoutModbusAddress = FindViewById<TextInputLayout>(Resource.Id.breaker_address_layout);
            _inputModbusAddress = FindViewById<EditText>(Resource.Id.breaker_address);
            _inputModbusAddress.FocusChange += OnInputBreakerAddressFocusChange;

            _inputLayoutName = FindViewById<TextInputLayout>(Resource.Id.name_layout);
            _inputName = FindViewById<EditText>(Resource.Id.name);
            _inputName.FocusChange += OnInputNameFocusChange;

      

            // Selects the initial layout from the spinner's current item id, before any
            // ItemSelected event has run.
            var typeId = TypeId.FromInt((int)_typesSpinner.SelectedItemId);
            UpdateVisibility(typeId);

            // Paired with UnregisterActivity in OnDestroy.
            PasswordCheckFeedback.RegisterActivity(this);
        }

        /// <summary>
        /// Unhooks the adapter event so the adapter stops calling UpdateVisibility and UpdateName
        /// on this finished activity. It also ends the PasswordCheckFeedback registration made in
        /// OnCreate.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            _bluetoothItemBasicAdapter.PairedDeviceListChanged -= OnPairedDeviceListChanged;

            PasswordCheckFeedback.UnregisterActivity();
        }

        /// <summary>
        /// Tints the save icon with colorNavIcon. Mutate gives this drawable its own state, so the
        /// color filter does not reach other users of the same icon resource. Returning true shows
        /// the menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.save_layout_menu, menu);
            var saveMenuItem = menu.FindItem(Resource.Id.action_save);
            Color tintColor = Resources.GetColor(Resource.Color.colorNavIcon, Theme);
            Drawable icon = saveMenuItem.Icon;
            icon.Mutate();
            icon.SetAlpha(255);
            icon.SetColorFilter(tintColor, PorterDuff.Mode.SrcAtop);
            saveMenuItem.SetIcon(icon);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home: Finish(); break;
                case Resource.Id.action_save:
                    // Hides the keyboard, then starts validation without awaiting it. The menu
                    // handler returns at once while the async save continues.
                    DismissKeyboard();
                    ValidateProjectItemAsync();
                    break;
                default: System.Console.WriteLine("Unhandled option : " + item.ItemId); break;
            }
            // Every item, handled or not, is also passed to the base implementation.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Reacts to the connection-type spinner in one of three ways, chosen by the selected
        /// device type: it switches between Bluetooth and IP fields for Sentron3WA, switches to
        /// serial settings for a serial-capable type under PAC4200, and otherwise only hides the
        /// address field.
        /// </summary>
        private void OnConnectionTypeItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var typeId = TypeId.FromInt((int)_typesSpinner.SelectedItemId);
            // Cleared first, so only the serial branch leaves it true.
            _isSerial = false;

            if (typeId == Sentron3WA.TypeId)
            {
                string[] _connectionTypes = Resources.GetStringArray(Resource.Array.connectionType_3wa);
                // For Sentron3WA, the entry equal to index 1 of the array shows IP and port and
                // hides the paired-device controls. Any other entry does the reverse.
                _inputLayoutPairedDevices.Visibility = (_connectionTypes.ElementAt(e.Position) != _connectionTypes[1]).ToViewState();
                _pairedDevicesSpinner.Visibility = (_connectionTypes.ElementAt(e.Position) != _connectionTypes[1]).ToViewState();
                _inputLayoutIp.Visibility = (_connectionTypes.ElementAt(e.Position) == _connectionTypes[1]).ToViewState();
                _inputLayoutPort.Visibility = (_connectionTypes.ElementAt(e.Position) == _connectionTypes[1]).ToViewState();
            }
            else if (typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId)
            {
                _inputLayoutPort.Hint = GetString(Resource.String.device_serial_port);
                // Position 0 gives interface 1 and port text "17002". Position 1 gives interface 2
                // and "17003".
                _selectedInterface = e.Position + 1;
                _inputLayoutModbusAddress.Visibility = Android.Views.ViewStates.Visible;
                _inputLayoutModbusAddress.Hint = GetString(Resource.String.label_hint_modbus_address);
                _isSerial = true;
                this._inputPort.Text = e.Position == 0 ? "17002" : "17003";
            }
            else
            {
                _inputLayoutModbusAddress.Visibility = false.ToViewState();
            }
        }

        /// <summary>
        /// Shows the image for the newly chosen type, then refreshes layout and name.
        /// </summary>
        private void OnTypesSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var typeId = _deviceTypes.ElementAt(e.Position);
            _deviceTypeImage.SetImageResource(typeId.GetImageId());
            bool isSerial = typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId;
            // The connection spinner is rebuilt unless both the new type and the current state are
            // serial. For example, switching between two serial-capable types under PAC4200 passes
            // false, which keeps the user's interface choice.
            UpdateVisibility(typeId, updateConnectionType: !isSerial || !_isSerial);
            UpdateName();
        }

        private void PairedDevicesSpinnerOnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            UpdateName();
        }

        private void OnInputIpAfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            UpdateName();
        }

        /// <summary>
        /// Checks run when focus leaves the field, so errors appear as the user moves on. The same
        /// checks run again on save.
        /// </summary>
        private void OnInputIpFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
                ValidateIpAddress();
        }

        /// <summary>
        /// Same leave-focus check for the port; a failure sets _port to 0.
        /// </summary>
        private void OnInputPortFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                ValidatePort();
            }
        }

        /// <summary>
        /// Same leave-focus check for the address; which validator runs depends on _isSerial.
        /// </summary>
        private void OnInputBreakerAddressFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                ValidateBreakerAddress();
            }
        }

        /// <summary>
        /// Fills the field only when it is empty, so a typed name is kept here. UpdateName, which
        /// other handlers call, overwrites the field instead.
        /// </summary>
        private void OnInputNameFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus && _inputName.Text.IsNullOrEmpty())
            {
                _inputName.Text = CreateName();
            }
        }

        /// <summary>
        /// Visibility of the paired-devices spinner depends on the adapter's Count, so a list
        /// change re-runs UpdateVisibility and UpdateName.
        /// </summary>
        private void OnPairedDeviceListChanged()
        {
            var typeId = TypeId.FromInt((int)_typesSpinner.SelectedItemId);
            UpdateVisibility(typeId);
            UpdateName();
        }

        /// <summary>
        /// selectedDevice is an entry from toplevel_devices chosen in ShowParentCOMSelection. It is
        /// parsed as the parent's TypeId, and the parent is named with the entry text, a space and
        /// the IP field text.
        /// </summary>
        private async Task OnPositiveButtonAsync(string selectedDevice, DeviceInfoAdvanced deviceInfo, IProjectItem parentItem)
        {
            var childDeviceName = selectedDevice + " " + _inputIp.Text;
            var typeId = TypeId.Parse(selectedDevice);
            await CreateParentAndChildDevicesAsync(childDeviceName, typeId, deviceInfo, parentItem);
        }

        /// <summary>
        /// Sets every input's visibility, the address hint and the port text for typeId. The local
        /// functions read typeId, _parentTypeId and the paired adapter when they are called.
        /// </summary>
        private void UpdateVisibility(TypeId typeId, bool updateConnectionType = true)
        {
            ViewStates IsBluetoothPairedDevicesVisible()
            {
                // The paired spinner is shown only for a Bluetooth type that has at least one
                // adapter entry.
                return (typeId.HasBLInterface() && _bluetoothItemBasicAdapter.Count > 0).ToViewState();
            }

            ViewStates IsEthernetParamsVisible()
            {
                // A serial child of PAC4200 hides the IP field but keeps the port field (next
                // function), which holds the serial port in that case.
                if (typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId) 
                    return ViewStates.Gone;
                else
                    return (!typeId.HasBLInterface()).ToViewState();
            }

            ViewStates IsPortVisible()
            {

                if (typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId)
                    return ViewStates.Visible;
                else
                    return (!typeId.HasBLInterface()).ToViewState();
            }

            SetupConnectionTypeSpinner(typeId, updateConnectionType);

            // Recomputed here so field visibility, the hint and later validation agree with the
            // type just chosen.
            _isSerial = typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId;
            int hint = _isSerial ? Resource.String.label_hint_modbus_address : Resource.String.digit_input_hint;
            _inputLayoutPairedDevices.Visibility = typeId.HasBLInterface().ToViewState();
            _pairedDevicesSpinner.Visibility = IsBluetoothPairedDevicesVisible();
            _inputLayoutIp.Visibility = IsEthernetParamsVisible();
            _inputLayoutPort.Visibility = IsPortVisible();
            // The address field shows for Sentron3VA or any serial entry. In the serial case the
            // hint asks for a Modbus address instead of plain digits.
            _inputLayoutModbusAddress.Visibility = (typeId == Sentron3VA.TypeId || _isSerial).ToViewState();
            _inputLayoutModbusAddress.Hint = GetString(hint);
            _inputLayoutName.Visibility = Android.Views.ViewStates.Visible;
            // For serial-capable types, the port text comes from the parent's gateway port, read
            // by waiting on the task's Result. All other types get "502".
            this._inputPort.Text = typeId.IsSerialSupportedDevice() ? _deviceHandler.GetGatewayPort(_parentObjectId).Result.ToString(): "502";
        }

        /// <summary>
        /// Rebuilds the connection-type spinner and restores the parent's gateway interface into
        /// it. It does nothing when the caller passes false.
        /// </summary>
        private void SetupConnectionTypeSpinner(TypeId typeId, bool isConnectionTypeUpdateRequired)
        {
            if (!isConnectionTypeUpdateRequired)
                return;

            var connectionLayout = FindViewById<LinearLayout>(Resource.Id.layout_conn_type);

            // The connection row shows only for a serial-capable type under a PAC4200 parent.
            connectionLayout.Visibility = (_parentTypeId == PAC4200.TypeId && typeId.IsSerialSupportedDevice()).ToViewState();

            var connectionTypesAdapter = _connectionTypes_3wa;
            if (typeId.IsSerialSupportedDevice())
                connectionTypesAdapter = _connectionTypes_serial;

            connectionTypesAdapter.SetDropDownViewResource(
                Android.Resource.Layout.SimpleSpinnerDropDownItem);

            var connectionTypeSpinner = FindViewById<AppCompatSpinner>(Resource.Id.spinner_conn_type);
            connectionTypeSpinner.Adapter = connectionTypesAdapter;

            FindViewById<TextView>(Resource.Id.spinner_conn_label).Text = GetString(Resource.String.pref_title_networkType);

            // The gateway index is one-based. A value of 2 selects position 1, and 0 leaves the
            // default selection. SetSelection with animate false avoids the selection animation.
            int interfaceCount = _deviceHandler.GetGatewayInterfaceIndex(_parentObjectId).Result;
            if (interfaceCount != 0)
            {
                connectionTypeSpinner.SetSelection(interfaceCount - 1, false);
            }

            connectionTypeSpinner.ItemSelected += OnConnectionTypeItemSelected;
        }

        /// <summary>
        /// Entry point for save. It validates the name, then picks the creation path from the type
        /// at the spinner's current position.
        /// </summary>
        private async Task ValidateProjectItemAsync()
        {
            // The name is checked once here for both paths; ValidateUserInput does not re-check
            // it.
            ValidateName();

            TypeId typeId = _deviceTypes.ElementAt(_typesSpinner.SelectedItemPosition);
            // TD400 is the only type that takes the Bluetooth path.
            if (typeId == TD400.TypeId)
            {
               await ValidateAndCreateBleItem(typeId);
            }
            else
            {
               await ValidateAndCreateEthernetProjectItemAsync(typeId);
            }
        }

        private async Task ValidateAndCreateBleItem(TypeId typeId)
        {
            // An invalid name stops here; ValidateName has already shown the field error.
            if (_name.IsNullOrEmpty()) return;

             await ProjectHandler.GetProjectAsync();

            BluetoothItem bluetoothItem = ObjectTypeHelper.Cast<BluetoothItem>(_pairedDevicesSpinner.SelectedItem);
            // A real paired device is pinged before creation. The adapter's default entry, or no
            // selection, creates an item from the typed name and a fixed address without any ping.
            if (bluetoothItem != null && bluetoothItem != _bluetoothItemBasicAdapter.bluetoothItemDefault)
            {
                await PingAndCreateBleDevice(typeId, bluetoothItem);
            }
            else
            {
                bluetoothItem = new BluetoothItem(_inputName.Text, "00:00:00:00:00:00");
                await CreateBleDeviceAsync(typeId, bluetoothItem);
            }
        }

        private async Task PingAndCreateBleDevice(TypeId typeId, BluetoothItem bluetoothItem)
        {
            // The progress dialog is posted to the UI thread, so it also shows when this runs
            // after an await off that thread.
            RunOnUiThread(() => ShowProgressDialog());

            var args = new DeviceCreatorArgs
            {
                BleItem = bluetoothItem,
                DeviceName = _inputName.Text,
                TypeId = typeId,
                TD400MonitorFactory = MainActivity.Container.Resolve<TD400MonitorFactory>()
            };

            // Returns a success flag and the created item. deviceItem is read only when the flag
            // is true.
            var (result, deviceItem) = await _bleDeviceCreator.PingAndCreateDeviceAsync(args, await ProjectHandler.GetProjectAsync());

            RunOnUiThread(() => DismissProgressDialog());

            // A failed ping lets the user create anyway, cancel, or retry.
            if (!result)
            {
                HandlePingAndDeviceCreateFailure(typeId, bluetoothItem);
            }
            else
            {
                FinishDeviceActivity(deviceItem.Name);
            }
        }

        /// <summary>
        /// Creates the Bluetooth item without pinging and without a progress dialog. The
        /// continuation finishes the activity only when an item came back.
        /// </summary>
        private async Task CreateBleDeviceAsync(TypeId typeId, BluetoothItem bluetoothItem)
        {
            var args = new DeviceCreatorArgs
            {
                BleItem = bluetoothItem,
                DeviceName = _inputName.Text,
                TypeId = typeId,
            };

            await _bleDeviceCreator.CreateDeviceAsync(args, await ProjectHandler.GetProjectAsync())
                .ContinueWith(t =>
                {
                    if (t.Result != null)
                    {
                       FinishDeviceActivity(t.Result.Name);
                    }
                });
        }

        /// <summary>
        /// Positive creates without ping, neutral pings again through PingAndCreateBleDevice, and
        /// negative closes the dialog. Setting it as not cancelable forces one of the three
        /// choices.
        /// </summary>
        private void HandlePingAndDeviceCreateFailure(TypeId typeId, BluetoothItem bluetoothItem)
        {
            RunOnUiThread(() =>
            {
                var builderSingle = new AlertDialog.Builder(this);
                builderSingle.SetTitle(GetString(Resource.String.AlertDialogTitle));
                builderSingle.SetMessage(GetString(Resource.String.message_device_connection_failed_and_incompatible));

                builderSingle.SetPositiveButton(GetString(Resource.String.positiveButton), async (senderAlert, args) =>
                {
                   await CreateBleDeviceAsync(typeId, bluetoothItem);
                });

                builderSingle.SetNegativeButton(GetString(Resource.String.negativeButton), (senderAlert, args) => { });

                builderSingle.SetNeutralButton(GetString(Resource.String.neutralButton), async (senderAlert, args) =>
                   {
                      await PingAndCreateBleDevice(typeId, bluetoothItem);
                   }
                );

                builderSingle.SetCancelable(false);
                builderSingle.Create().Show();
            });
        }

        /// <summary>
        /// Ethernet and serial save path: validate the inputs, show progress, settle _isSerial from
        /// the parent, ping when the type allows it, then create.
        /// </summary>
        private async Task ValidateAndCreateEthernetProjectItemAsync(TypeId typeId)
        {
            // Returns before the progress dialog appears, so field errors stay visible and nothing
            // is left to dismiss.
            if (!ValidateUserInput(typeId))
                return;

            ShowProgressDialog();
            // Must run before the ping check below, because it can clear _isSerial for COMx00
            // parents and so bring back the ping.
            await SetSerialFlagBasedOnParent().ConfigureAwait(false);

            // No ping is done for Sentron3VA, PowerCenter1000 or serial entries. Every other type
            // is pinged, and a false result means a warning dialog now decides whether creation
            // happens.
            if (typeId != Sentron3VA.TypeId && typeId != PowerCenter1000.TypeId && !_isSerial)
            {
                if (!await PingAndValidateEthernetDeviceAsync(typeId).ConfigureAwait(false))
                {
                    return;
                }
            }
            CreateEthernetDevice(isForced: false);
        }

        /// <summary>
        /// Clears _isSerial when the parent item is a COMx00 type, so the child is handled as an
        /// Ethernet device.
        /// </summary>
        private async Task SetSerialFlagBasedOnParent()
        {
            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            var parentItem = await project.Items.GetAsync<IProjectItem>(_parentObjectId);
            if (parentItem.TypeId.IsCOMx00())
                this._isSerial = false;
        }

        /// <summary>
        /// Pings the typed address and returns true only when the reported type equals the selected
        /// one. Otherwise it shows a warning whose positive button creates the device anyway.
        /// </summary>
        private async Task<bool> PingAndValidateEthernetDeviceAsync(TypeId typeId)
        {
            var deviceInfo = new DeviceInfoAdvanced
            {
                Name = _name,
                IPAddress = _ipAddress,
                Port = _port,
                TypeId = typeId,
                GatewayInterface = _selectedInterface
            };

            var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
            var parentItem = await project.Items.GetAsync<IProjectItem>(_parentObjectId);

            PingAction action = await DeviceRunTimeHandler.PerformPingAsync(deviceInfo, project, parentItem).ConfigureAwait(false);

            // When the ping fails and reports no type, the code runs discovery to tell a missing
            // device apart from a different one.
            if (!action.IsSuccess)
            {
                if (action.FoundType.Equals(TypeId.Empty))
                {
                    // Android Wi-Fi drops multicast packets unless a MulticastLock is held, so the
                    // lock stays held only while discovery is awaited.
                    WifiManager wifi = (WifiManager)Application.Context.GetSystemService(Android.Content.Context.WifiService);
                    WifiManager.MulticastLock multicastLock = wifi.CreateMulticastLock("mydebuginfo");
                    multicastLock.Acquire();
                    var device = await GetDeviceInfoAsync().ConfigureAwait(false);
                    multicastLock.Release();

                    DismissProgressDialog();
                    string dispMsg = await GetDisplayMessageAsync(device, typeId).ConfigureAwait(false);
                    ShowWarningDialogBeforeDeviceCreation(dispMsg);
                    return false;
                }
            }

            DismissProgressDialog();

            // Also reached when the ping failed but still reported a type. For example, a failure
            // reporting exactly the selected type passes this check and returns true.
            if (action.FoundType != typeId)
            {
                string trimmedTypeText = Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(action.FoundType);
                string selectedFoundTypeText = Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(typeId);

                var msg = Resources.GetString(Resource.String.message_device_incompatible, selectedFoundTypeText, _ipAddress, trimmedTypeText);
                ShowWarningDialogBeforeDeviceCreation(msg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Posts to the UI thread, so callers on any thread can use it. Positive forces creation
        /// and negative does nothing; the dialog cannot be cancelled.
        /// </summary>
        private void ShowWarningDialogBeforeDeviceCreation(string message)
        {
            RunOnUiThread(() =>
            {
                var builderSingle = new AlertDialog.Builder(this);
                builderSingle.SetTitle(GetString(Resource.String.AlertDialogTitle))
                    .SetMessage(message)
                    .SetPositiveButton(GetString(Resource.String.positiveButton), (senderAlert, args) =>
                    {
                        CreateEthernetDevice(isForced: true);
                    })
                    .SetNegativeButton(GetString(Resource.String.negativeButton), (senderAlert, args) =>
                    {
                    })
                    .SetCancelable(false)
                    .Create().Show();
            });
        }

        /// <summary>
        /// Waits for the first discovered device whose IP text equals _ipAddress. The result is
        /// null when discovery throws a SocketException or ends without a match.
        /// </summary>
        private async Task<IBasicDeviceInfo> GetDeviceInfoAsync()
        {
            try
            {
                return await MainActivity.IpLess.WhenDiscovered(default)
                    .FirstOrDefaultAsync(x => x.IpAddress.ToString() == this._ipAddress);
            }
            catch (SocketException)
            {
                return null;
            }
        }

        /// <summary>
        /// A discovered device gives the incompatible-device text: the selected type's text, the IP
        /// and the found type's text. A null device gives the not-found text.
        /// </summary>
        private async Task<string> GetDisplayMessageAsync(IBasicDeviceInfo basicDeviceInfo, TypeId typeId)
        {
            string msg = "";
            if (basicDeviceInfo != null)
            {
                var foundType = await Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultTextAsync(basicDeviceInfo.DeviceType).ConfigureAwait(false);
                msg = Resources.GetString(Resource.String.message_device_incompatible, Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(typeId), this._ipAddress, foundType);
            }
            else
            {
                msg = Resources.GetString(Resource.String.message_device_not_found);
            }
            return msg;
        }

        /// <summary>
        /// Records whether this is a forced creation, then runs creation in the background. A fault
        /// is logged and closes the progress dialog; a null result leaves the screen open, because
        /// null comes from branches that opened their own dialog.
        /// </summary>
        private void CreateEthernetDevice(bool isForced)
        {
            _isForcedChildCreation = isForced;
            CreateEthernetProjectItemAsync()
                .ContinueWith(t =>
                {
                    if (t.IsFaulted)
                    {
                        System.Console.WriteLine(t.Exception);
                        RunOnUiThread(() => DismissProgressDialog());
                        return;
                    }
                    if (t.Result != null)
                    {
                        FinishDeviceActivity((t.Result.Name));
                    }
                });
        }

        /// <summary>
        /// Builds the device info from the validated fields and picks the creation route from the
        /// parent and the flags, testing them in this order: COM800 or COM100 parent, PAC4200
        /// parent, serial entry, Sentron3VA, and finally a plain add.
        /// </summary>
        private async Task<IProjectItem> CreateEthernetProjectItemAsync()
        {
            // Uses the spinner's item id, while ValidateProjectItemAsync uses its position. Both
            // refer to the same selection.
            TypeId typeId = TypeId.FromInt((int)_typesSpinner.SelectedItemId);
            IProject project = await ProjectHandler.GetProjectAsync();

            var deviceInfo = new DeviceInfoAdvanced
            {
                Name = _name,
                IPAddress = _ipAddress,
                Port = _port,
                TypeId = typeId,
                GatewayInterface = _selectedInterface
            };

            var parentItem = await project.Items.GetAsync<IProjectItem>(_parentObjectId);

            if (parentItem.TypeId == COM800.TypeId || parentItem.TypeId == COM100.TypeId)
            {
                deviceInfo.ModbusAddress = _modbusAddress;
                return await CreateChildDeviceUnderExistingParent(deviceInfo, parentItem);
            }
            else if (parentItem.TypeId == PAC4200.TypeId)
            {
                // Under PAC4200, the Serial flag follows the connection state, and the bus address
                // is always passed along.
                deviceInfo.Serial = _isSerial;
                deviceInfo.ModbusAddress = _modbusAddress;
                return await CreateChildDeviceUnderExistingParent(deviceInfo, parentItem);
            }
            else if (_isSerial)
            {
                deviceInfo.ModbusAddress = _modbusAddress;
                deviceInfo.Serial = true;
                return await CreateParentAndChildDevices(deviceInfo, parentItem, ParentType.Pac4200);
            }
            else if (typeId == Sentron3VA.TypeId)
            {
                deviceInfo.ModbusAddress = _modbusAddress;
                return await CreateParentAndChildDevices(deviceInfo, parentItem, ParentType.COMx00);
            }
            else
            {
                return await _deviceHandler.AddDeviceAsync(project, deviceInfo, parentItem);
            }
        }

        /// <summary>
        /// Asks the creator to add the child under parentItem and turns the status into a result.
        /// Only Success returns an item; every other status returns null after a dialog or a log
        /// line.
        /// </summary>
        private async Task<IProjectItem> CreateChildDeviceUnderExistingParent(DeviceInfoAdvanced deviceInfo, IProjectItem parentItem)
        {
            var project = await ProjectHandler.GetProjectAsync();
            IProjectItem result = null;
            var (status, existingParentOrChild, ipString) = await _ethernetDeviceCreator
                .CreateChildDeviceUnderExistingParentAsync(deviceInfo, parentItem,
                    project, _isForcedChildCreation, MainActivity.Container);

            switch (status)
            {
                case EthernetDeviceCreationStatus.Success:
                    result = existingParentOrChild;
                    break;

                // The child's IP address differs from its gateway's. The user can only
                // acknowledge it; nothing is created.
                case EthernetDeviceCreationStatus.AlreadyExist:
                    string message = Resources.GetString(Resource.String.message_same_ip_address);
                    RunOnUiThread(() =>
                    {
                        DismissProgressDialog();
                        var builderSingle = new AlertDialog.Builder(this);
                        builderSingle.SetTitle(GetString(Resource.String.AlertDialogTitle));
                        builderSingle.SetMessage(message);
                        builderSingle.SetPositiveButton(GetString(Resource.String.positiveButton), (senderAlert, args) =>
                        {
                        });
                        builderSingle.Show();
                    });
                    result = null;
                    break;

                // In this message, ipString fills the slot that holds the found type's text in the
                // other incompatible-device messages.
                case EthernetDeviceCreationStatus.AlreadyExistMaybeBreaker:
                case EthernetDeviceCreationStatus.AlreadyExistMaybeMeter:
                    var msg = Resources.GetString(Resource.String.message_device_incompatible,
                        Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(deviceInfo.TypeId), _ipAddress, ipString);
                    ShowUserConfirmationToAddDevice(msg, project, parentItem, deviceInfo);
                    result = null;
                    break;

                // Not-found and maybe-different statuses share one confirmation dialog, which can
                // still add the device.
                case EthernetDeviceCreationStatus.NotFound:
                    var msgNotFound = Resources.GetString(Resource.String.message_device_not_found);
                    ShowUserConfirmationToAddDevice(msgNotFound, project, parentItem, deviceInfo);
                    result = null;
                    break;

                default:
                    System.Console.WriteLine("CreateChildDeviceUnderExistingParent(): Unexpected status!");
                    break;
            }

            // Reset so that a later save is not forced unless the user confirms again.
            _isForcedChildCreation = false;
            return result;
        }

        /// <summary>
        /// Uses an existing parent of the required kind at the child's IP when one is found.
        /// Otherwise it lets the user pick a COMx00 parent or creates a PAC4200 parent. Only the
        /// existing-parent branch returns an item; the others finish the activity themselves.
        /// </summary>
        private async Task<IProjectItem> CreateParentAndChildDevices(DeviceInfoAdvanced deviceInfo, IProjectItem parentItem, ParentType requiredParentType)
        {
            var project = await ProjectHandler.GetProjectAsync();
            var parentItemLocal = await _ethernetDeviceCreator.FindParentAsync(
                       deviceInfo.IPAddress,
                       requiredParentType,
                       project);

            IProjectItem result = null;

            if (parentItemLocal != null)
            {
                result = await CreateChildDeviceUnderExistingParent(deviceInfo, parentItemLocal);
            }
            else if (requiredParentType == ParentType.COMx00)
            {
                ShowParentCOMSelection(deviceInfo, parentItem);
            }
            else
            {
                // The new PAC4200 parent is named with its type text, a space and the IP field
                // text.
                var parentDeviceName = Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(PAC4200.TypeId) + " " + this._inputIp.Text;
                await CreateParentAndChildDevicesAsync(parentDeviceName, PAC4200.TypeId, deviceInfo, parentItem);
            }
            return result;
        }

        /// <summary>
        /// Lists toplevel_devices with the first entry preselected; a tap stores the chosen entry
        /// for the positive button. Cancel closes the progress dialog, which ends the save.
        /// </summary>
        private void ShowParentCOMSelection(DeviceInfoAdvanced deviceInfo, IProjectItem parentItem)
        {
            RunOnUiThread(() =>
            {
                string[] deviceList = Resources.GetStringArray(Resource.Array.toplevel_devices);

                string selectedDevice = deviceList[0];
                var pd = new AlertDialog.Builder(this);
                pd.SetTitle(GetString(Resource.String.device_list));
                pd.SetSingleChoiceItems(deviceList, 0, (sender, e) =>
                {
                    selectedDevice = deviceList[e.Which];
                });
                pd.SetPositiveButton(GetString(Resource.String.positiveButton), async (senderAlert, args) =>
                {
                    await OnPositiveButtonAsync(selectedDevice, deviceInfo, parentItem);
                });
                pd.SetNegativeButton(GetString(Resource.String.cancel), (senderAlert, args) =>
                {
                    DismissProgressDialog();
                });
                pd.SetCancelable(false);
                pd.Create().Show();
            });
        }

        /// <summary>
        /// Builds the parent's info from the shared IP and port and the child's bus address, then
        /// asks the creator for both items. Success finishes the activity; a maybe-different or
        /// not-found status asks the user before adding both items.
        /// </summary>
        private async Task CreateParentAndChildDevicesAsync(string parentName, TypeId parentTypeId, DeviceInfoAdvanced deviceInfo, IProjectItem parentItem)
        {
            var deviceInfoParent = new DeviceInfoAdvanced
            {
                Name = parentName,
                IPAddress = _ipAddress,
                Port = this._port,
                TypeId = parentTypeId,
                ModbusAddress = deviceInfo.ModbusAddress,
            };

            var (status, existingParentOrChild, ipString) = await _ethernetDeviceCreator
                .CreateParentAndChildDevicesAsync(deviceInfoParent, deviceInfo, parentItem, await ProjectHandler.GetProjectAsync()).ConfigureAwait(false);
            switch (status)
            {
                case EthernetDeviceCreationStatus.Success:
                    FinishDeviceActivity(existingParentOrChild.Name);
                    break;
                case EthernetDeviceCreationStatus.AlreadyExistMaybeMeter:
                case EthernetDeviceCreationStatus.AlreadyExistMaybeBreaker:
                    var msg = Resources.GetString(Resource.String.message_device_incompatible,
                        Siemens.Automation.PMC.Core.Project.TypeIdExtensions.GetDefaultText(deviceInfo.TypeId), _ipAddress, ipString);
                    ShowUserConfirmationAndCreateDeviceWithParentAsync(msg, deviceInfo, deviceInfoParent, parentItem);
                    break;
                // Runs the same discovery as the ping path, but the message compares the result
                // with the parent type rather than the child type.
                case EthernetDeviceCreationStatus.NotFound:
                    WifiManager wifi = (WifiManager)Application.Context.GetSystemService(Android.Content.Context.WifiService);
                    WifiManager.MulticastLock multicastLock = wifi.CreateMulticastLock("mydebuginfo");
                    multicastLock.Acquire();
                    var device = await GetDeviceInfoAsync().ConfigureAwait(false);
                    multicastLock.Release();
                    msg = await GetDisplayMessageAsync(device, parentTypeId).ConfigureAwait(false);
                    ShowUserConfirmationAndCreateDeviceWithParentAsync(msg, deviceInfo, deviceInfoParent, parentItem);
                    break;
                default:
                    System.Console.WriteLine("CreateChildDeviceUnderExistingParent(): Unexpected status!");
                    break;
            }
        }

        /// <summary>
        /// On confirm, the device is added with a gateway link when DeviceHelper allows the link,
        /// and the parent's gateway settings are then updated with the child's port and
        /// _selectedInterface. Otherwise it is a plain add. The activity finishes with item's name,
        /// the parent passed in.
        /// </summary>
        private void ShowUserConfirmationToAddDevice(string message, IProject project,
            IProjectItem item, DeviceInfoAdvanced deviceInfo)
        {
            RunOnUiThread(() =>
            {
                var builderSingle = new AlertDialog.Builder(this);
                builderSingle.SetTitle(GetString(Resource.String.AlertDialogTitle));
                builderSingle.SetMessage(message);
                builderSingle.SetPositiveButton(GetString(Resource.String.positiveButton), async (senderAlert, args) =>
                {
                    if (DeviceHelper.CanCreateGatewayLink(deviceInfo.TypeId, item.TypeId))
                    {
                        //Create Child under parent
                        await _deviceHandler.AddDeviceAsyncWithGatewayLink(project, deviceInfo, item);
                        //Update parent gateway settings
                        await _deviceHandler.UpdateGatewaySettings(MainActivity.Container, project, item as IDevice, deviceInfo.Port, this._selectedInterface);
                    }
                    else
                    {
                        await _deviceHandler.AddDeviceAsync(project, deviceInfo, item);
                    }
                    FinishDeviceActivity(item.Name);
                });
                builderSingle.SetNegativeButton(GetString(Resource.String.negativeButton), (senderAlert, args) =>
                {
                    DismissProgressDialog();
                });

                builderSingle.SetCancelable(false);
                builderSingle.Create().Show();
            });
        }

        /// <summary>
        /// On confirm, the parent is added first, and the child is then added with a gateway link
        /// to that new parent, so the order matters. The activity reports the child's name.
        /// </summary>
        private void ShowUserConfirmationAndCreateDeviceWithParentAsync(string message,
           DeviceInfoAdvanced deviceInfo, DeviceInfoAdvanced deviceInfoParent, IProjectItem parentItem)
        {
            RunOnUiThread(() =>
            {
                var builderSingle = new AlertDialog.Builder(this);
                builderSingle.SetTitle(GetString(Resource.String.AlertDialogTitle));
                builderSingle.SetMessage(message);
                builderSingle.SetPositiveButton(GetString(Resource.String.positiveButton), async (alert, eventargs) =>
                {
                    var project = await ProjectHandler.GetProjectAsync().ConfigureAwait(false);
                    var newParentItem = await _deviceHandler.AddDeviceAsync(project, deviceInfoParent, parentItem);
                    var retItem = await _deviceHandler.AddDeviceAsyncWithGatewayLink(project, deviceInfo, newParentItem);
                    FinishDeviceActivity(retItem.Name);
                });

                builderSingle.SetCancelable(false);
                builderSingle.SetNegativeButton(GetString(Resource.String.negativeButton), (alert, eventargs) =>
                {
                    DismissProgressDialog();
                });
                builderSingle.Create().Show();
            });
        }

        /// <summary>
        /// Closes the progress dialog, returns Result.Ok with the name under "DeviceName", and
        /// closes the screen.
        /// </summary>
        private void FinishDeviceActivity(string deviceName)
        {
            DismissProgressDialog();
            var intent = new Intent();
            intent.PutExtra("DeviceName", deviceName);
            this.SetResult(Result.Ok, intent);
            this.Finish();
        }

        #region ProgressDialog

        /// <summary>
        /// Creates a new spinner dialog on each call that the user cannot cancel. It must run on
        /// the UI thread.
        /// </summary>
        private void ShowProgressDialog()
        {
            _progress = new ProgressDialog(this) { Indeterminate = true };
            _progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progress.SetMessage(GetString(Resource.String.plswait));
            _progress.SetCancelable(false);
            _progress.Show();

        }

        /// <summary>
        /// Safe to call when no dialog was ever shown or when the dialog is already closed.
        /// </summary>
        private void DismissProgressDialog()
        {
            if (_progress != null && _progress.IsShowing)
                _progress.Dismiss();
        }

        #endregion

        /// <summary>
        /// Hides the soft keyboard for the focused view. When nothing has focus, nothing happens.
        /// </summary>
        private void DismissKeyboard()
        {
            View view = CurrentFocus;
            if (view != null)
            {
                var imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }

        #region Helper
        /// <summary>
        /// Suggests a name from the selected type. A Bluetooth type with a real paired device gives
        /// the device name plus its address; a serial child of PAC4200 gives only the type text;
        /// any other type gives the type text, a space and the IP field text.
        /// </summary>
        private string CreateName()
        {
            var typeId = TypeId.FromInt(_typesSpinner.SelectedItem.GetHashCode());

            if (typeId.HasBLInterface())
            {
                var bluetoothItem = ObjectTypeHelper.Cast<IBluetoothDevice>(_pairedDevicesSpinner.SelectedItem);
                if (bluetoothItem != null && bluetoothItem != _bluetoothItemBasicAdapter.bluetoothItemDefault)
                {
                    // TrimEnd drops trailing spaces from the paired name before the single
                    // separator is added.
                    return bluetoothItem.Name.TrimEnd() + " " + bluetoothItem.Address;
                }
                else
                {
                    return typeId.GetDefaultText();
                }
            }
            else if (typeId.IsSerialSupportedDevice() && _parentTypeId == PAC4200.TypeId)
            {
                // The ?? keeps a null type text from reaching the name field.
                return typeId.GetDefaultText() ?? "";
            }

            return typeId.GetDefaultText() + " " + _inputIp.Text;
        }

        private void UpdateName()
        {
            _inputName.Text = CreateName();
        }

        /// <summary>
        /// On success the text is copied into _ipAddress and the field error is cleared. On failure
        /// _ipAddress becomes "", which IsUIValidationError treats as invalid.
        /// </summary>
        private void ValidateIpAddress()
        {
            if (DevicePropertyValidator.TryValidateIpAddress(_inputIp.Text, out _))
            {
                _inputLayoutIp.Error = null;
                _ipAddress = _inputIp.Text;
            }
            else
            {
                _inputLayoutIp.Error = Resources.GetString(Resource.String.incorrectIpAddress);
                _ipAddress = "";
            }
        }

        /// <summary>
        /// TryValidatePort writes straight into _port. On failure the field shows the error text
        /// followed by "(1-65535)", from ushort.MaxValue, and _port is set back to 0.
        /// </summary>
        private void ValidatePort()
        {
            if (DevicePropertyValidator.TryValidatePort(_inputPort.Text, out _port))
            {
                _inputLayoutPort.Error = null;
            }
            else
            {
                _inputLayoutPort.Error = Resources.GetString(Resource.String.incorrectPortNumber) +
                    string.Format("(1-{0})", ushort.MaxValue);
                _port = 0;
            }
        }

        /// <summary>
        /// Serial entries use the device-address rule and other entries use the breaker-address
        /// rule, each with its own error text. Every failure falls through to reset _modbusAddress
        /// to 0.
        /// </summary>
        private void ValidateBreakerAddress()
        {
            if (_isSerial)
            {
                if (DevicePropertyValidator.TryValidateDeviceAddress(_inputModbusAddress.Text, out _modbusAddress))
                {
                    _inputLayoutModbusAddress.Error = null;
                    return;
                }
                else
                {
                    _inputLayoutModbusAddress.Error = Resources.GetString(Resource.String.devices_bus_address_failure);
                }
            }
            else
            {
                if (DevicePropertyValidator.TryValidateBreakerAddress(_inputModbusAddress.Text, out _modbusAddress))
                {
                    _inputLayoutModbusAddress.Error = null;
                    return;
                }
                else
                {
                    _inputLayoutModbusAddress.Error = Resources.GetString(Resource.String.breaker_address_failure);
                }
            }

            _modbusAddress = 0;
        }

        /// <summary>
        /// Copies a valid name into _name; an invalid one leaves "" and shows the error.
        /// </summary>
        private void ValidateName()
        {
            if (DevicePropertyValidator.IsAValidName(_inputName.Text))
            {
                _inputLayoutName.Error = null;
                _name = _inputName.Text;
            }
            else
            {
                _inputLayoutName.Error = Resources.GetString(Resource.String.name_failure);
                _name = "";
            }
        }

        /// <summary>
        /// Runs all three checks before deciding, so every field error shows at once rather than
        /// only the first one.
        /// </summary>
        private bool ValidateUserInput(TypeId typeId)
        {
            ValidateIpAddress();
            ValidatePort();
            ValidateBreakerAddress();

            if (IsUIValidationError(typeId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serial entries ignore the IP field. For example, a serial entry with a name, port 17002
        /// and bus address 0 is rejected, while the same values for a plain Ethernet type pass if
        /// the IP is valid.
        /// </summary>
        private bool IsUIValidationError(TypeId typeId)
        {
            if (_isSerial)
            {
                return _name.IsNullOrEmpty() || _port == 0 || _modbusAddress == 0;
            }

            return _ipAddress.IsNullOrEmpty() || _name.IsNullOrEmpty() || _port == 0 ||
                   (typeId == Sentron3VA.TypeId && _modbusAddress == 0);
        }
        #endregion
    }
}
