using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces sharing the project; its title and text come from the layout.
    /// </summary>
    public class GettingStartedShareFragment : Fragment
    {
        public static GettingStartedShareFragment NewInstance()
        {
            return new GettingStartedShareFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_share_fragment, container, false);
        }
    }
}
