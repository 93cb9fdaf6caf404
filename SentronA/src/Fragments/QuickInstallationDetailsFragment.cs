/*
 * Shows the details of one device found by MAC address through MainActivity.IpLess and lets the
 * user edit its IP address, netmask or gateway. The fragment arguments supply the MAC, the known
 * network settings, the plant identifier and the device type being looked for; each refresh
 * queries the device repeatedly until it answers with that type, then fills the list. Tapping an
 * editable row opens IpLessConfigureDialogFragment with this fragment as target, and its result
 * comes back through OnActivityResult, which starts a fresh refresh. OnStop cancels the current
 * token source, which ends any query loop still running.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.Snackbar;
using SentronA._Helper;
using SentronA.Activities;
using SentronA.Adapter;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL;
using static System.TimeSpan;

namespace SentronA.Fragments;

public class QuickInstallationDetailsFragment: Fragment, SwipeRefreshLayout.IOnRefreshListener
{
	/// <summary>
	/// With a 200 ms pause after each unmatched query, one refresh sends at most 20 queries and
	/// waits up to 20 × 200 = 4000 ms on top of the query time.
	/// </summary>
	private const         int                      C_LOOPS                 = 20;
	private const         int                      C_WAIT_IN_MILLISECONDS  = 200;

	internal static       IContainer               Container { get; private set; }
	private               MacAddress               _macAddress;
	private               string                   _ipAddress;
	private               string                   _netmask;
	private               string                   _gateway;
	private               string                   _plantIdentifier;
	private               TypeId                   _searchingDeviceType;
	private               CancellationTokenSource  _tokenSource;
	private               SwipeRefreshLayout       _refresher;
	private               ListView                 _listView;
	private               QuickInstallationDetailsItemAdapter _adapter;
	private               ImageView                _deviceTypeImageView;
	private               TextView                 _deviceTypeNameView;
	private               TypeId                   _typeId;
	private               FeatureToggle            _featureToggle;
	private               Snackbar                 _blinkSnackbar;

	public static QuickInstallationDetailsFragment NewInstance(Bundle bundle)
		=> new()
		   {
			   Arguments = bundle
		   };

	/// <summary>
	/// Request and result codes are not checked: any result shows the settings-changed note and
	/// reruns the refresh. The refresh listener is implemented explicitly, so calling it needs the
	/// cast.
	/// </summary>
	public override void OnActivityResult(int requestCode, int resultCode, Intent data)
	{
		Snackbar.Make(_listView, GetString(Resource.String.Settingschanged), Snackbar.LengthLong)
				.Show();
		_refresher.Refreshing = true;
		((SwipeRefreshLayout.IOnRefreshListener)this).OnRefresh();
		base.OnActivityResult(requestCode, resultCode, data);
	}

	public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
	{
		_macAddress      = MacAddress.Parse(Arguments?.GetString("MacAddress"));
		_ipAddress       = Arguments?.GetString("IPAddress");
		_netmask         = Arguments?.GetString("Netmask");
		_gateway         = Arguments?.GetString("Gateway");
		_plantIdentifier = Arguments?.GetString("PlantIdentifier");
		// This type is compared with each query's answer to decide when the search loop may stop.
		_searchingDeviceType = TypeId.Parse(Arguments?.GetString("DeviceType"));
		_featureToggle       = MainActivity.FeatureToggle;
		base.OnCreateView(inflater, container, savedInstanceState);

		var view = inflater.Inflate(Resource.Layout.IpLess_DeviceDetails, null);

		_refresher = view.FindViewById<SwipeRefreshLayout>(Resource.Id.deviceDetailsRefresher);
		
		_adapter    = new QuickInstallationDetailsItemAdapter(Activity);
		_listView   = view.FindViewById<ListView>(Resource.Id.deviceDetailsListView);

		_refresher.Connect(_listView, _adapter, this, Activity, true);

		_deviceTypeImageView = view.FindViewById<ImageView>(Resource.Id.imageView_deviceType);
		_deviceTypeImageView.Clickable = true;
		// Asks the device to identify itself, then blinks its image for 10 seconds; IsAdded guards
		// GetString and Activity, which need an attached fragment.
		_deviceTypeImageView.Click += async delegate
									  {
										  try
										  {
											  if (IsAdded)
											  {
												  await MainActivity.IpLess.IdentifyAsync(_macAddress);
												  BlinkHelper.Blink(_typeId, _deviceTypeImageView, FromSeconds(10), GetString(Resource.String.DeviceIdentification));
											  }
										  }
										  catch (SocketException)
										  {
											  Alerts.ShowAlert(GetString(Resource.String.Networkerror), GetString(Resource.String.Networkerrormessage), Resource.Drawable.ic_dialog_alert, Activity);
										  }
										  catch (Exception ex)
										  {
											  Console.WriteLine("Error while blinking device " + ex.Message);
										  }
									  };

		_deviceTypeNameView = view.FindViewById<TextView>(Resource.Id.textView_deviceTypeName);
		view.FindViewById<TextView>(Resource.Id.textView_identification_label).Visibility = ViewStates.Gone;

		return view;
	}

	public override void OnStop()
	{
		_blinkSnackbar?.Dismiss();
		// Cancelling here makes a refresh in progress leave its loop and return without filling
		// the list.
		_tokenSource?.Cancel();
		base.OnStop();
	}

	async void SwipeRefreshLayout.IOnRefreshListener.OnRefresh()
	{
		try
		{
			_adapter.Clear();

			// A new source for each refresh; OnStop cancels whichever one is current.
			_tokenSource = new CancellationTokenSource();

			IDetailedDeviceInfo deviceInfo = null;
			var                 wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService(global::Android.Content.Context.WifiService);
			var                 multicastLock        = wifiManager?.CreateMulticastLock("mydebuginfo");

			// Android Wi-Fi drops multicast packets unless a multicast lock is held; the finally
			// block below releases it however the loop ends.
			multicastLock.Acquire();

			// Any other failure inside the loop, such as an exception from a query, ends it
			// silently and keeps the last deviceInfo.
			try
			{
				for (int i = 0; i < C_LOOPS; i++)
				{
					deviceInfo = await MainActivity.IpLess.QueryAsync(_macAddress, _tokenSource.Token);

					// && binds tighter than ||, so the loop stops on a matching answer or on
					// cancellation; an answer of another type is retried, and after the last try
					// deviceInfo keeps that last answer, which may be null or of another type.
					if (deviceInfo != null && _searchingDeviceType == deviceInfo.DeviceType || _tokenSource.IsCancellationRequested)
					{
						break;
					}

					try
					{
						// Cancellation during the pause throws TaskCanceledException and a
						// disposed source throws ObjectDisposedException; both just end the loop.
						await Task.Delay(FromMilliseconds(C_WAIT_IN_MILLISECONDS), _tokenSource.Token);

						if (_tokenSource.IsCancellationRequested)
						{
							break;
						}
					}
					catch (System.ObjectDisposedException)
					{
						break;
					}
					catch (TaskCanceledException)
					{
						break;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				multicastLock.Release();
			}
			
			// A cancelled refresh only stops the spinner and leaves the list cleared.
			if (_tokenSource.IsCancellationRequested)
			{
				_refresher.Refreshing = false;

				return;
			}

			if (deviceInfo == null)
			{
				// With no answer at all the rows cannot be edited and the click handler is
				// removed, so no dialog can open.
				_adapter.DisableEdit();

#pragma warning disable 618
				_listView.ItemClick -= OnListViewItemClick;
#pragma warning restore 618
			}
			else
			{
#pragma warning disable 618
				// The handler is detached before it is added, so it stays attached only once
				// across refreshes.
				_listView.ItemClick -= OnListViewItemClick;
				_listView.ItemClick += OnListViewItemClick;
#pragma warning restore 618
			}

			_tokenSource.Dispose();
			_tokenSource = null;

			// TypeId.Empty stands for no answer, and its image and text are shown in that case.
			_typeId = deviceInfo?.DeviceType ?? TypeId.Empty;

			_deviceTypeImageView.SetImageResource(_typeId.GetImageId());
			_deviceTypeNameView.Text = _typeId.GetDefaultText();

			try
			{
				// The awaits above may finish after the fragment has left its activity, and
				// GetString and View need it attached.
				if (IsAdded)
				{
					// A 3WL gets six rows with no IP address row, other types get eight; only rows
					// tagged Netmask, Gateway or IpAddress can open the edit dialog.
					if (_typeId == Sentron3WL.TypeId)
					{
						_adapter.Add(GetString(Resource.String.PlantIdentifierIpLess), _plantIdentifier, Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.OrderNumber), deviceInfo?.OrderNumber ?? "", Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.Software), deviceInfo?.FirmwareVersion?.ToString() ?? "", Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.MACAddress), _macAddress.ToString(), Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.Netmask), _netmask, Configdata.Netmask);
						_adapter.Add(GetString(Resource.String.Gateway), _gateway, Configdata.Gateway);
					}
					else
					{
						_adapter.Add(GetString(Resource.String.plCoreDeviceName), _plantIdentifier, Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.IPAddress), _ipAddress, Configdata.IpAddress);
						_adapter.Add(GetString(Resource.String.OrderNumber), deviceInfo?.OrderNumber ?? "", Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.FirmwareVersion), deviceInfo?.FirmwareVersion?.ToString() ?? "", Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.BootloaderVersion), deviceInfo?.BootloaderVersion?.ToString() ?? "", Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.MACAddress), _macAddress.ToString(), Configdata.Undefined);
						_adapter.Add(GetString(Resource.String.Netmask), _netmask, Configdata.Netmask);
						_adapter.Add(GetString(Resource.String.Gateway), _gateway, Configdata.Gateway);
					}

					// The LED feedback note appears only when a device type was recognised.
					if (_typeId != TypeId.Empty)
					{
						_blinkSnackbar = Snackbar.Make(View, Resource.String.SendledFeedeback, Snackbar.LengthLong);
						_blinkSnackbar.Show();
					}
				}
			}
			catch (Exception)
			{
			}

			_refresher.Refreshing = false;
		}
		catch (Exception ex)
		{
			_refresher.Refreshing = false;

			Console.WriteLine("network error : " + ex.Message);

			if (IsAdded)
			{
				new Android.App.AlertDialog.Builder(Activity).SetTitle(GetString(Resource.String.Networkerror)).SetMessage(GetString(Resource.String.Networkerrormessage)).SetPositiveButton(GetString(Resource.String.Ok), (s, e) => { }).SetIcon(Resource.Drawable.ic_dialog_alert).Create().Show();
			}
		}
	}

	private void OnListViewItemClick(object sender, AdapterView.ItemClickEventArgs e)
	{
		// Editing is allowed only while the EditDevice feature is active.
		if (_featureToggle.EditDevice().IsActive)
		{
			var item = _adapter[e.Position];

			// Undefined rows are read-only; the others hold addresses that IPAddress.Parse turns
			// into the dialog's starting value.
			if (item.ConfigData != Configdata.Undefined)
			{
				var configureMethod = IpLessConfigureDialogFragment.NewInstance(_macAddress, item.Name, IPAddress.Parse(item.Value), item.ConfigData);
				// Request code 1 routes the dialog's result back to OnActivityResult of this
				// fragment.
				configureMethod.SetTargetFragment(this, 1);
				configureMethod.Show(FragmentManager, "dialog_fragment");
			}
		}
	}
}
