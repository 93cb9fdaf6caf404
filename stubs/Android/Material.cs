// Stand-in for the Android platform API: the Material components the app uses
// (Google.Android.Material.*) and the floating action menu library (Clans.Fab). Written from the
// app's callers.
using System;

namespace Google.Android.Material.Navigation
{
    using global::Android.Content;
    using global::Android.Views;
    using global::Android.Widget;

    /// <summary>The drawer's menu (from the layout's app:menu); AndroidRuntime.SelectMenuItem selects its items.</summary>
    public class NavigationView : FrameLayout
    {
        internal readonly global::Android.Views.Menu Items;
        public NavigationView(Context context) : base(context) => Items = new(context);
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        public IMenu Menu => Items;

        internal bool Select(int id)
        {
            if (Items.FindItem(id) is not { } item) return false;
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));
            return true;
        }

        public sealed class NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) : EventArgs
        {
            public IMenuItem MenuItem { get; } = menuItem;
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    using global::Android.App;
    using global::Android.Views;
    using Stubs.Platform;

    /// <summary>One at a time on the screen (AndroidRuntime.Snackbar): a new one replaces it, Dismiss removes it.</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
        Snackbar(View view, string text) { Owner = view?.Context as Activity; Text = text; }

        public string Text { get; private set; }
        /// <summary>The activity it shows on.</summary>
        public Activity Owner { get; }

        public static Snackbar Make(View view, string text, int duration) => new(view, text);
        public static Snackbar Make(View view, int resId, int duration) => new(view, ResourceFiles.String(resId));
        public Snackbar SetText(int resId) { Text = ResourceFiles.String(resId); return this; }
        public void Show() => AndroidRuntime.Snackbar = this;
        public void Dismiss() { if (AndroidRuntime.Snackbar == this) AndroidRuntime.Snackbar = null; }
    }
}

namespace Google.Android.Material.Tabs
{
    using System.Collections.Generic;
    using System.Linq;
    using global::Android.Content;
    using global::Android.Widget;
    using AndroidX.ViewPager.Widget;

    /// <summary>One tab per page of its pager, titled by the pager's adapter.</summary>
    public class TabLayout : HorizontalScrollView
    {
        public const int GravityFill = 0, ModeFixed = 1;
        ViewPager _pager;
        public TabLayout(Context context) : base(context) { }
        public int TabGravity { get; set; }
        public int TabMode { get; set; }
        public void SetupWithViewPager(ViewPager viewPager) => _pager = viewPager;
        public void SetupWithViewPager(ViewPager viewPager, bool autoRefresh) => _pager = viewPager;

        /// <summary>The tab titles.</summary>
        public IReadOnlyList<string> Tabs => _pager?.Adapter is { } a ? Enumerable.Range(0, a.Count).Select(i => a.GetPageTitleFormatted(i)?.ToString() ?? "").ToList() : new List<string>();
        public int SelectedTab => _pager?.CurrentItem ?? -1;
        /// <summary>The user taps a tab.</summary>
        public void SelectTab(int index) { if (_pager != null) _pager.CurrentItem = index; }
    }
}

namespace Google.Android.Material.TextField
{
    using global::Android.Content;
    using global::Android.Widget;

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public string Hint { get; set; }
    }
}

// Imported by the app, no type of it used.
namespace Google.Android.Material.FloatingActionButton { internal static class Imported { } }

namespace Clans.Fab
{
    using global::Android.Content;
    using global::Android.Views;
    using global::Android.Views.Animations;
    using global::Android.Widget;

    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        /// <summary>The label beside the button (fab_label).</summary>
        public string LabelText { get; set; }
    }

    /// <summary>Tapping it opens or closes it; its buttons are invisible while it is closed; hidden
    /// (HideMenu) it is invisible.</summary>
    public class FloatingActionMenu : ViewGroup
    {
        bool _opened;
        public FloatingActionMenu(Context context) : base(context) { }
        public bool IsOpened
        {
            get => _opened;
            private set { _opened = value; foreach (var button in Children) button.Visibility = value ? ViewStates.Visible : ViewStates.Invisible; }
        }
        public override void AddView(View child) { base.AddView(child); child.Visibility = _opened ? ViewStates.Visible : ViewStates.Invisible; }
        public void Close(bool animate) => IsOpened = false;
        public void HideMenu(bool animate) { IsOpened = false; Visibility = ViewStates.Invisible; }
        public void ShowMenu(bool animate) => Visibility = ViewStates.Visible;
        public void SetMenuButtonShowAnimation(Animation showAnimation) { }
        public void SetMenuButtonHideAnimation(Animation hideAnimation) { }
        internal override bool HandleClick() { IsOpened = !IsOpened; return true; }
    }
}
