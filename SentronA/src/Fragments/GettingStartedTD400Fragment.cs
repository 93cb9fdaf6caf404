using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces connecting a TD400 over Bluetooth; its title and text come from the layout.
    /// </summary>
    public class GettingStartedTD400Fragment : Fragment
    {
        public static GettingStartedTD400Fragment NewInstance()
        {
            return new GettingStartedTD400Fragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_td400_fragment, container, false);
        }
    }
}
