using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace SentronA.Fragments
{
    /// <summary>
    /// Onboarding page that introduces viewing and changing device parameters; its title and text come from the layout.
    /// </summary>
    public class GettingStartedParameterFragment : Fragment
    {
        public static GettingStartedParameterFragment NewInstance()
        {
            return new GettingStartedParameterFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.gettingstarted_parameter_fragment, container, false);
        }
    }
}
