/*
 * Hosts a device's details tab. The fragment's arguments bundle carries the project and object ids
 * as strings. View creation builds a DetailsCockpitItemAdapter and hands it, with the bundle and
 * MainActivity's container and project names, to an OnGroupClickListener that wires the list and
 * loads its data. The tab's show and hide callbacks then switch the adapter on and off.
 */
using Android.OS;
using Android.Views;
using Siemens.Automation.PMC.Core.Project;
using SentronA.Activities;
using SentronA.Adapter;
using SentronA._Helper;
using SentronA.ViewModels;
using System.Threading.Tasks;

namespace SentronA.Fragments
{
    /// <summary>
    /// Implements the <see cref="CockpitFragment" /> to display detailed information about a device's properties.
    /// </summary>
    public class DetailsCockpitFragment : CockpitFragment, IViewPagerTab
    {
        private DetailsCockpitItemAdapter _adapter;
        private string _title = "Details";

        public override string Title
        {
            get
            {
                return _title;
            }

            protected set
            {
                _title = value;
            }
        }

        public static DetailsCockpitFragment NewInstance(
            ObjectId projectObjectId,
            ObjectId objectId)
        {
            Bundle args = new Bundle();
            args.PutString("ProjectObjectId", projectObjectId.ToString());
            args.PutString("ObjectId", objectId.ToString());
            return new DetailsCockpitFragment() { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.details_cockpit_fragment, null);

            _adapter = new DetailsCockpitItemAdapter(
                   Activity);

            OnGroupClickListener listener = new OnGroupClickListener();

            // The listener returns the view to display, so the freshly inflated layout is replaced
            // by its result rather than returned directly.
            view = listener.DetailsListViewHanlder(
                savedInstanceState,
                Arguments,
                MainActivity.Container,
                MainActivity.DefaultProjectFileName,
                MainActivity.ProjectName,
                view,
                _adapter);
            // Data loading starts with the UI language code and is not awaited, so the view is
            // returned before the list is filled.
            listener.InitDataAsync(Resources.Configuration.Locale.Language, Activity, null);
            return view;
        }

        Task IViewPagerTab.OnShowAsync()
        {
            _adapter.Show();
            return Task.CompletedTask;
        }

        Task IViewPagerTab.OnHideAsync()
        {
            // The null-conditional lets a hide arrive before OnCreateView has built the adapter.
            _adapter?.Hide();
            return Task.CompletedTask;
        }
    }
}
