using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Views;
using Application = Android.App.Application;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace SentronA.Activities
{
  [Activity(Label = "@string/sentron_about", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
  public class AboutActivity : AppCompatActivity
  {
    /// <summary>
    /// Extra key used both to read this screen's title and to hand a title id to the details
    /// screen.
    /// </summary>
    private const string TitleKey = "Title";

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      // The toolbar's up arrow arrives as the platform Home id; Finish closes this screen, and the
      // base call still runs afterwards.
      if (item.ItemId == Android.Resource.Id.Home)
      {
        Finish();
      }
      return base.OnOptionsItemSelected(item);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      // Defaults to 0 when the caller sent no title, and that value is passed unchanged to
      // SetTitle below.
      var titleId = Intent.GetIntExtra(TitleKey, 0);
      SetContentView(Resource.Layout.about);
      var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
      // SupportActionBar is only available once the toolbar is installed as the action bar, so the
      // calls after this one depend on this order.
      SetSupportActionBar(toolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetTitle(titleId);

      var licenceButton = FindViewById<LinearLayout>(Resource.Id.linearLicence);

      licenceButton.Click += (s, e) =>
                           {
                             ShowDetails(Resource.String.supported_devices);
                           };

      var privacyButton = FindViewById<LinearLayout>(Resource.Id.linearPrivacy);
      privacyButton.Click += (s, e) =>
                           {
                             ShowDetails(Resource.String.oss_licence);
                           };

      var whatsNewButton = FindViewById<LinearLayout>(Resource.Id.linearNewFeatures);
      whatsNewButton.Click += (s, e) =>
                            {
                              ShowDetails(Resource.String.whats_new);
                            };

      // Reads VersionName from the installed package info; for example, version name 2.1 is shown
      // as "V 2.1".
      var version = "V " + Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Application.Context.ApplicationContext.PackageName, 0).VersionName;

      FindViewById<TextView>(Resource.Id.textViewVersion).Text = version;

      var copyright = "© Example Industries, 2020";
      FindViewById<TextView>(Resource.Id.textViewCopyright).Text = copyright;
    }

    private void ShowDetails(int titleId)
    {
      var aboutDetailsIntent = new Intent(this, typeof(AboutDetailsActivity));
      // ReorderToFront brings an already running details activity to the top instead of stacking a
      // new instance.
      aboutDetailsIntent.SetFlags(ActivityFlags.ReorderToFront);
      aboutDetailsIntent.PutExtra(TitleKey, titleId);
      StartActivity(aboutDetailsIntent);
    }


  }
}
