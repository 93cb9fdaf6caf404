/*
 * Shows details for one breaker behind a COMx00 device. OnCreate parses the device type, IP
 * address and breaker address from the extras set by QuickInstallationBreakerActivity, sets up a
 * toolbar with an up arrow, and hosts a QuickInstallationBreakerDetailsFragment.
 */
using System;
using System.Net;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using SentronA.Fragments;
using Fragment = AndroidX.Fragment.App.Fragment;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;

namespace SentronA.Activities
{
    [Activity(MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
    public class QuickInstallationBreakerDetailsActivity : AppCompatActivity
    {
        #region Methods

        #region Protected

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var typeIdCOMx00 = TypeId.Parse(Intent.GetStringExtra("TypeIdCOMx00"));
            var ipAddress = IPAddress.Parse(Intent.GetStringExtra("IpAddress"));
            // The address arrives as text from byte.ToString, so it fits 0 to 255. byte.Parse
            // throws on a missing, empty or out-of-range value such as "300".
            var breakerAddress = byte.Parse(Intent.GetStringExtra("BreakerAddress"));
            var breakerComModuleOrderNumber = Intent.GetStringExtra("BreakerComModuleOrderNumber");
            var breakerComModuleSerialNumber = Intent.GetStringExtra("BreakerComModuleSerialNumber");
            SetContentView(Resource.Layout.ContainerActivity);
            var toolbar = FindViewById<Toolbar>(Resource.Id.ToolbarId);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = "Details";
            var fragment = QuickInstallationBreakerDetailsFragment.NewInstance(typeIdCOMx00, ipAddress, breakerAddress, breakerComModuleOrderNumber, breakerComModuleSerialNumber);
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.ContentFrameId, fragment).Commit();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Finishing returns to the activity below this one in the back stack, normally the
                // breaker list that started it. The base handler still runs, and its result is
                // returned.
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

        #endregion

        #endregion
    }
}
