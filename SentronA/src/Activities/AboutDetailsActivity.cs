/*
 * Shows a bundled HTML document in a WebView, chosen by a string resource id passed in the Intent.
 * OnCreate maps that id through GetFileName to an asset file name with a language suffix and loads
 * it. It then sets the same id as the toolbar title, with an up button that OnOptionsItemSelected
 * handles by finishing the activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Views;
using Android.Webkit;

namespace SentronA.Activities
{
  [Activity(Label = "@string/sentron_about", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
  public class AboutDetailsActivity : AppCompatActivity
  {
    /// <summary>
    /// Intent extra that callers set to a string resource id. It selects the document and is also
    /// the toolbar title.
    /// </summary>
    private const string TitleKey = "Title";

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      // The up arrow enabled in OnCreate arrives as this id and closes the screen; the base
      // handler still runs afterwards.
      if (item.ItemId == Android.Resource.Id.Home)
      {
        Finish();
      }
      return base.OnOptionsItemSelected(item);
    }

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);

      SetContentView(Resource.Layout.about_details);


      // A missing extra gives 0, which matches no branch in GetFileName.
      var titleId = Intent.GetIntExtra(TitleKey, 0);
      var fileName = GetFileName(titleId);
      var webview = FindViewById<WebView>(Resource.Id.webview);

      // An unmatched title id yields an empty file name, so the asset folder root itself is
      // loaded.
      webview.LoadUrl("file:///android_asset/" + fileName);

      var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
      // SupportActionBar refers to this toolbar only after this call, so the calls below depend on
      // it.
      SetSupportActionBar(toolbar);
      SupportActionBar.SetDisplayHomeAsUpEnabled(true);
      SupportActionBar.SetHomeButtonEnabled(true);
      SupportActionBar.SetTitle(titleId);

    }

    private string GetFileName(int titleId)
    {
     
      // Only English and German documents exist; any other language falls back to English, e.g.
      // "fr" gives "imprint_en.htm".
      var language = Resources.Configuration.Locale.Language;

      // The test ignores case, but the value keeps its original casing in the file name.
      if(language.ToLower() != "en" && language.ToLower() != "de")
      {
        language = "en";
      }

      // Two resource ids lead to each document; for example, either id here gives
      // "privacy_policy_de.htm" on a German device.
      if (titleId == Resource.String.privacy_policy || titleId == Resource.String.menu_main_link_dataprotection)
      {
            return "privacy_policy_" + language + ".htm";
      }
      if (titleId == Resource.String.sentron_a_terms_of_use || titleId == Resource.String.menu_main_link_suggestion)
      {
        return "terms_of_use_" + language +".htm";
      }
      if (titleId == Resource.String.imprint || titleId == Resource.String.menu_main_link_legal_notice)
      {
        return "imprint_" +language + ".htm";
      }
      // The licence document has a single version, with no language suffix.
      if (titleId == Resource.String.oss_licence)
      {
        return "oss_licenses.htm";
      }
      if (titleId == Resource.String.supported_devices)
      {
        return "supported_devices_" + language + ".htm";
      }
      if (titleId == Resource.String.whats_new)
      {
        return "what_is_new_" + language + ".htm";
      }

      return string.Empty;
    }
  }
}
