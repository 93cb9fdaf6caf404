/*
 * Shows a live overview of one breaker: its state and trip reason, the phase with the highest
 * current, and optionally a contact health value. OnCreateView inflates the layout, keeps the
 * views in fields and hands the view to an OnGroupClickListener that builds the details list. Each
 * time the tab is shown, OnShowAsync resolves status and current display helpers keyed by the
 * device's TypeId, registers the Update callbacks with them and collects the subscriptions in
 * _disposables. OnHideAsync disposes and nulls that collection, and each callback returns early
 * while it is null, so updates that arrive after hiding are dropped.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.CardView.Widget;
using Autofac;
using Google.Android.Material.Snackbar;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WL;
using SentronA.Activities;
using SentronA._Helper;
using SentronA.Adapter;
using SentronA.ViewModels;
using SentronA.Views;
using Color = Android.Graphics.Color;

namespace SentronA.Fragments
{
	public class BreakerOverviewCockpitFragment : CockpitFragment, IViewPagerTab
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(BreakerOverviewCockpitFragment));

		public override string Title
		{
			get => _title;
			protected set => _title = value;
		}


		/// <summary>
		/// The ids are stored as strings under the same keys that CockpitFragment.OnCreate parses
		/// back.
		/// </summary>
		public static BreakerOverviewCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
		{
			var bundle = new Bundle();
			bundle.PutString("ProjectObjectId", projectObjectId.ToString());
			bundle.PutString("ObjectId", objectId.ToString());
			return new BreakerOverviewCockpitFragment { Arguments = bundle };
		}


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			var view = inflater.Inflate(Resource.Layout.fragment_breaker_overview_cockpit, null);

			_breakerStatusLayout = view.FindViewById<LinearLayout>(Resource.Id.breaker_status);
			_breakerStatusFrameLayout = view.FindViewById<FrameLayout>(Resource.Id.breaker_status_and_icon);
			_breakerStateImageView = view.FindViewById<ImageView>(Resource.Id.image);
			_breakerStateTextView = view.FindViewById<TextView>(Resource.Id.message);
			_tripReasonImageView = view.FindViewById<ImageView>(Resource.Id.tripreason_imgview);
			_tripReasonTextView = view.FindViewById<TextView>(Resource.Id.tripreason_txtview);

			var breakerCurrentTxt = view.FindViewById<TextView>(Resource.Id.breaker_current_txtview);
			var contactHealthTxt = view.FindViewById<TextView>(Resource.Id.contact_health_txt);
			breakerCurrentTxt.Text = GetString(Resource.String.Breaker_Current);
			contactHealthTxt.Text = GetString(Resource.String.Breaker_Contact_Health);

			_maxCurrentPhaseCircleView = view.FindViewById<CircleView>(Resource.Id.max_phase_circle);

			_maxCurrentPhaseIrView = view.FindViewById<TextView>(Resource.Id.max_phase_ir);

			_maxCurrentPhaseNameView = view.FindViewById<TextView>(Resource.Id.tripreason_phase_label);
			_maxCurrentValueView = view.FindViewById<TextView>(Resource.Id.breaker_state_maxcurr_value);
			_maxCurrentTextView = view.FindViewById<TextView>(Resource.Id.maxcur);

			var contactHealthLayout = view.FindViewById(Resource.Id.contactHealthLayout);
			_contactHealthTextView = contactHealthLayout.FindViewById<TextView>(Resource.Id.text);
			_contactHealthValueView = contactHealthLayout.FindViewById<TextView>(Resource.Id.text2);
			var legendWebView = view.FindViewById<WebView>(Resource.Id.webView3);
			// Loads the contact legend page from the app's bundled asset folder.
			legendWebView.LoadUrl("file:///android_asset/contact_legend.htm");
			_featureToggle = MainActivity.FeatureToggle;
			// With the contact health feature off, the whole card is removed from the layout.
			// OnShowAsync checks the same toggle before it subscribes to the channel.
			if (!_featureToggle.ContactHealth().IsActive)
			{
				view.FindViewById<CardView>(Resource.Id.contactHealthCard).Visibility = ViewStates.Gone;
			}

			_adapter = new DetailsCockpitItemAdapter(Activity);

			// OnCreateView is synchronous, so it waits on the task for the device. GetDeviceAsync
			// throws OperationCanceledException when the fragment has no Activity.
			var device = GetDeviceAsync().Result;

			_onGroupClickListener = new OnGroupClickListener();
			// The listener returns the view to use, so the inflated view is replaced by its
			// result. InitDataAsync receives the UI language code and runs again on every
			// OnShowAsync.
			view = _onGroupClickListener.DetailsListViewHanlder(savedInstanceState, Arguments, MainActivity.Container, MainActivity.DefaultProjectFileName, MainActivity.ProjectName, view, _adapter);
			_onGroupClickListener.InitDataAsync(Resources.Configuration.Locale.Language, Activity, device);
			
			return view;
		}

		public virtual async Task OnShowAsync()
		{
			// An empty object id means there is no device to show, so nothing is subscribed.
			if (_objectId.IsEmpty) return;
			var device = await GetDeviceAsync();
			var channels = await device.GetChannelsAsync();

			// Disposing the previous subscriptions first stops a repeated show from registering
			// each callback twice.
			_disposables?.Dispose();
			_disposables = new CompositeDisposable();

			// The status layouts are hidden only when an override returns true. The base
			// implementation returns false, so both layouts stay visible by default.
			if (await IsBreakerStatusDisplayVisibleAsync(device))
			{
				_breakerStatusLayout.Visibility = ViewStates.Gone;
				_breakerStatusFrameLayout.Visibility = ViewStates.Gone;
			}

			// Keyed resolution picks the display implementation registered for this device type.
			// With Autofac, a type that has no registration makes ResolveKeyed throw.
			_breakerStatusDisplay = MainActivity.Container.ResolveKeyed<IBreakerStatusDisplay>(device.TypeId);

			_disposables.Add(await _breakerStatusDisplay.RegisterAsync(device, UpdateBreakerState));

			_breakerCurrentDisplay = MainActivity.Container.ResolveKeyed<IBreakerCurrentDisplay>(device.TypeId);
			_disposables.Add(await _breakerCurrentDisplay.RegisterAsync(UpdateMaxCurrentPhase, device, CultureInfo.CurrentUICulture));
			_maxCurrentTextView.Text = _breakerCurrentDisplay.DisplayText;
			// Contact health is polled only when the feature is on and the device's TypeId differs
			// from Sentron3WL.TypeId. The channel is looked up by name and must also be an
			// IParameterSetItem to provide its label.
			if (_featureToggle.ContactHealth().IsActive && device.TypeId != Sentron3WL.TypeId)
			{
				var breakerContactHealth = channels.Get<IPollable>("BreakerContactHealth");
				// Errors on the stream are only logged. Under Rx rules an error ends the
				// subscription, so the value stops updating while the tab stays open.
				_disposables.Add(device.Runtime.WhenDataAvailable(new[] { breakerContactHealth }, TimeSpan.FromSeconds(1)).Subscribe(UpdateContactHealthValues, ex =>
				{
					_logger?.Error("Error while OnShowAsync ", ex);
				}));
				_contactHealthTextView.Text =
					((IParameterSetItem)breakerContactHealth).GetText();
			}

			_adapter.Show();
			_adapter.Show();

			_onGroupClickListener.InitDataAsync(Resources.Configuration.Locale.Language, Activity, device);
		}

		public virtual Task OnHideAsync()
		{
			// Setting _disposables to null is the flag the Update callbacks check, so values that
			// arrive after hiding are ignored.
			_adapter?.Hide();
			_disposables?.Dispose();
			_disposables = null;
			return Task.CompletedTask;
		}

		/// <summary>
		/// This is async void because it is passed as a callback. When UpdateChangedValuesAsync
		/// returns false, the device is treated as not found and the cockpit activity is closed.
		/// </summary>
		private async void UpdateBreakerState(ChangedValues values)
		{
			if (Activity == null || _disposables == null)
			{
				return;
			}


			if (await _breakerStatusDisplay.UpdateChangedValuesAsync(values))
			{
				Activity.RunOnUiThread(() =>
				{
					// The state image and text refresh only while the status row is visible. The
					// trip reason text and warning icon update every time.
					if (_breakerStatusLayout.Visibility == ViewStates.Visible)
					{
						_breakerStateImageView.SetImageResource(_breakerStatusDisplay.DisplayedBreakerState.GetStatusDrawableId(_breakerStatusDisplay.BreakerIsInFrame));
						_breakerStateTextView.Text = _breakerStatusDisplay.GetBreakerStateText(CultureInfo.CurrentUICulture);
					}

					_tripReasonTextView.Text = _breakerStatusDisplay.GetTripReasonText(CultureInfo.CurrentUICulture);
					_tripReasonImageView.SetImageResource(_breakerStatusDisplay.DisplayedBreakerState.GetWarningLevelId());
				});
			}
			else
			{
				HandleDeviceNotFoundError();
			}
		}

		private void HandleDeviceNotFoundError()
		{
			((CockpitsActivity)Activity).Finish();
			Snackbar.Make(MainActivity.Fab, GetString(Resource.String.InformationMessage_DeviceNotFound), Snackbar.LengthLong).Show();
		}

		private void UpdateMaxCurrentPhase(ChangedValues values)
		{

			if (Activity == null || _disposables == null)
			{
				return;
			}


			Activity.RunOnUiThread(() =>
			{

				// A new helper is built for each update. It derives the animation, Ir text, phase
				// name and maximum current text from the same values, so the four views stay
				// consistent.
				var helper = new CircleAnimationHelper(_maxCurrentPhaseCircleView, _breakerCurrentDisplay);
				var maxCurrentPhaseAnimation = helper.GetCircleViewAnimation(values);
				_maxCurrentPhaseCircleView.StartAnimation(maxCurrentPhaseAnimation);
				_maxCurrentPhaseIrView.TextFormatted = helper.MaxCurrentPhaseIr;
				_maxCurrentPhaseNameView.Text = helper.MaxCurrentPhaseName;
				_maxCurrentValueView.Text = helper.MaxCurrentValue;


			});
		}

		protected virtual Task<bool> IsBreakerStatusDisplayVisibleAsync(IDevice device)
		{
			return Task.FromResult(false);
		}

		private void UpdateContactHealthValues(ChangedValues values)
		{
			try
			{
				if (Activity == null || _disposables == null)
				{
					return;
				}

				Activity.RunOnUiThread(() =>
				{
					try
					{
						// Only the first channel is read, which matches the single channel
						// subscribed in OnShowAsync. A missing value shows "---".
						if (values.Values.HasValue(values.Channels.First()))
						{
							// A raw value above 1000 is forced into the catch: 1200 shows "not
							// supported" and 850 shows its display string. A raw value that
							// Convert.ToInt32 cannot convert also ends up as "not supported".
							if (Convert.ToInt32(values.Values.GetLocalValue(values.Channels.First()).RawValue) > 1000)
							{
								throw new ArgumentOutOfRangeException();
							}

							_contactHealthValueView.Text = values.Values.GetLocalValue(values.Channels.First()).ToDisplayString();
						}
						else
						{
							_contactHealthValueView.Text = "---";
						}
					}
					catch (Exception)
					{
						_contactHealthValueView.Text = "not supported";
					}
				});
			}
			catch (Exception e)
			{
				// Catches failures outside the UI lambda, for example when Activity changes
				// between the check and the call.
				_logger?.Error("Error while UpdateContactHealthValues ", e);
			}
		}

		#region Fields

		private string _title = "overview";

		private ImageView _breakerStateImageView;

		private TextView _breakerStateTextView;

		private ImageView _tripReasonImageView;

		private TextView _tripReasonTextView;

		private CircleView _maxCurrentPhaseCircleView;

		private TextView _maxCurrentPhaseIrView;

		private TextView _maxCurrentPhaseNameView;

		private TextView _maxCurrentValueView;

		private TextView _maxCurrentTextView;

		private TextView _contactHealthTextView;

		private TextView _contactHealthValueView;

		private LinearLayout _breakerStatusLayout;

		private FrameLayout _breakerStatusFrameLayout;

		private CompositeDisposable _disposables;

		private FeatureToggle _featureToggle;

		private IBreakerStatusDisplay _breakerStatusDisplay;

		private IBreakerCurrentDisplay _breakerCurrentDisplay;

		private OnGroupClickListener _onGroupClickListener;

		private DetailsCockpitItemAdapter _adapter;

		#endregion Fields
	}
}
