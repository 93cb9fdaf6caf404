using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces adding devices to the project; its title and text come from the layout.
    /// </summary>
    public class GettingStartedAddFragment : Fragment
    {
        public static GettingStartedAddFragment NewInstance()
        {
            return new GettingStartedAddFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_add_fragment, container, false);
        }
    }
}
