/*
 * Shows one event message in detail. OnCreate reads the severity, timestamp, message text and
 * detail list from the launching Intent, sets up the toolbar with an up arrow, and hosts a
 * MessagesCockpitDetailsFragment built from those values.
 */
using System;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using SentronA.Fragments;
using Siemens.Automation.PMC.Core.Com;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace SentronA.Activities
{
    [Activity(MainLauncher = false, LaunchMode = LaunchMode.SingleTop)]
    public class MessagesCockpitDetailsActivity : AppCompatActivity
    {
        #region Methods

        #region Protected

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The Severity extra must be the exact name or number of an EventSeverity member. A
            // missing extra gives null, and Enum.Parse throws for null and for an unknown name
            // alike.
            var severity = (EventSeverity)Enum.Parse(typeof(EventSeverity), Intent.GetStringExtra("Severity"));
            var timestamp = Intent.GetStringExtra("Timestamp");
            var message = Intent.GetStringExtra("Message");
            var details = Intent.GetStringArrayListExtra("Details");
            SetContentView(Resource.Layout.ContainerActivity);
            var toolbar = FindViewById<Toolbar>(Resource.Id.ToolbarId);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.FragmentHeaderMessages);
            var fragment = MessagesCockpitDetailsFragment.NewInstance(severity, timestamp, message, details);
            // This activity does not declare ConfigurationChanges, so a rotation recreates it.
            // OnCreate then runs again and replaces the fragment with a fresh one built from the
            // same extras.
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
