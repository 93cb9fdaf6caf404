/*
 * Extends the breaker overview cockpit with a contact-health percentage and a remaining-lifetime
 * indicator. Each time the tab is shown, a fresh BreakerHealthData is created and
 * UpdateContactHealthValues is subscribed to its update event. A BreakerHealthConnectionHandler
 * then polls the device into that object, and the health section's visibility follows IsSupported
 * once polling has started. Update events are moved to the UI thread before views are written, and
 * hiding the tab removes the subscription.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.ConnectionHandlers;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Models;

namespace SentronA.Fragments
{
    public class OverviewCockpitFragment3VA : BreakerOverviewCockpitFragment
    {
        private BreakerHealthData _breakerHealthData = null;
        private ProgressBar _healthProgressBar;
        private TextView _healthProgressText;
        private TextView _remainingLifeTime;
        private ImageView _remainingLifeTimeIndicator;
        private View _healthIndicatorLayout;

        public static OverviewCockpitFragment3VA NewInstance(ObjectId projectObjectId, ObjectId objectId)
        {
            var bundle = new Bundle();
            bundle.PutString("ProjectObjectId", projectObjectId.ToString());
            bundle.PutString("ObjectId", objectId.ToString());
            OverviewCockpitFragment3VA fragment = new OverviewCockpitFragment3VA() { Arguments = bundle };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View contentView = base.OnCreateView(inflater, container, savedInstanceState);

            _healthIndicatorLayout = contentView.FindViewById(Resource.Id.health_indicator_layout);
            _remainingLifeTimeIndicator = contentView.FindViewById<ImageView>(Resource.Id.remaining_lifetime_indicator);
            _remainingLifeTime = contentView.FindViewById<TextView>(Resource.Id.remaining_lifetime);
            _healthProgressBar = contentView.FindViewById<ProgressBar>(Resource.Id.contact_health_progress);
            _healthProgressText = contentView.FindViewById<TextView>(Resource.Id.contact_health_data);

            return contentView;
        }

        public override async Task OnShowAsync()
        {
            base.OnShowAsync();
            // InitBreakerHealthData must run before StartPollingAsync, because polling subscribes
            // to and fills the object it creates.
            InitBreakerHealthData();
            var device = await GetDeviceAsync(false);
            await StartPollingAsync(device);
        }

        public override Task OnHideAsync()
        {
            base.OnHideAsync();
            // Each show creates a new data object and subscribes again, so removing the handler
            // here stops a hidden tab from getting updates from the object it last used.
            _breakerHealthData.OnBreakerHealthDataUpdated -= UpdateContactHealthValues;
            return Task.CompletedTask;
        }

        public void InitBreakerHealthData()
        {
            _breakerHealthData = new BreakerHealthData();
            _breakerHealthData.InitDataAsync();
        }

        public async Task StartPollingAsync(IDevice device)
        {
            _breakerHealthData.OnBreakerHealthDataUpdated += UpdateContactHealthValues;
            await new BreakerHealthConnectionHandler(device, _breakerHealthData).StartPollingAsync();

            // Set only after the handler's StartPollingAsync has been awaited, so the visibility
            // reflects IsSupported as known at that point.
            _healthIndicatorLayout.Visibility = _breakerHealthData.IsSupported.ToViewState();
        }

        private void UpdateContactHealthValues(object sender, EventArgs eventArgs)
        {
            // Updates can arrive after the fragment is detached. Without an Activity there is no
            // UI thread or resources to use, so the update is dropped.
            if (Activity == null)
            {
                return;
            }

            Activity.RunOnUiThread(() =>
            {
                // The value is formatted with the invariant culture before GetConvertedString, so
                // 87.5 becomes "87.5%". Convert.ToInt32 rounds a fractional value to the nearest
                // integer, with halves going to the even one, so 86.5 sets the bar to 86.
                _healthProgressText.Text = (_breakerHealthData.HealthIndicator.ToString(CultureInfo.InvariantCulture) + "%").GetConvertedString();
                _healthProgressBar.SetProgress(Convert.ToInt32(_breakerHealthData.HealthIndicator), false);
                // Colour coding: Reserve is yellow, Months is orange and Weeks is red. Any other
                // value shows the "good" text in green.
                if (_breakerHealthData.RemainingLifetime == RemainingLifetime.Reserve)
                {
                    _remainingLifeTime.Text = Activity.GetString(Resource.String.overview_reserve);
                    _remainingLifeTimeIndicator.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.snt_yellow));
                }
                else if (_breakerHealthData.RemainingLifetime == RemainingLifetime.Months)
                {
                    // Below one month only the years are shown, so Years 2 with Months 0 gives the
                    // years plural alone. Otherwise both plural strings fill the overview_months
                    // format. Each GetQuantityString call passes the count twice: once to pick the
                    // plural form and once as its format argument.
                    if(_breakerHealthData.Months < 1)
                    {
                        _remainingLifeTime.Text = Activity.Resources.GetQuantityString(Resource.Plurals.overview_years_plurals, _breakerHealthData.Years, _breakerHealthData.Years);
                    }
                    else
                    {
                        string remainingYear = Activity.Resources.GetQuantityString(Resource.Plurals.overview_years_plurals, _breakerHealthData.Years, _breakerHealthData.Years);
                        string remainingMonth = Activity.Resources.GetQuantityString(Resource.Plurals.overview_months_plurals, _breakerHealthData.Months, _breakerHealthData.Months);
                        _remainingLifeTime.Text = Activity.GetString(Resource.String.overview_months, remainingYear, remainingMonth);
                    }
                    _remainingLifeTimeIndicator.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.snt_orange)); 
                }
                else if (_breakerHealthData.RemainingLifetime == RemainingLifetime.Weeks)
                {
                    _remainingLifeTime.Text = Activity.Resources.GetQuantityString(Resource.Plurals.overview_weeks_plurals, _breakerHealthData.Weeks, _breakerHealthData.Weeks);
                    _remainingLifeTimeIndicator.SetBackgroundColor(Activity.Resources.GetColor(Resource.Color.snt_red));
                }
                else
                {
                    _remainingLifeTime.Text = Activity.GetString(Resource.String.overview_good);
                    _remainingLifeTimeIndicator.SetBackgroundColor(Android.Graphics.Color.Green);
                }
            });
        }

        protected override async Task<bool> IsBreakerStatusDisplayVisibleAsync(IDevice device)
        {
            // The breaker status display is shown only when the device communicates over Bluetooth
            // and its type id matches Sentron3VA. If either condition fails, the result is false.
            return await device.GetComInterfaceAsync() is IBluetoothComInterface && device.TypeId == Sentron3VA.TypeId;
        }
    }
}
