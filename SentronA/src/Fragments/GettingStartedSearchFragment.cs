using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces the network search for devices; its title and text come from the layout.
    /// </summary>
    public class GettingStartedSearchFragment : Fragment
    {
        public static GettingStartedSearchFragment NewInstance()
        {
            return new GettingStartedSearchFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_search_fragment, container, false);
        }
    }
}
