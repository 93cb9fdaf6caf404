using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces importing project files; its title and text come from the layout.
    /// </summary>
    public class GettingStartedImportFragment : Fragment
    {
        public static GettingStartedImportFragment NewInstance()
        {
            return new GettingStartedImportFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_import_fragment, container, false);
        }
    }
}
