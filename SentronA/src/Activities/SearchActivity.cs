/*
 * Hosts the quick installation device search for the parent object named in the launching intent,
 * with a toolbar offering up navigation. A QuickInstallationFragment fills the container and
 * reports back through ICallback. Picking an ethernet interface opens the details screen. The
 * navigate action opens the breaker screen for a result with request code 2. An Ok result there is
 * passed straight back to this activity's caller, which closes this screen.
 */
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.OS;
using SentronA.Fragments;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Android.Widget;
using System;
using System.Net;
using Siemens.Automation.PMC.App.Common;

namespace SentronA.Activities
{
    /// <summary>
    /// Activity for search screen
    /// </summary>
    [Activity(Label = "@string/device"
        , MainLauncher = false
        , LaunchMode = Android.Content.PM.LaunchMode.SingleTop
        , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class SearchActivity : AppCompatActivity, QuickInstallationFragment.ICallback
    {
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only code 2, the one OnNavToClick uses, is handled; other codes are just logged. A
            // non-Ok breaker result leaves this screen open.
            switch (requestCode)
            {
                case 2:
                    {
                        if (resultCode == Result.Ok)
                        {
                            SetResult(Result.Ok, data);
                            Finish();
                        }

                        break;
                    }
                default:
                    {
                        Console.WriteLine("Unhandled option : " + requestCode);
                        break;
                    }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The up arrow enabled in OnCreate arrives as Android.Resource.Id.Home and closes
                // the screen; the base handler still runs for every item.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        private ObjectId _parentObjectId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
           
            // The launching intent must carry a "ParentObjectId" string extra in the form
            // ObjectId.Parse expects.
            _parentObjectId = ObjectId.Parse(Intent.GetStringExtra("ParentObjectId"));
            
            SetContentView(Resource.Layout.activity_search);
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.quick_installation_device);
            
            var fragment = QuickInstallationFragment.NewInstance(_parentObjectId);
            // Replace swaps out any fragment already in the container.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.profinet_shared_searchdevfrag_layout, fragment).Commit();
        }

        /// <summary>
        /// The tuple holds the found device's network settings, name and type, and is passed
        /// unchanged to the details activity's intent factory.
        /// </summary>
        void QuickInstallationFragment.ICallback.OnListItemClick((MacAddress mac,IPAddress ip,IPAddress subnetMask,IPAddress gateway, string deviceName, TypeId typeId) ethernetInterface)
        {
            StartActivity(QuickInstallationDetailsActivity.NewIntent(this, ethernetInterface));
        }

        void QuickInstallationFragment.ICallback.OnNavToClick(ObjectId parentObjectId, QuickInstallationItem item)
        {
            // Request code 2 ties the breaker result to the case in OnActivityResult.
            StartActivityForResult(QuickInstallationBreakerActivity.NewIntent(this ,parentObjectId, item ),2);
        }
    }
}
