// Stand-in for the Android platform API: the AndroidX libraries the app uses (AppCompat, Fragment,
// ViewPager, SwipeRefreshLayout, DrawerLayout, CardView, Core). Written from the app's callers.
// Each namespace block has its own usings: the AndroidX namespaces are named like their classes.
using System;

namespace AndroidX.Fragment.App
{
    using System.Collections.Generic;
    using System.Linq;
    using Android.App;
    using Android.Content;
    using Android.Content.Res;
    using Android.OS;
    using Android.Views;
    using AndroidX.ViewPager.Widget;
    using Stubs.Platform;

    /// <summary>Lives in a container view of its activity (or in a pager, or as a dialog) and follows
    /// the activity's lifecycle while added.</summary>
    public class Fragment : Java.Lang.Object
    {
        internal FragmentManager Manager;
        internal int ContainerId;
        bool _hasOptionsMenu, _resumed, _stopped;

        public FragmentActivity Activity { get; internal set; }
        public Bundle Arguments { get; set; }
        public Context Context => Activity;
        public FragmentManager FragmentManager => Manager;
        public bool IsAdded => Manager != null;
        public Resources Resources => Resources.Instance;
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }
        public View View { get; internal set; }

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set { _hasOptionsMenu = value; if (IsAdded) Activity.InvalidateMenu(); }
        }

        public string GetString(int resId) => ResourceFiles.String(resId);
        public string GetText(int resId) => ResourceFiles.String(resId);
        public void SetTargetFragment(Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        internal void DoResume() { if (_resumed) return; _resumed = true; _stopped = false; OnResume(); }
        internal void DoPause() { if (!_resumed) return; _resumed = false; OnPause(); }

        internal void DoStop(Bundle state)
        {
            DoPause();
            if (_stopped) return;
            OnSaveInstanceState(state);
            _stopped = true;
            OnStop();
        }

        internal void DoDestroy()
        {
            DoPause();
            if (!_stopped) { _stopped = true; OnStop(); }
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            OnDestroy();
            Manager = null;
            Activity = null;
        }
    }

    /// <summary>Shown as a dialog whose view is the fragment's own; backing out dismisses it.</summary>
    public class DialogFragment : Fragment
    {
        Dialog _dialog;

        public void Show(FragmentManager manager, string tag)
        {
            manager.Add(this, 0, null);
            _dialog = new Dialog(Activity) { CustomView = View, OnCancel = Dismiss };
            _dialog.Show();
        }

        public void Dismiss()
        {
            _dialog?.Dismiss();
            _dialog = null;
            Manager?.Remove(this);
        }
    }

    public class FragmentActivity : Activity
    {
        public FragmentActivity() => SupportFragmentManager = new FragmentManager(this);
        public FragmentManager SupportFragmentManager { get; }
        internal override IEnumerable<Fragment> Fragments => SupportFragmentManager.Added.ToList();
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Activity;
        internal readonly List<Fragment> Added = new();
        internal FragmentManager(FragmentActivity activity) => Activity = activity;

        public IList<Fragment> Fragments => Added.ToList();
        public FragmentTransaction BeginTransaction() => new(this);
        public Fragment FindFragmentById(int id) => Added.LastOrDefault(f => f.ContainerId == id && id != 0);

        internal void Add(Fragment fragment, int containerId, ViewGroup container)
        {
            fragment.Manager = this;
            fragment.Activity = Activity;
            fragment.ContainerId = containerId;
            Added.Add(fragment);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(Activity.LayoutInflater, container, null);
            if (fragment.View != null) container?.AddView(fragment.View);
            fragment.OnActivityCreated(null);
            if (Activity.State == ActivityState.Resumed) fragment.DoResume();
            if (fragment.HasOptionsMenu) Activity.InvalidateMenu();
        }

        internal void Remove(Fragment fragment)
        {
            if (!Added.Remove(fragment)) return;
            bool menu = fragment.HasOptionsMenu;
            fragment.DoDestroy();
            if (menu) Activity.InvalidateMenu();
        }
    }

    /// <summary>Runs on the UI thread after Commit, as on the device.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _steps = new();
        internal FragmentTransaction(FragmentManager manager) => _manager = manager;

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _steps.Add(() =>
            {
                foreach (var old in _manager.Added.Where(f => f.ContainerId == containerViewId).ToList()) _manager.Remove(old);
                _manager.Add(fragment, containerViewId, _manager.Activity.FindViewById(containerViewId) as ViewGroup);
            });
            return this;
        }

        public int Commit()
        {
            AndroidRuntime.Post(() => { if (_manager.Activity.State != ActivityState.Destroyed) _steps.ForEach(s => s()); });
            return 0;
        }
    }

    /// <summary>Each page is a fragment added to the pager.</summary>
    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager _manager;
        protected FragmentPagerAdapter(FragmentManager fm) => _manager = fm;

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (fragment != null) _manager.Add(fragment, container.Id, container);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => _manager.Remove((Fragment)@object);
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => @object is Fragment f && f.View == view;
        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    using System.Collections.Generic;
    using Android.Content;
    using Android.Views;
    using Java.Lang;
    using Stubs.Platform;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual ICharSequence GetPageTitleFormatted(int position) => null;
    }

    /// <summary>Instantiates every page of its adapter (on the UI thread, after the adapter is set);
    /// CurrentItem is the page shown.</summary>
    public class ViewPager : ViewGroup
    {
        PagerAdapter _adapter;
        readonly List<Java.Lang.Object> _items = new();
        int _current;

        public ViewPager(Context context) : base(context) { }
        public int OffscreenPageLimit { get; set; }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                for (int i = 0; i < _items.Count; i++) _adapter.DestroyItem(this, i, _items[i]);
                _items.Clear();
                _current = 0;
                _adapter = value;
                var adapter = value;
                AndroidRuntime.Post(() =>
                {
                    if (_adapter != adapter || adapter == null) return;
                    for (int i = 0; i < adapter.Count; i++) _items.Add(adapter.InstantiateItem(this, i));
                    if (_items.Count > 0) adapter.SetPrimaryItem(this, _current, _items[_current]);
                });
            }
        }

        /// <summary>The page shown; setting it is the user swiping there.</summary>
        public int CurrentItem
        {
            get => _current;
            set
            {
                if (value == _current || value < 0 || value >= _items.Count) return;
                _current = value;
                _adapter.SetPrimaryItem(this, value, _items[value]);
            }
        }

        /// <summary>The view of the page shown.</summary>
        public View CurrentPageView
        {
            get
            {
                if (_current >= _items.Count) return null;
                for (int i = 0; i < ChildCount; i++) if (_adapter.IsViewFromObject(GetChildAt(i), _items[_current])) return GetChildAt(i);
                return null;
            }
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    using Android.Content;
    using Android.Views;

    public class SwipeRefreshLayout : ViewGroup
    {
        IOnRefreshListener _listener;
        public SwipeRefreshLayout(Context context) : base(context) { }
        public bool Refreshing { get; set; }
        public void SetOnRefreshListener(IOnRefreshListener listener) => _listener = listener;

        /// <summary>The user pulls to refresh.</summary>
        public bool PerformRefresh()
        {
            if (!Enabled || !IsShown || _listener == null) return false;
            Refreshing = true;
            _listener.OnRefresh();
            return true;
        }

        public interface IOnRefreshListener { void OnRefresh(); }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    using System.Linq;
    using Android.Content;
    using Android.Views;

    /// <summary>The children after the first (the content) are the drawer, invisible while it is closed.</summary>
    public class DrawerLayout : ViewGroup
    {
        bool _open;
        public DrawerLayout(Context context) : base(context) { }
        public void AddDrawerListener(IDrawerListener listener) { }
        public void CloseDrawers() => Open(false);
        public bool IsDrawerOpen(int gravity) => _open;
        public void OpenDrawer(int gravity) => Open(true);
        public override void AddView(View child) { base.AddView(child); Open(_open); }

        void Open(bool open)
        {
            _open = open;
            foreach (var drawer in Children.Skip(1)) drawer.Visibility = open ? ViewStates.Visible : ViewStates.Invisible;
        }

        public interface IDrawerListener { }
    }
}

namespace AndroidX.CardView.Widget
{
    using Android.Content;
    using Android.Widget;

    public class CardView : FrameLayout { public CardView(Context context) : base(context) { } }
}

namespace AndroidX.AppCompat.App
{
    using Android.App;
    using Android.Content;
    using Android.Graphics.Drawables;
    using AndroidX.DrawerLayout.Widget;
    using AndroidX.Fragment.App;
    using Stubs.Platform;
    using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

    /// <summary>The activity's title bar; Title starts as the activity's label.</summary>
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar(string title) => Title = title;
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public void SetTitle(int resId) => Title = ResourceFiles.String(resId);
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(Drawable indicator) { }
    }

    public class AppCompatActivity : FragmentActivity
    {
        ActionBar _bar;
        public ActionBar SupportActionBar => _bar ??= new ActionBar(Label);
        public void SetSupportActionBar(Toolbar toolbar) => _bar = new ActionBar(Label);
    }

    public class AppCompatDialogFragment : DialogFragment { }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }
        public void SyncState() { }
    }

    public class AlertDialog : Dialog
    {
        protected internal AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly AlertParams _p = new();
            public Builder(Context context) => _context = context;

            public AlertDialog Create() => _p.Apply(new AlertDialog(_context));
            public Builder SetTitle(string title) { _p.Title = title; return this; }
            public Builder SetTitle(int titleId) { _p.Title = ResourceFiles.String(titleId); return this; }
            public Builder SetMessage(string message) { _p.Message = message; return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetCancelable(bool cancelable) { _p.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _p.Button(-1, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _p.Button(-2, text, handler); return this; }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    using Android.Content;
    using Android.Views;
    using Android.Widget;

    public class AppCompatSpinner : Spinner { public AppCompatSpinner(Context context) : base(context) { } }

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public int PopupTheme { get; set; }
        public void SetNavigationIcon(int resId) { }
        public void SetTitleTextAppearance(Context context, int resId) { }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context) { }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
        public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
        public int MaxWidth { get; set; }
        public string Query { get; private set; } = "";
        public string QueryHint { get; set; }

        /// <summary>The user types a query (and, with submit, presses enter).</summary>
        public void SetQuery(string query, bool submit)
        {
            Query = query ?? "";
            QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, Query));
            if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query));
        }

        public sealed class QueryTextChangeEventArgs(bool handled, string newText) : EventArgs
        {
            public bool Handled { get; set; } = handled;
            public string NewText { get; } = newText;
        }

        public sealed class QueryTextSubmitEventArgs(bool handled, string query) : EventArgs
        {
            public bool Handled { get; set; } = handled;
            public string NewText { get; } = query;
        }
    }
}

namespace AndroidX.Core.App
{
    using System.Linq;
    using Android.App;
    using Android.Content.PM;

    public static class ActivityCompat
    {
        /// <summary>The user grants every permission asked for.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            Stubs.Platform.AndroidRuntime.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(_ => Permission.Granted).ToArray()));
    }
}

namespace AndroidX.Core.Content
{
    using Android.Content;
    using Android.Content.PM;

    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>content://authority followed by the file's absolute path.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + file.AbsolutePath);
    }
}

namespace AndroidX.Core.View
{
    using Android.Views;

    public static class GravityCompat
    {
        public const int Start = 0x800003;
    }

    public static class MenuItemCompat
    {
        public static bool CollapseActionView(IMenuItem item) => ((MenuItem)item).Collapse();
        public static IMenuItem SetActionView(IMenuItem item, View view) => item.SetActionView(view);
        public static IMenuItem SetOnActionExpandListener(IMenuItem item, IOnActionExpandListener listener) { ((MenuItem)item).ExpandListener = listener; return item; }
        public static void SetShowAsAction(IMenuItem item, int actionEnum) => ((MenuItem)item).ShowAsActionFlags = (ShowAsAction)actionEnum;

        public interface IOnActionExpandListener
        {
            bool OnMenuItemActionCollapse(IMenuItem item);
            bool OnMenuItemActionExpand(IMenuItem item);
        }
    }
}
