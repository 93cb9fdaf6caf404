/*
 * Base for activities that supply a layout id: OnCreate inflates that layout and, if it contains a
 * view with the toolbar id, installs it as the action bar with an up arrow.
 */
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Views;
using RelativeLayout = Android.Widget.RelativeLayout;
using Android.Content;
using AndroidX.AppCompat.Widget;

namespace SentronA.Activities
{
    public abstract class BaseActivity : AppCompatActivity
    {
        protected abstract int LayoutResource { get; }

        public Toolbar Toolbar { get; set; }

        /// <summary>
        /// Write-only; only usable after OnCreate, because Toolbar is null before then or when the
        /// layout has no toolbar.
        /// </summary>
        protected int ActionBarIcon
        {
            set { Toolbar.SetNavigationIcon(value); }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(LayoutResource);
            Toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (Toolbar != null)
            {
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }
        }
    }
}
