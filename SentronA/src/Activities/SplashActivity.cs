/*
 * Launcher splash that decides on every resume whether to open the getting-started flow or the
 * main screen. It compares the version code saved in shared preferences with the installed build's
 * code. No saved code, or an older one when the onboarding data holds "change" entries, leads to
 * getting started.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Siemens.Automation.PMC.App.Common;
using System.Linq;
using Android.Runtime;

namespace SentronA.Activities
{
  /// <summary>
  /// NoHistory keeps the splash out of the back stack, so pressing back on the next screen does not
  /// return here.
  /// </summary>
  [Activity(MainLauncher = true, NoHistory = true, Theme = "@style/MyTheme.Splash", Icon = "@drawable/icon", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
  public class SplashActivity : Activity
  {
    protected override void OnCreate(Bundle savedInstanceState)
    {
          base.OnCreate(savedInstanceState);
          SetContentView(Resource.Layout.SplashScreen);
    }

    protected override void OnResume()
    {
      base.OnResume();
      View layout = FindViewById(Resource.Id.splash_layout);

      ISharedPreferences pref = Application.Context.GetSharedPreferences("GettingStartedinfo", FileCreationMode.Private);
      // Defaults to 0 when nothing was ever saved, which is treated as a first run.
      long versionFromPref = pref.GetLong("VersionCode", 0);
      long versionFromBuild = Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionCode;

      if (versionFromPref == 0)
      {
          GotoGettingStarted(layout);
          return;
      }

      var dataSet = GettingStartedHelper.PopulateOnboardingList("change", Assets.Open("onboardingdata.json"));
      // For example, stored 5, build 6 and a non-empty change list open getting started, while an
      // empty list goes straight to the main screen.
      if (versionFromPref < versionFromBuild && dataSet.Any())
      {
          GotoGettingStarted(layout);
          return;
      }

      this.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
    }

    private void GotoGettingStarted(View layout)
    {
      // Posts the start to the layout's message queue with a 100 ms delay.
      layout.PostDelayed(() =>
      {
        this.StartActivity(new Intent(Application.Context, typeof(GettingStartedActivity)));
      } , 100);
    }
  }
}
