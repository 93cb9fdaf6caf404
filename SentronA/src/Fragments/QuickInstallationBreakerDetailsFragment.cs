/*
 * Shows the details of one breaker reached through a communication module at a given IP address,
 * lets the user change that breaker's address and makes the breaker blink. NewInstance stores the
 * module type, IP address, breaker address and the module's order and serial numbers as strings in
 * the arguments, and OnCreateView parses them back into fields. On refresh, a 3VA device is
 * pointed at the module IP and breaker address, its details are read, and the detail rows are
 * filled. Tapping the breaker address row opens a dialog; its result returns through
 * OnActivityResult, which writes the new address to the breaker and then refreshes. The lifetime
 * scope lives from OnCreate to OnDestroy, while the token source is replaced on each refresh and
 * cancelled when the view is destroyed.
 */
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA._Helper;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Helper;
using System;
using System.Net;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace SentronA.Fragments
{
    public class QuickInstallationBreakerDetailsFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// Shared by all instances; only the blink handler logs through it.
        /// </summary>
        static readonly ILog _logger = Log.GetLogger(typeof(QuickInstallationBreakerDetailsFragment));

        /// <summary>
        /// These five fields are filled from Arguments in OnCreateView. Every device call made here
        /// targets the module and breaker they describe.
        /// </summary>
        TypeId _typeIdCOMx00;
        IPAddress _ipAddress;
        /// <summary>
        /// OnActivityResult changes this only after the device accepts a new address. It also
        /// writes the value back into Arguments, so a recreated view parses the new address.
        /// </summary>
        byte _breakerAddress;
        string _breakerComModuleOrderNumber;
        string _breakerComModuleSerialNumber;

        /// <summary>
        /// Owned by this fragment from OnCreate to OnDestroy and used to get the module device for
        /// address changes and blinking. Refresh opens its own short-lived scope instead.
        /// </summary>
        ILifetimeScope _scope;
        CancellationTokenSource _tokenSource;
        SwipeRefreshLayout _refresher;
        QuickInstallationDetailsItemAdapter _adapter;
        ListView _listView;
        ImageView _deviceTypeImageView;
        TextView _deviceTypeNameView;
        /// <summary>
        /// Kept so OnDestroy can dismiss the hint shown after a successful read.
        /// </summary>
        Snackbar _blinkSnackbar;

        /// <summary>
        /// Every value is stored as a string because OnCreateView parses it back. For example,
        /// breaker address 5 is stored as "5" and later read with byte.Parse.
        /// </summary>
        public static QuickInstallationBreakerDetailsFragment NewInstance(TypeId typeIdCOMx00, 
            IPAddress ipAddress, byte breakerAddress, string breakerComModuleOrderNumber, 
            string breakerComModuleSerialNumber)
        {
            var bundle = new Bundle();
            bundle.PutString("TypeIdCOMx00", typeIdCOMx00.ToString());
            bundle.PutString("IpAddress", ipAddress.ToString());
            bundle.PutString("BreakerAddress", breakerAddress.ToString());
            bundle.PutString("BreakerComModuleOrderNumber", breakerComModuleOrderNumber);
            bundle.PutString("BreakerComModuleSerialNumber", breakerComModuleSerialNumber);
            return new QuickInstallationBreakerDetailsFragment() { Arguments = bundle };
        }

        /// <summary>
        /// Receives the address chosen in the dialog opened by OnListViewItemClick. The extra is a
        /// string parsed as a byte, so a value outside 0 to 255 throws before the try. Whether the
        /// write succeeds or fails, the finally block reruns the refresh.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            Snackbar.Make(_listView, "Setting new breaker address...", Snackbar.LengthLong).Show();

            var newBreakerAddress = byte.Parse(data.GetStringExtra("NewBreakerAddress"));

            // The spinner stays on until the refresh started in finally turns it off.
            _refresher.Refreshing = true;
            try
            {
                // This is the communication module's device, not the breaker's. The action
                // identifies the breaker by the module's order and serial numbers.
                var device = await new DeviceHandler().GetDeviceAsync(_scope, _typeIdCOMx00, _ipAddress);
                await device.Runtime.ExecuteDeviceActionAsync<ISetBreakerAddressDeviceActionInit>("SetBreakerAddress", init =>
                {
                    init.OrderNumberComModule = _breakerComModuleOrderNumber;
                    init.SerialNumberComModule = _breakerComModuleSerialNumber;
                    init.BreakerAddress = newBreakerAddress;
                }, null, CancellationToken.None);
                // Local state and Arguments change only after the action returns, so after a
                // failure the refresh still shows the old address.
                _breakerAddress = newBreakerAddress;
                Arguments.PutString("BreakerAddress", newBreakerAddress.ToString());
            }
            catch (Exception)
            {
                // The await can finish after the fragment is detached, and GetString needs an
                // attached fragment.
                if (IsAdded)
                {
                    Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                }
            }
            finally
            {
                ((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A child scope of the app container, disposed in OnDestroy.
            _scope = MainActivity.Container.BeginLifetimeScope();
        }

        public override void OnDestroy()
        {
            _blinkSnackbar?.Dismiss();
            // Disposing the scope releases whatever it resolved for the address change and
            // blinking.
            _scope.Dispose();
            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Arguments are parsed each time a view is created, so an address written back by
            // OnActivityResult is picked up after recreation.
            _typeIdCOMx00 = TypeId.Parse(Arguments.GetString("TypeIdCOMx00"));
            _ipAddress = IPAddress.Parse(Arguments.GetString("IpAddress"));
            _breakerAddress = byte.Parse(Arguments.GetString("BreakerAddress"));
            _breakerComModuleOrderNumber = Arguments.GetString("BreakerComModuleOrderNumber");
            _breakerComModuleSerialNumber = Arguments.GetString("BreakerComModuleSerialNumber");

            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.ContentSwipeRefreshHeaderListView, null);

            _refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.RefreshLayout);
            _adapter = new QuickInstallationDetailsItemAdapter(this.Activity);
            _listView = view.FindViewById<ListView>(Resource.Id.ListView);
            _listView.ItemClick += OnListViewItemClick;

            _refresher.Connect(_listView, _adapter, this, this.Activity);

            _deviceTypeImageView = view.FindViewById<ImageView>(Resource.Id.DeviceImage);
            _deviceTypeImageView.Clickable = true;
            // Asks the module to make the breaker blink, then restarts the image's frame animation
            // so the picture blinks as well. Any failure is logged and shown as a communication
            // error.
            _deviceTypeImageView.Click += async (s, e) =>
            {
                try
                {
                    var deviceBlinkingHelper = new DeviceBlinkingHelper3VA();
                    var device = await new DeviceHandler().GetDeviceAsync(_scope, _typeIdCOMx00, _ipAddress);
                    await deviceBlinkingHelper.ExecuteDeviceActionFor3VAAsync(device, _breakerComModuleOrderNumber, _breakerComModuleSerialNumber);

                    // Refresh sets the blink animation only after a successful read. Before that
                    // the image may hold another drawable, and this type check skips the restart.
                    if (_deviceTypeImageView.Drawable is Android.Graphics.Drawables.AnimationDrawable)
                    {
                        var animition = (Android.Graphics.Drawables.AnimationDrawable)_deviceTypeImageView.Drawable;
                        animition.Stop();
                        animition.Start();
                    }
                    Snackbar.Make(_deviceTypeImageView, GetString(Resource.String.OperationStarted), Snackbar.LengthLong).Show();
                }
                catch (Exception exp)
                {
                    _logger.Error($"Caught exception from BlinkBreaker: {exp}");
                    Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                }
            };

            _deviceTypeNameView = view.FindViewById<TextView>(Resource.Id.DeviceText);

            var title = view.FindViewById<TextView>(Resource.Id.HeaderText);
            title.Visibility = ViewStates.Gone;

            return view;
        }

        public override void OnDestroyView()
        {
            // Cancels a read that is still running when the view goes away.
            Cancel();
            base.OnDestroyView();
        }

        async void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
        {
            // Each refresh gets its own token source, and an earlier read that has not yet been
            // cancelled is cancelled first.
            Cancel();
            _tokenSource = new CancellationTokenSource();

            _adapter.Clear();

            // A fresh scope and a fresh 3VA device are used for each refresh and disposed when it
            // ends, independent of _scope.
            using (var scope = MainActivity.Container.BeginLifetimeScope())
            {
                using (var device = scope.ResolveKeyed<IDevice>(Sentron3VA.TypeId))
                {
                    await Using.Async(device.Changes().Begin(), async () =>
                    {
                        var deviceHandler = new DeviceHandler();
                        // Points the device at the module IP and the current breaker address
                        // before reading.
                        await deviceHandler.SetComInterface(device, scope, _ipAddress, _breakerAddress);
                    });

                    IReadBreakerDetails readBreakerDetails = null;

                    try
                    {
                        readBreakerDetails = await device.BreakerReadDetails(_tokenSource);

                        _deviceTypeImageView.SetImageResource(Sentron3VA.TypeId.GetBlinkAnimationId());
                        _deviceTypeNameView.Text = Sentron3VA.TypeId.GetDefaultText();

                        // The image and name above are set even when detached, but the rows need
                        // GetString, so they are added only while attached.
                        if (IsAdded)
                        {
                            // Missing data becomes an empty string. Only the breaker address row
                            // is tagged BreakerAddress, so it is the only row OnListViewItemClick
                            // reacts to.
                            _adapter.Add(GetString(Resource.String.Line), readBreakerDetails?.Im1Data?.PlantIdentifier ?? "", Configdata.Undefined);
                            _adapter.Add(GetString(Resource.String.Location), readBreakerDetails?.Im1Data?.LocationIdentifier ?? "", Configdata.Undefined);
                            _adapter.Add(GetString(Resource.String.BreakerAddress), _breakerAddress.ToString(), Configdata.BreakerAddress);
                            _adapter.Add(GetString(Resource.String.OrderNumber), readBreakerDetails?.Im0Data?.OrderId ?? "", Configdata.Undefined);
                            _adapter.Add(GetString(Resource.String.FirmwareVersion), readBreakerDetails?.Im0Data?.SoftwareRevision.ToString() ?? "", Configdata.Undefined);
                            _adapter.Add(GetString(Resource.String.SerialNumber), readBreakerDetails?.Im0Data?.SerialNumber ?? "", Configdata.Undefined);
                            _blinkSnackbar = Snackbar.Make(View, Resource.String.String_BreakerBlink, Snackbar.LengthLong);
                            _blinkSnackbar.Show();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation and communication failures show the same alert; no other
                        // exception type is caught here.
                        if (IsAdded)
                        {
                            Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                        }
                    }
                    catch (CommunicationException)
                    {
                        if (IsAdded)
                        {
                            Alerts.ShowAlert(GetString(Resource.String.Title_Error), GetString(Resource.String.Message_CommunicationError), Resource.Drawable.Error, this.Activity);
                        }
                    }
                }
            }

            // Reached after a success or after either handled failure.
            _refresher.Refreshing = false;
        }

        void Cancel()
        {
            // Only a source that has not yet been cancelled is cancelled, disposed and cleared; a
            // null source skips the block.
            if (_tokenSource?.IsCancellationRequested == false)
            {
                _tokenSource?.Cancel();
                _tokenSource?.Dispose();
                _tokenSource = null;
            }
        }

        void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The current address is parsed back from the row's text. For example, a row showing
            // "5" opens the dialog with 5.
            var item = _adapter[e.Position];
            if (item.ConfigData == Configdata.BreakerAddress)
            {
                var dialog = BreakerAddressConfigureDialogFragment.NewInstance(item.Name, byte.Parse(item.Value));
                // Makes this fragment the dialog's target with request code 1; OnActivityResult
                // then reads the NewBreakerAddress extra.
                dialog.SetTargetFragment(this, 1);
                dialog.Show(FragmentManager, "dialog_fragment");
            }
        }
    }
}
