// Stand-in for the Android platform API: Android.Views (the view tree, inflaters, menus, action
// mode), Android.Views.Animations and Android.Views.InputMethods. Written from the app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.View;
using Stubs.Platform;

namespace Android.Views
{
    public interface IViewParent { }

    public class View : Java.Lang.Object
    {
        internal static View Focused;
        readonly Dictionary<int, Java.Lang.Object> _tags = new();
        IOnClickListener _clickListener;
        internal bool IsWindowRoot;
        internal Animations.Animation Animation;

        public View(Context context) => Context = context;
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(nint javaReference, JniHandleOwnership transfer) => Context = Stubs.Platform.AndroidRuntime.App;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public int Id { get; set; }
        public Context Context { get; }
        public Resources Resources => Resources.Instance;
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        /// <summary>A view leaving Gone gets its layout pass: a spinner in it reports its selection then.</summary>
        public ViewStates Visibility
        {
            get => _visibility;
            set
            {
                var wasGone = _visibility == ViewStates.Gone;
                _visibility = value;
                if (wasGone && value != ViewStates.Gone)
                    foreach (var spinner in Descendants().OfType<AbsSpinner>()) spinner.RequestLayoutPass();
            }
        }
        ViewStates _visibility;
        /// <summary>Neither it nor a parent is Gone (Android lays out only such views).</summary>
        internal bool IsLaidOut { get { for (var v = this; v != null; v = v.Parent as View) if (v.Visibility == ViewStates.Gone) return false; return true; } }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public float Alpha { get; set; } = 1;
        public bool NestedScrollingEnabled { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public int Width => LayoutParameters.Width > 0 ? LayoutParameters.Width : 0;
        public int MeasuredHeight { get; private set; }
        public bool IsFocused => Focused == this;
        public IBinder WindowToken => IsShown ? new Binder() : null;
        /// <summary>Visible up to a window (activity or dialog), on the pager page shown.</summary>
        public bool IsShown
        {
            get
            {
                var v = this;
                for (; v.Parent is View p; v = p)
                    if (v.Visibility != ViewStates.Visible || p is AndroidX.ViewPager.Widget.ViewPager pager && pager.CurrentPageView != v) return false;
                return v.Visibility == ViewStates.Visible && v.IsWindowRoot;
            }
        }
        internal View Root { get { var v = this; while (v.Parent is View p) v = p; return v; } }

        public Java.Lang.Object GetTag(int key) => _tags.GetValueOrDefault(key);
        public void SetTag(int key, Java.Lang.Object tag) => _tags[key] = tag;
        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void SetOnClickListener(IOnClickListener listener) => _clickListener = listener;
        public void SetBackgroundColor(Color color) { }
        public bool Post(Action action) { AndroidRuntime.Post(action); return true; }
        public bool PostDelayed(Action action, long delayMillis) { AndroidRuntime.Post(action, delayMillis); return true; }
        public void StartAnimation(Animations.Animation animation) { Animation = animation; animation.Run(); }
        public void ClearAnimation() => Animation = null;
        public void RequestLayout() { }
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), 48);
        protected virtual void OnDraw(Canvas canvas) { }
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) => MeasuredHeight = MeasureSpec.GetSize(measuredHeight);

        // ---- the user (host) ----
        /// <summary>The user taps the view: its click handlers run; a view without any passes the
        /// tap to its parent (a list gets an item click). False if the view is not shown or disabled.</summary>
        public bool PerformClick()
        {
            if (!IsShown || !Enabled) return false;
            if (HandleClick()) return true;
            return Parent switch { AdapterView list => list.PerformItemClick(list.IndexOfChild(this)), View parent => parent.PerformClick(), _ => false };
        }

        /// <summary>The user presses and holds: a list item (or a view in one) gets a long click.</summary>
        public bool PerformLongClick() =>
            IsShown && Parent switch { AbsListView list => list.PerformItemLongClick(list.IndexOfChild(this)), View parent => parent.PerformLongClick(), _ => false };

        /// <summary>Moves the focus here (the previous view gets FocusChange false, this one true).</summary>
        public bool RequestFocus()
        {
            if (Focused == this) return true;
            var old = Focused;
            Focused = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        internal virtual bool HandleClick()
        {
            if (Click == null && _clickListener == null) return false;
            _clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal IEnumerable<View> Descendants() =>
            this is ViewGroup g ? g.Children.SelectMany(c => c.Descendants()).Prepend(this) : new[] { this };

        public interface IOnClickListener { void OnClick(View v); }

        public sealed class FocusChangeEventArgs(bool hasFocus) : EventArgs { public bool HasFocus { get; } = hasFocus; }
        public sealed class ScrollChangeEventArgs : EventArgs { }
        public sealed class TouchEventArgs : EventArgs { public bool Handled { get; set; } }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new();
        public ViewGroup(Context context) : base(context) { }

        internal IReadOnlyList<View> Children => _children;
        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public int IndexOfChild(View child) => _children.IndexOf(child);

        public virtual void AddView(View child)
        {
            (child.Parent as ViewGroup)?.RemoveView(child);
            _children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view) { if (_children.Remove(view)) view.Parent = null; }
        public void RemoveViews(int start, int count) { foreach (var v in _children.Skip(start).Take(count).ToList()) RemoveView(v); }
        public void RemoveAllViews() => RemoveViews(0, _children.Count);

        public override View FindViewById(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
                if (child.FindViewById(id) is { } found) return found;
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1, MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;
        internal LayoutInflater(Context context) => _context = context;
        public static LayoutInflater From(Context context) => new(context);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        /// <summary>Builds the view tree of a layout file (see ResourceFiles.cs for what is read from it).</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => ResourceFiles.Inflate(_context, resource, root, attachToRoot);
    }

    public class MenuInflater : Java.Lang.Object
    {
        readonly Context _context;
        internal MenuInflater(Context context) => _context = context;
        public void Inflate(int menuRes, IMenu menu) => ResourceFiles.InflateMenu(_context, menuRes, (Menu)menu);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        int Size();
        IMenuItem GetItem(int index);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        Drawable Icon { get; }
        View ActionView { get; }
        IMenuItem SetActionView(View view);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetIcon(Drawable icon);
    }

    internal sealed class Menu(Context context) : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new();
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        internal MenuItem Add(int id, string title) { var item = new MenuItem(context, id, title); Items.Add(item); return item; }
    }

    internal sealed class MenuItem(Context context, int id, string title) : Java.Lang.Object, IMenuItem
    {
        public int ItemId => id;
        public string Title => title;
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.CharSequence(title ?? "");
        public Drawable Icon { get; private set; } = new();
        public View ActionView { get; private set; }
        public bool Checked { get; private set; }
        public bool Expanded { get; private set; }
        internal ShowAsAction ShowAsActionFlags;
        internal MenuItemCompat.IOnActionExpandListener ExpandListener;

        public IMenuItem SetActionView(View view) { ActionView = view; return this; }
        public IMenuItem SetChecked(bool @checked) { Checked = @checked; return this; }
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        internal void Expand() { if (ExpandListener?.OnMenuItemActionExpand(this) != false) Expanded = true; }
        internal bool Collapse() { if (!Expanded) return false; if (ExpandListener?.OnMenuItemActionCollapse(this) != false) Expanded = false; return true; }
    }

    /// <summary>The contextual action bar (AndroidRuntime.ActionMode while open).</summary>
    public class ActionMode : Java.Lang.Object
    {
        internal readonly ICallback Callback;
        internal readonly Android.App.Activity Owner;
        internal Action Finished;
        bool _done;

        internal ActionMode(Android.App.Activity owner, ICallback callback)
        {
            Owner = owner;
            Callback = callback;
            Menu = new Menu(owner);
        }

        public IMenu Menu { get; }
        public string Title { get; set; }
        public MenuInflater MenuInflater => new(Owner);

        public void Finish()
        {
            if (_done) return;
            _done = true;
            if (AndroidRuntime.ActionMode == this) AndroidRuntime.ActionMode = null;
            Callback.OnDestroyActionMode(this);
            Finished?.Invoke();
        }

        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public class Window : Java.Lang.Object
    {
        public void SetSoftInputMode(SoftInput mode) { }
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum FocusSearchDirection { Right = 66 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000 }
    public enum SoftInput { AdjustPan = 0x20 }
    [Flags] public enum ShowAsAction { Always = 2, CollapseActionView = 8 }
}

namespace Android.Views.Animations
{
    /// <summary>Not played frame by frame: a finite animation applies its end state once its duration is over.</summary>
    public class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public bool FillEnabled { get; set; }
        public IInterpolator Interpolator { get; set; }
        public int RepeatCount { get; set; }
        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
        internal void Run() { if (RepeatCount != Infinite) AndroidRuntime.Post(() => ApplyTransformation(1f, new Transformation()), Duration); }
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new();
    }

    public enum Dimension { RelativeToSelf = 1 }
    public interface IInterpolator { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class Transformation : Java.Lang.Object { }

    public class RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) : Animation { }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0 }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsAcceptingText => false;
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
