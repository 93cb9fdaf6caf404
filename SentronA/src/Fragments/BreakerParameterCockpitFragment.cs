/*
 * Shows a breaker's parameters in an expandable list, compares the project values with values read
 * online from the device, and lets the user copy the differences into the project or onto the
 * device. Each read starts in InitDataAsync, which builds a new ParameterData, fills the header
 * fields and the adapter, and creates a new ParametersConnectionHandler whose events the fragment
 * subscribes to. Polling then raises a per-value event that moves the progress bar and refreshes
 * rows, and a completion event that decides which overwrite buttons appear. Writes use the same
 * handler, and the write-completion event starts a fresh read. Both completion handlers
 * unsubscribe themselves, so each handler reports one round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.Snackbar;
using Java.Lang;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using SentronA._Helper;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA.ViewModels;

namespace SentronA.Fragments
{
	/// <summary>
	/// Hosted as a view pager tab; the same instance is the click listener for the TD400 select
	/// text and both refresh controls.
	/// </summary>
	public class BreakerParameterCockpitFragment : CockpitFragment, IViewPagerTab, View.IOnClickListener
	{
		private BreakerParameterAdapter _adapter;
		private ParametersConnectionHandler _handler;
		private ParameterData _data;
		private Button _overwriteProjectButton;
		private Button _overwriteDeviceButton;
		private TextView _refreshButton;
		private ImageView _refreshImage;
		private ExpandableListView _listView;
		private TextView _nameValue;
		private TextView _descriptionValue;
		private TextView _deviceTypeValue;
		private FrameLayout _connectedViaFrameLayout;
		private ImageView _connectedViaImage;
		private TextView _connectedViaTextview;
		private FrameLayout _td400Layout;
		private LinearLayout _selecttd400Layout;
		private TextView _selectTd400;
		private ProgressBar _progressBar;
		private FrameLayout _progressBarFrame;
		private TextView _parameterProgressText;
		private bool _loadFinished;
		private bool _isBluetoothInterface;
		private const bool _listener = true;
		private const bool _isOverview = false;
		/// <summary>
		/// All four properties return the same _handler through different interfaces, so each
		/// returns null once OnHideAsync or Dispose has released it.
		/// </summary>
		private IConnectionHandler ConnectionHandler { get { return _handler; } }
		private IUpdateProjectParameters ProjectParameterUpdater { get { return _handler; } }
		private IOnlineReceiver OnlineReceiver { get { return _handler; } }
		private IWriteParameterHandler ParameterWriter { get { return _handler; } }

		private string _title = "Parameter";
		public override string Title
		{
			get { return _title; }
			protected set { _title = value; }
		}

		/// <summary>
		/// Both ids are stored as strings in the arguments bundle so that they survive when the
		/// platform recreates the fragment.
		/// </summary>
		public static BreakerParameterCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
		{
			var args = new Bundle();
			args.PutString("ProjectObjectId", projectObjectId.ToString());
			args.PutString("ObjectId", objectId.ToString());

			return new BreakerParameterCockpitFragment { Arguments = args };
		}

		/// <summary>
		/// Releases the connection handler before the base class tears down the fragment.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_handler?.Dispose();
			_handler = null;

			base.Dispose(disposing);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// Use this to return your custom view for this Fragment
			View view = inflater.Inflate(Resource.Layout.BreakerParameterFragment, null);
			_listView = view.FindViewById<ExpandableListView>(Resource.Id.expanded_menu);
			_nameValue = view.FindViewById<TextView>(Resource.Id.name_value);
			_descriptionValue = view.FindViewById<TextView>(Resource.Id.description_value);
			_deviceTypeValue = view.FindViewById<TextView>(Resource.Id.type_value);
			_connectedViaFrameLayout = view.FindViewById<FrameLayout>(Resource.Id.connectedViaFrameLayout);
			_td400Layout = view.FindViewById<FrameLayout>(Resource.Id.td400Layout);
			_selecttd400Layout = view.FindViewById<LinearLayout>(Resource.Id.selecttd400Layout);
			_selectTd400 = view.FindViewById<TextView>(Resource.Id.selecttd400);
			_connectedViaImage = view.FindViewById<ImageView>(Resource.Id.connectedViaImage);
			_connectedViaTextview = view.FindViewById<TextView>(Resource.Id.connectedViaTextview);

			_selectTd400.SetOnClickListener(this);

			// The adapter holds rows keyed by parameter name; InitDataAsync fills it and the prune
			// helpers remove rows from it.
			_adapter = new BreakerParameterAdapter(Activity);

			View footer = inflater.Inflate(Resource.Layout.ParametersFooterView, null);

			_listView.SetAdapter(_adapter);
			_listView.NestedScrollingEnabled = true;
			// A group click only recomputes the list height; see OnGroupClickListener.
			_listView.SetOnGroupClickListener(new OnGroupClickListener());

			// ParameterDetails handles child clicks with the footer view and raises
			// OnProjectValueSaved when the user stores a new project value.
			var details = new ParameterDetails(Activity, _adapter, footer);
			details.OnProjectValueSaved += ParamDetails_OnProjectValueSaved;
			_listView.SetOnChildClickListener(details);

			_overwriteProjectButton = view.FindViewById<Button>(Resource.Id.overwriteProjectButton);
			_overwriteProjectButton.Click += OnOverwriteProjectParameters;
			// Both overwrite buttons start hidden and appear only after a finished read finds
			// differences.
			_overwriteProjectButton.Visibility = ViewStates.Gone;

			_overwriteDeviceButton = view.FindViewById<Button>(Resource.Id.overwriteDeviceButton);
			_overwriteDeviceButton.Click += OnOverwriteDeviceParameters;
			_overwriteDeviceButton.Visibility = ViewStates.Gone;

			_refreshButton = view.FindViewById<TextView>(Resource.Id.refreshButton);
			_refreshButton.SetOnClickListener(this);

			_refreshImage = view.FindViewById<ImageView>(Resource.Id.refreshImage);
			_refreshImage.SetOnClickListener(this);

			_progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
			_progressBarFrame = view.FindViewById<FrameLayout>(Resource.Id.progressBarFrame);
			// The progress bar and its frame stay hidden until StartProgress runs.
			_progressBar.Visibility = ViewStates.Gone;
			_progressBarFrame.Alpha = 0.0f;

			_parameterProgressText = view.FindViewById<TextView>(Resource.Id.parameterProgressText);

			return view;
		}

		/// <summary>
		/// Writes the edited value into the project, then rereads. GetDeviceAsync is called with
		/// the flag false and then true; when the two devices differ, the second one is passed
		/// along to UpdateParameter, otherwise null is passed.
		/// </summary>
		private async void ParamDetails_OnProjectValueSaved(object sender, (IParameterSetItem item, string oldValue, string newValue) e)
		{
			IDevice actualCommunicationDevice = await GetDeviceAsync(actualCommunication: false);
			IDevice configurationDevice = await GetDeviceAsync(actualCommunication: true);
			if (configurationDevice.ObjectId != actualCommunicationDevice.ObjectId)
			{
				await ProjectParameterUpdater.UpdateParameter(actualCommunicationDevice, e.item, e.newValue, configurationDevice);
			}
			else
			{
				await ProjectParameterUpdater.UpdateParameter(actualCommunicationDevice, e.item, e.newValue, null);
			}

			// StartReadingParametersAsync returns once polling has started, so the pruning below
			// runs against the new _data that the reread just built, not against values received
			// later.
			await StartReadingParametersAsync(GetFirstExtended());

			RemoveInvisibleParameters();
			RemoveNotReceivedParameters();

			Activity.RunOnUiThread(() => _adapter.Refresh());
		}

		/// <summary>
		/// Handles both the TD400 select text and the refresh controls; _isBluetoothInterface comes
		/// from the last SetConnectedStatusAsync call.
		/// </summary>
		public async void OnClick(View view)
		{
			if (view == _selectTd400)
			{
				if (!_isBluetoothInterface)
				{
					// Without a Bluetooth interface the search activity opens, and
					// CockpitsActivity.IDForBluetoothActivity identifies its result.
					Intent intent = new Intent(Activity, typeof(BluetoothSearchActivity));
					intent.SetFlags(ActivityFlags.ReorderToFront);
					Activity.StartActivityForResult(intent, CockpitsActivity.IDForBluetoothActivity);
				}
				else
				{
					// With Bluetooth, the cockpit reloads for the device returned with the flag
					// true, passing ObjectId.Empty as the second id.
					IDevice closeTargetDevice = await GetDeviceAsync(actualCommunication: true);
					((CockpitsActivity)Activity).ReloadCockpitView(
						closeTargetDevice.ObjectId,
						ObjectId.Empty);
				}
			}

			if (view == _refreshButton || view == _refreshImage)
			{
				// Clearing _loadFinished keeps the overwrite buttons hidden on the next show and
				// lets OnHideAsync release the handler if the tab is left before this read
				// finishes.
				_loadFinished = false;
				await StartReadingParametersAsync(GetFirstExtended());
			}
		}

		/// <summary>
		/// Runs each time the tab becomes visible and always ends by starting a new read through
		/// SetConnectedStatusAsync.
		/// </summary>
		async Task IViewPagerTab.OnShowAsync()
		{
			var device = await GetDeviceAsync(actualCommunication: true);
			// The continuation stays on the calling context, so the visibility changes below run on the UI thread.
			if (await device.GetComInterfaceAsync() is IBluetoothComInterface)
			{
				_td400Layout.Visibility = ViewStates.Gone;
				_selecttd400Layout.Visibility = ViewStates.Gone;
			}
			else
			{
				_td400Layout.Visibility = ViewStates.Visible;
				_selecttd400Layout.Visibility = ViewStates.Visible;
			}

			_parameterProgressText.Text = "";
			// _isBluetoothInterface still holds the result of the previous SetConnectedStatusAsync
			// call here, because it is updated only afterwards.
			_overwriteDeviceButton.Visibility = (_loadFinished && _adapter.IsDifferenceToWrite && _isBluetoothInterface).ToViewState();
			_overwriteProjectButton.Visibility = (_loadFinished && _adapter.IsDifference).ToViewState();

			await SetConnectedStatusAsync();
		}

		/// <summary>
		/// Only an unfinished read is torn down. After a finished read the completion handlers have
		/// already unsubscribed themselves, and the handler is kept.
		/// </summary>
		Task IViewPagerTab.OnHideAsync()
		{
			if (!_loadFinished && OnlineReceiver != null)
			{
				OnlineReceiver.OnAllOnlineValueReceived -= ConnectionHandlerValueReceivingCompleted;
				OnlineReceiver.OnOnlineValueReceived -= ConnectionHandlerOnlineValueReceived;
				ParameterWriter.OnAllValueWritten -= ParameterWriterValueWritingCompleted;
				ParameterWriter.OnValueWritten -= ParameterWriterValueWritten;
				_handler.OnConnectionLost -= OnConnectionLost;
				_handler.Dispose();
				// With _handler null, OnlineReceiver returns null, which
				// ConnectionHandlerValueReceivingCompleted checks before touching it.
				_handler = null;
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Asks for confirmation; only the OK button collects and writes parameters, and Cancel
		/// does nothing.
		/// </summary>
		private void OnOverwriteDeviceParameters(object sender, EventArgs e)
		{
			try
			{
				Activity.RunOnUiThread(() =>
				{
					AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
					builder.SetTitle(Resource.String.BreakerOverwriteDeviceMessageTitle);
					builder.SetMessage(GetString(Resource.String.BreakerOverwriteDeviceMessageText) + "\n" + GetString(Resource.String.DeviceSettingsChangePasswordExpert));
					builder.SetPositiveButton(GetString(Resource.String.DeviceSettingsOkButton), async (senderAlert, args) =>
					{
						// Hidden rows are removed from the adapter before the write so that they
						// do not reappear while values arrive.
						RemoveInvisibleParameters();

						int maxCount = 0;
						var pollablesToWrite = new List<IPollable>();
						// check visiblity of each parameters to push it to hardware
						foreach (IPollable pollable in this._data.AllPollables)
						{
							bool isReadOnly = (pollable as IProperty).ReadOnly;
							// A pollable is written only if it is visible and its IProperty is not
							// read-only; each visibility check is awaited one at a time.
							if (await pollable.IsVisibleAsync() && !isReadOnly)
							{
								pollablesToWrite.Add(pollable);
								maxCount++;
							}
						}

						// Progress starts after the filtering, and its maximum comes from
						// StartProgress, not from the number of pollables collected here.
						StartProgress(Resources.GetString(Resource.String.ParameterProgressWritingToDevice));
						await ParameterWriter.WriteToDeviceAsync(pollablesToWrite);
					});
					builder.SetNegativeButton(GetString(Resource.String.DialogButtonCancel), (senderAlert, args) =>
					{
					});

					builder.Create().Show();
				});
			}
			catch (FormatException)
			{
				System.Console.WriteLine("todo sometimes not released breaker firmware versions are throwing error(Not consistent) , this handling is just to avoid crash of app ");
			}
		}

		private async void OnOverwriteProjectParameters(object sender, EventArgs e)
		{
			await OverWriteProjectParametersAsync();
		}

		/// <summary>
		/// Reads the serial number from the device and stores it. The project is saved whether or
		/// not the update succeeded, and only a successful update changes the adapter row.
		/// </summary>
		private async Task UpdateSerialNumberParameter()
		{
			IProject project = await ProjectHandler.CreateOrGetProjectAsync(MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName);
			IDevice actualCommunicationDevice = await GetDeviceAsync(actualCommunication: false);
			IDevice configurationDevice = await GetDeviceAsync(actualCommunication: true);

			(bool updateStatus, ParameterDataItem updatedItem) = await DevicePropertyHandler.ReadAndUpdateSerialNumberParameter(actualCommunicationDevice, configurationDevice, this._data);
			// ConfigureAwait(false) can resume off the UI thread, so the fragment state is checked
			// and the UI work is posted with RunOnUiThread.
			await project.SaveAsync(null).ConfigureAwait(false);

			if (!IsAdded)
				return;

			Activity.RunOnUiThread(() =>
			{
				if (updateStatus)
				{
					//Update the respective properties to adapter and refresh UI
					_adapter.AddOrUpdateItem(updatedItem);
					_adapter.Refresh();
				}
			});
		}

		/// <summary>
		/// Copies the device values into the project. UpdateParametersAsync reports whether
		/// anything changed, and the project is saved only in that case.
		/// </summary>
		private async Task OverWriteProjectParametersAsync()
		{
			bool isUpdated;
			try
			{
				isUpdated = await ProjectParameterUpdater.UpdateParametersAsync();
				RemoveInvisibleParameters();
				if (isUpdated)
				{
					IProject project = await ProjectHandler.CreateOrGetProjectAsync(MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName);
					IDevice actualCommunicationDevice = await GetDeviceAsync(actualCommunication: false);
					// Properties are copied to the device returned with the flag true only when
					// the device returned with the flag false is not itself an item of the
					// project.
					if (project.Items.All(x => x.ObjectId != actualCommunicationDevice.ObjectId))
					{
						IDevice configurationDevice = await GetDeviceAsync(actualCommunication: true);
						await DevicePropertyHandler.CopyProperties(actualCommunicationDevice, configurationDevice);
					}
					await project.SaveAsync(null).ConfigureAwait(false);
				}
				if (!IsAdded)
					return;

				Activity.RunOnUiThread(() =>
				{
					if (isUpdated)
					{
						// Only rows that changed or are marked RefreshRequired are pushed to the
						// adapter, and the flag is cleared so that the next pass skips them.
						foreach (var updatedParameter in this._data.Parameters)
						{
							if (updatedParameter.IsChanged || updatedParameter.RefreshRequired)
							{
								//Update the respective properties to adapter and refresh UI
								_adapter.AddOrUpdateItem(updatedParameter);
								updatedParameter.RefreshRequired = false;
							}
						}

						_adapter.Refresh();
					}

					// Both buttons are hidden even when nothing was updated.
					_overwriteDeviceButton.Visibility = ViewStates.Gone;
					_overwriteProjectButton.Visibility = ViewStates.Gone;
				});
			}
			catch (FormatException)
			{
				System.Console.WriteLine("todo sometimes not released breaker firmware versions are throwing error(Not consistent) , this handling is just to avoid crash of app ");
			}
		}

		/// <summary>
		/// Runs when the handler has written every value; it unsubscribes the write events so that
		/// a later write round on this handler does not trigger it twice.
		/// </summary>
		private void ParameterWriterValueWritingCompleted(object sender, EventArgs e)
		{
			if (!IsAdded)
				return;

			ParameterWriter.OnAllValueWritten -= ParameterWriterValueWritingCompleted;
			ParameterWriter.OnValueWritten -= ParameterWriterValueWritten;
			Activity.RunOnUiThread(async () =>
			{
				//Shoud not overwite the device always
				this._overwriteDeviceButton.Visibility = (_adapter.IsDifferenceToWrite && _isBluetoothInterface).ToViewState();
				this._overwriteDeviceButton.Visibility = ViewStates.Gone;
				this._overwriteProjectButton.Visibility = (_adapter.IsDifference).ToViewState();

				_adapter.Refresh();
				// The progress bar ends, and a fresh read follows so that the list shows the
				// values now on the device.
				EndProgress();
				if (IsAdded)
				{
					await StartReadingParametersAsync(GetFirstExtended()).ConfigureAwait(false);
				}
			});
		}

		/// <summary>
		/// Write progress for one pollable is matched to a parameter by name; a pollable with no
		/// matching parameter does not move the bar.
		/// </summary>
		private void ParameterWriterValueWritten(object sender, EventArgs<IPollable> e)
		{
			if (!IsAdded)
				return;

			// find the parameter for the pollable
			var parameter = this._data.Parameters.FirstOrDefault(x => e.Value.Name == x.Name);

			if (parameter != null)
			{
				Activity.RunOnUiThread(() =>
				{
					this._progressBar.IncrementProgressBy(1);

					if (parameter.IsChanged || parameter.RefreshRequired)
					{
						//Update the respective properties to adapter and refresh UI
						_adapter.AddOrUpdateItem(parameter);
						_adapter.Refresh();
					}
				});
			}
		}

		/// <summary>
		/// Runs when polling has delivered every value. A null OnlineReceiver means OnHideAsync
		/// already released the handler.
		/// </summary>
		private async void ConnectionHandlerValueReceivingCompleted(object sender, EventArgs e)
		{
			if (!IsAdded || OnlineReceiver == null)
			{
				return;
			}

			OnlineReceiver.OnAllOnlineValueReceived -= ConnectionHandlerValueReceivingCompleted;
			OnlineReceiver.OnOnlineValueReceived -= ConnectionHandlerOnlineValueReceived;
			Activity.RunOnUiThread(() =>
			{
				// Rows with no parameter in the current _data are dropped before the difference
				// flags are read for the buttons.
				RemoveNotReceivedParameters();
				this._overwriteDeviceButton.Visibility = (_adapter.IsDifferenceToWrite && _isBluetoothInterface).ToViewState();
				this._overwriteProjectButton.Visibility = (_adapter.IsDifference).ToViewState();
				_adapter.Refresh();
				EndProgress();

				// With no differences left, a snackbar tells the user that the parameters are up
				// to date.
				if (IsAdded && !_adapter.IsDifference)
				{
					Snackbar.Make(this.View, Resource.String.DeviceSettingsParametersUpToDate, Snackbar.LengthLong).Show();
				}
			});

			// Set on the calling thread right after the UI work is posted, so the posted block may
			// run later than this line.
			_loadFinished = true;

			// first fill of the serial number
			IDevice actualCommunicationDevice = await GetDeviceAsync(actualCommunication: false).ConfigureAwait(false);
			// The serial number parameter is filled only while the device (flag false) still
			// reports an empty or null serial.
			if (string.IsNullOrEmpty(await actualCommunicationDevice.GetSerialAsync()))
			{
				await this.UpdateSerialNumberParameter();
			}
		}

		/// <summary>
		/// Read progress for one value; the event carries the parameter name. Names not found in
		/// _data.Parameters neither move the bar nor refresh a row.
		/// </summary>
		private void ConnectionHandlerOnlineValueReceived(object sender, EventArgs<string> e)
		{
			if (!IsAdded)
				return;

			var parameter = this._data.Parameters.FirstOrDefault(x => x.Name == e.Value);
			if (parameter != null)
			{
				Activity.RunOnUiThread(() =>
				{
					this._progressBar.IncrementProgressBy(1);

					if (parameter.IsChanged || parameter.RefreshRequired)
					{
						//Update the respective properties to adapter and refresh UI
						_adapter.AddOrUpdateItem(parameter);
						_adapter.Refresh();
					}
				});
			}
		}

		#region Helper
		/// <summary>
		/// Returns the index of the first expanded group, or 0 when none is expanded or the adapter
		/// has no groups; with group 0 collapsed and group 1 expanded it returns 1.
		/// </summary>
		private int GetFirstExtended()
		{
			for (int i = 0; i < _adapter.GroupCount; i++)
			{
				if (_listView.IsGroupExpanded(i))
				{
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Parameters with a null ParameterSetItem are kept; only items whose set item is marked
		/// not visible lose their adapter row.
		/// </summary>
		private void RemoveInvisibleParameters()
		{
			// if hidden parameters, which are read through referenced Elements, would be shown,
			// they have to be removed before showing them and updated after reading
			this._data.Parameters.Where(parameter => parameter.ParameterSetItem != null && !parameter.ParameterSetItem.Visible).ForEach(parameter =>
			{
				this._adapter.RemoveItem(parameter.Name);
			});
		}

		/// <summary>
		/// Removes adapter rows whose name no parameter in _data has; ToArray copies the names
		/// first, so RemoveItem does not change the sequence being enumerated.
		/// </summary>
		private void RemoveNotReceivedParameters()
		{
			// remove not read parameter (e.g. shown hidden parameters referenced Element)
			this._adapter.Items.Where(parameterName => this._data.Parameters.All(x => x.Name != parameterName)).ToArray().ForEach(x => this._adapter.RemoveItem(x));
		}

		/// <summary>
		/// Rebuilds data and handler, sizes the list and expands toExpand; polling starts only if
		/// the device (flag false) has a connected runtime.
		/// </summary>
		private async Task StartReadingParametersAsync(int toExpand)
		{
			try
			{
				await InitDataAsync();

				ListViewHeight.SetListViewHeight(_listView, toExpand, isOverview: false, listener: false);

				_listView.ExpandGroup(toExpand);

				if ((await GetDeviceAsync(actualCommunication: false)).Runtime.IsConnected)
				{
					_adapter.IsRuntimeActive = true;
					StartProgress(Resources.GetString(Resource.String.ParameterProgressStartRead));
					// Not awaited: progress and row updates arrive through the handler events
					// subscribed in InitDataAsync.
					ConnectionHandler.StartPollingAsync();
				}
				else
				{
					// With no connected runtime, only project values are shown and no progress is
					// started.
					_adapter.IsRuntimeActive = false;
				}
			}
			catch (NullReferenceException)
			{
				// A NullReferenceException during setup or the runtime check ends any progress and
				// shows a snackbar if the fragment is still attached.
				EndProgress();
				if (IsAdded)
				{
					Snackbar.Make(this.View, Resource.String.DeviceSettingsCouldNotReadParameters, Snackbar.LengthLong).Show();
				}
			}
		}

		/// <summary>
		/// Sets _isBluetoothInterface, which gates the overwrite-device button, updates the
		/// connection labels, and always starts a read.
		/// </summary>
		private async Task SetConnectedStatusAsync()
		{
			IDevice device = await GetDeviceAsync(actualCommunication: false);

			if (await device.GetComInterfaceAsync() is Siemens.Automation.PMC.Device.TD400.BluetoothComInterface)
			{
				this._isBluetoothInterface = true;
				// With a Bluetooth interface, the connected banner shows only while the runtime
				// exists and is connected; the select text switches between two labels.
				if (device.Runtime != null && device.Runtime.IsConnected)
				{
					this._connectedViaFrameLayout.Visibility = ViewStates.Visible;
					this._connectedViaImage.SetImageResource(Resource.Drawable.bluetooth_enabled);
					this._connectedViaTextview.Text = GetString(Resource.String.BreakerBluetoothConnected);
					this._selectTd400.Text = GetString(Resource.String.BreakerConnectCockpitButton);
				}
				else
				{
					this._connectedViaFrameLayout.Visibility = ViewStates.Gone;
					this._connectedViaImage.SetImageResource(Resource.Drawable.bluetooth_enabled);
					this._connectedViaTextview.Text = GetString(Resource.String.BreakerBluetoothConnected);
					this._selectTd400.Text = GetString(Resource.String.BluetoothConnect);
				}
			}
			else
			{
				this._connectedViaFrameLayout.Visibility = ViewStates.Gone;
				this._connectedViaImage.SetImageResource(Resource.Drawable.serial_enabled);
				this._connectedViaTextview.Text = GetString(Resource.String.BreakerSerialConnected);
				this._selectTd400.Text = GetString(Resource.String.BluetoothConnect);

				this._isBluetoothInterface = false;
			}
			await StartReadingParametersAsync(GetFirstExtended());

		}

		/// <summary>
		/// Header rows are routed to the three text views, and every other parameter goes into the
		/// adapter through AddOrUpdateItem.
		/// </summary>
		private async Task InitDataAsync()
		{
			var actualCommunicationDevice = await GetDeviceAsync(actualCommunication: false);
			_data = new ParameterData(actualCommunicationDevice);
			await _data.InitDataAsync();

			foreach (ParameterDataItem item in _data.Parameters)
			{
				if (item.ParameterSetItem.Name == "Name")
				{
					this._nameValue.Text = item.ProjectValue;
				}
				else if (item.Name == "DeviceType")
				{
					this._deviceTypeValue.Text = item.ProjectValue;
				}
				else if (item.Name == "Description")
				{
					// An empty description is shown as "--".
					this._descriptionValue.Text = (item.ProjectValue == "") ? "--" : item.ProjectValue;
				}
				else
				{
					// AddOrUpdateItem keeps rows from earlier reads, which is why
					// RemoveNotReceivedParameters prunes rows that are no longer in _data.
					this._adapter.AddOrUpdateItem(item);
				}
			}

			Activity.RunOnUiThread(() =>
			{
				_overwriteProjectButton.Visibility = ViewStates.Gone;
				_overwriteDeviceButton.Visibility = ViewStates.Gone;
				_adapter.Refresh();
			});

			// The handler is created over the new _data, so its name-based events match the
			// parameters just loaded.
			_handler = new ParametersConnectionHandler(
				actualCommunicationDevice,
				_data,
				MainActivity.Container);

			_handler.OnConnectionLost += OnConnectionLost;

			// Subscriptions are made after the adapter is filled, before any polling starts.
			OnlineReceiver.OnAllOnlineValueReceived += ConnectionHandlerValueReceivingCompleted;
			OnlineReceiver.OnOnlineValueReceived += ConnectionHandlerOnlineValueReceived;
			ParameterWriter.OnAllValueWritten += ParameterWriterValueWritingCompleted;
			ParameterWriter.OnValueWritten += ParameterWriterValueWritten;


		}

		/// <summary>
		/// Marks the runtime inactive and ends progress on the UI thread; the overwrite buttons
		/// keep their current state.
		/// </summary>
		private void OnConnectionLost(object sender, EventArgs e)
		{
			_adapter.IsRuntimeActive = false;
			Activity.RunOnUiThread(EndProgress);
		}

		/// <summary>
		/// The bar's maximum is the total pollable count, and each matched read or write event adds
		/// one. The refresh controls are disabled so that a second read cannot overlap.
		/// </summary>
		private void StartProgress(string progressText)
		{
			this._progressBar.Progress = 0;
			this._progressBar.Max = this._data.AllPollables.Count;

			this._selectTd400.Enabled = true;
			this._overwriteDeviceButton.Visibility = ViewStates.Gone;
			this._overwriteProjectButton.Visibility = ViewStates.Gone;
			this._progressBar.Visibility = ViewStates.Visible;
			this._progressBarFrame.Alpha = 1;
			this._parameterProgressText.Text = progressText;

			this._refreshButton.Enabled = false;
			this._refreshImage.Enabled = false;
		}

		/// <summary>
		/// Re-enables the controls that StartProgress disabled and hides the bar again.
		/// </summary>
		private void EndProgress()
		{
			this._selectTd400.Enabled = true;
			this._refreshButton.Enabled = true;
			this._refreshImage.Enabled = true;
			this._progressBar.Visibility = ViewStates.Gone;
			this._progressBarFrame.Alpha = 0;
		}
		#endregion

		#region Inner Classes

		/// <summary>
		/// Recomputes the list height with the listener flag set, then returns false so that the
		/// list still expands or collapses the group itself.
		/// </summary>
		private class OnGroupClickListener : Java.Lang.Object, ExpandableListView.IOnGroupClickListener
		{
			bool ExpandableListView.IOnGroupClickListener.OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
			{
				ListViewHeight.SetListViewHeight(parent, groupPosition, false, true);
				return false;
			}
		}
		#endregion Inner Classes
	}
}
