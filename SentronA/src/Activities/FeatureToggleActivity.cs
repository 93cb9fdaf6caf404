/*
 * Shows one list screen: on creation it inflates the feature toggle layout and fills its list view
 * from a FeatureToggleListAdapter that is given this activity.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using SentronA.Adapter;

namespace SentronA.Activities
{
    /// <summary>
    /// SingleTop makes a launch while this activity is already on top reuse it instead of stacking
    /// a second copy.
    /// </summary>
    [Activity(Label = "FeatureToggleActivity", MainLauncher = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class FeatureToggleActivity: AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.feature_toggle_activity);
            var featureTogglelistAdapter = new FeatureToggleListAdapter(this);
            FindViewById<ListView>(Resource.Id.feature_toggle_list_view).Adapter = featureTogglelistAdapter;
        }
    }   
}
