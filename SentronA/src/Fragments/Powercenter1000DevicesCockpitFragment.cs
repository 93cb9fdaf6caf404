/*
 * Provides the devices tab of a Powercenter 1000 cockpit. Its visible effect is to show floating
 * action controls that live in the host activity's layout. OnCreateView inflates the tab layout
 * and makes the menu and its two add buttons visible, OnResume attaches their click handlers, and
 * OnDestroy hides the menu again. Showing and hiding the tab through IViewPagerTab does no work.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Clans.Fab;
using SentronA.Activities;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.Core.Project;
using SentronA.ViewModels;
using Siemens.Automation.PMC.App.Common;

namespace SentronA.Fragments
{
    class Powercenter1000DevicesCockpitFragment : CockpitFragment, IViewPagerTab
    {
        /// <summary>
        /// Backed by _title, which starts as the fixed string "devices".
        /// </summary>
        public override string Title { get { return _title; } protected set { _title = value; } }
        string _title = "devices";

        FloatingActionButton _endDeviceFB;
        FloatingActionButton _containerFB;
        FloatingActionMenu _fbMenu;

        public static Powercenter1000DevicesCockpitFragment NewInstance(ObjectId projectObjectId, ObjectId objectId)
        {
            var bundle = new Bundle();
            bundle.PutString("ProjectObjectId", projectObjectId.ToString());
            bundle.PutString("ObjectId", objectId.ToString());
            var fragment = new Powercenter1000DevicesCockpitFragment() { Arguments = bundle };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout is inflated with no parent view group and returned as the tab's root. The
            // base class's view result is not kept.
            View rootView = inflater.Inflate(Resource.Layout.fragment_pc1000_devices_cockpit, null);

            InitViews();
            return rootView;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Handlers are attached on every resume. The button fields come from InitViews, so
            // OnCreateView must have run first.
            _endDeviceFB.Click += OnEndDeviceFBClick;
            _containerFB.Click += OnContainerFBClick;
        }

        private void OnEndDeviceFBClick(object sender, EventArgs e)
        {
        }

        private void OnContainerFBClick(object sender, EventArgs e)
        {
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        private void InitViews()
        {
            // The controls are looked up in the host activity's view hierarchy, not in the
            // inflated tab layout. They must therefore exist in the activity's layout when this
            // view is created, because FindViewById returns null otherwise.
            _fbMenu = Activity.FindViewById<FloatingActionMenu>(Resource.Id.fb_menu_device_cockpit);
            _fbMenu.Visibility = ViewStates.Visible;

            _endDeviceFB = Activity.FindViewById<FloatingActionButton>(Resource.Id.fab_add_end_device);
            _endDeviceFB.Visibility = ViewStates.Visible;

            _containerFB = Activity.FindViewById<FloatingActionButton>(Resource.Id.fab_add_container);
            _containerFB.Visibility = ViewStates.Visible;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Hiding the menu undoes the visibility that InitViews set on the activity-level menu
            // once the fragment is destroyed.
            _fbMenu.Visibility = ViewStates.Gone;
        }

        public Task OnHideAsync()
        {
            return Task.CompletedTask;
        }

        
        public Task OnShowAsync()
        {
            return Task.CompletedTask;
        }
    }
}
