/*
 * Shows the network settings of one discovered device during quick installation. NewIntent turns
 * an ethernet-interface tuple into string extras. OnCreate copies those strings unchanged into a
 * new Bundle under the same keys and hands it to QuickInstallationDetailsFragment. No value is
 * parsed here, so malformed or missing extras pass straight to the fragment.
 */
using System;
using System.Net;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using SentronA.Fragments;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace SentronA.Activities
{
    [Activity(Label = "Sentron - Quick Installation Details", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
    public class QuickInstallationDetailsActivity : AppCompatActivity
    {
        #region Methods

        #region Public

        /// <summary>
        /// Every tuple member except plantIdentifier is turned into text with ToString, so a null
        /// address or device type throws NullReferenceException here. plantIdentifier is stored as
        /// it is and may be null.
        /// </summary>
        public static Intent NewIntent(Context context, (MacAddress macAddress, IPAddress ipAddress, IPAddress netmask, IPAddress gateway, string plantIdentifier, TypeId deviceType) ethernetInterface)
        {
            var intent = new Intent(context, typeof(QuickInstallationDetailsActivity));
            // With ReorderToFront, an instance already in the task is brought forward rather than
            // recreated, and OnCreate does not run again to read these extras.
            intent.SetFlags(ActivityFlags.ReorderToFront);
            intent.PutExtra("MacAddress", ethernetInterface.macAddress.ToString());
            intent.PutExtra("IPAddress", ethernetInterface.ipAddress.ToString());
            intent.PutExtra("Netmask", ethernetInterface.netmask.ToString());
            intent.PutExtra("Gateway", ethernetInterface.gateway.ToString());
            intent.PutExtra("PlantIdentifier", ethernetInterface.plantIdentifier);
            intent.PutExtra("DeviceType", ethernetInterface.deviceType.ToString());
            return intent;
        }

        #endregion

        #region Protected

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ContainerActivity);
            var toolbar = FindViewById<Toolbar>(Resource.Id.ToolbarId);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.DiscoveryDetailsFormTitle);
            // The bundle keys mirror the extra keys one for one, including "IPAddress" in this
            // casing. A key renamed in NewIntent must also be renamed here, because GetStringExtra
            // returns null for a key it does not find.
            var bundle1 = new Bundle();
            bundle1.PutString("MacAddress", Intent.GetStringExtra("MacAddress"));
            bundle1.PutString("IPAddress", Intent.GetStringExtra("IPAddress"));
            bundle1.PutString("Netmask", Intent.GetStringExtra("Netmask"));
            bundle1.PutString("Gateway", Intent.GetStringExtra("Gateway"));
            bundle1.PutString("PlantIdentifier", Intent.GetStringExtra("PlantIdentifier"));
            bundle1.PutString("DeviceType", Intent.GetStringExtra("DeviceType"));
            var fragment = QuickInstallationDetailsFragment.NewInstance(bundle1);
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.ContentFrameId, fragment).Commit();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }

        #endregion

        #endregion
    }
}
