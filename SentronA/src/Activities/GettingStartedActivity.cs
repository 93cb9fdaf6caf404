/*
 * Chooses which onboarding pages to show and presents them in a swipeable pager with a dot
 * indicator. It compares the version code and counter stored in the "GettingStartedinfo"
 * preferences with the installed package's version code. Based on that, it asks
 * GettingStartedHelper for either every page or only the changed pages from onboardingdata.json,
 * and hands the list to GettingStartedAdapter. A skip label opens MainActivity and closes this
 * screen, and a runtime language change restarts it.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Tabs;
using AndroidX.ViewPager.Widget;
using SupportFragment = AndroidX.Fragment.App.Fragment; 
using SentronA.Adapter;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.App.Common;
using System;

namespace SentronA.Activities
{
    [Activity(MainLauncher = false, Icon = "@drawable/icon",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GettingStartedActivity : AppCompatActivity
    {

        /// <summary>
        /// The preferences come from the application context, so this field is ready before
        /// OnCreate runs.
        /// </summary>
        readonly ISharedPreferences _pref = global::Android.App.Application.Context.GetSharedPreferences("GettingStartedinfo", FileCreationMode.Private);
        long _currentVersionCode;
        string _currentLocale;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Kept so OnConfigurationChanged can tell whether the language really changed. Locale
            // changes are declared in ConfigurationChanges, so Android calls that method instead
            // of recreating the activity.
            _currentLocale = Resources.Configuration.Locale.DisplayName;
            SetContentView(Resource.Layout.gettingstruct_layout);
            
            var versionCode = _pref.GetLong("VersionCode", 0);
            var gettingStartedCount = _pref.GetString("GettingStarted", "0");
            _currentVersionCode = Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionCode;

            Stream jsonStream = this.Assets.Open("onboardingdata.json");
            List<string> onboardingList = new List<string>();
            // Example: with no stored values, versionCode is 0 and the counter is "0", giving the
            // "all" pages. Stored version 3 with installed version 4 gives the "change" pages.
            // Equal versions leave the list empty.
            if (versionCode == 0 && gettingStartedCount == "0")
            {
                onboardingList = GettingStartedHelper.PopulateOnboardingList("all", jsonStream).ToList();
            }
            else if (versionCode < _currentVersionCode)
            {
                onboardingList = GettingStartedHelper.PopulateOnboardingList("change", jsonStream).ToList();
            }

            var viewPager = FindViewById<ViewPager>(Resource.Id.onboarding_pager);
            viewPager.Adapter = new GettingStartedAdapter(this.SupportFragmentManager, onboardingList);

            var indicator = FindViewById<TabLayout>(Resource.Id.tabPagerIndicator);
            // Passing true lets the indicator rebuild its tabs when the adapter's data changes.
            indicator.SetupWithViewPager(viewPager, true);

            FindViewById<TextView>(Resource.Id.gettingstarted_skip).Click += delegate ( object sender, EventArgs e )
              {
                  StartActivity(new Intent(global::Android.App.Application.Context, typeof(MainActivity)));
                  Finish();
              };
        }

        public override void OnConfigurationChanged ( Android.Content.Res.Configuration newConfig )
        {
            base.OnConfigurationChanged ( newConfig );
            // Finishing and starting the same Intent relaunches the screen so its texts are
            // rebuilt in the new language.
            if ( newConfig.Locale.DisplayName != _currentLocale )
            {
                Finish ();
                StartActivity ( Intent );
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
