// Stand-in for the Android platform API: Android.App (activities with their lifecycle, the
// application, dialogs). Written from the app's callers. The activity stack itself is in Runtime.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Stubs.Platform;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Android.App
{
    internal enum ActivityState { Created, Resumed, Paused, Stopped, Destroyed }

    public class Activity : Context
    {
        internal readonly FrameLayout Decor;
        internal ActivityState State;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode;
        internal Intent ResultData;
        internal Android.Views.Menu Options;
        bool _menuPending;

        public Activity() => Decor = new FrameLayout(this) { IsWindowRoot = true };

        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => new(this);
        public MenuInflater MenuInflater => new(this);
        public View CurrentFocus => View.Focused is { } v && v.Root == Decor ? v : null;
        public bool IsFinishing { get; private set; }
        /// <summary>The options menu as last built (OnCreateOptionsMenu plus the fragments').</summary>
        public IMenu OptionsMenu => Options;
        internal bool NoHistory => GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
        internal string Label => ResourceFiles.Text(GetType().GetCustomAttribute<ActivityAttribute>()?.Label);
        internal virtual IEnumerable<Fragment> Fragments => Enumerable.Empty<Fragment>();

        public void SetContentView(int layoutResId)
        {
            Decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResId, Decor, true);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void RunOnUiThread(Action action) { if (AndroidRuntime.IsUiThread) action(); else AndroidRuntime.Post(action); }
        public void StartActivityForResult(Intent intent, int requestCode) => AndroidRuntime.StartActivity(this, intent, requestCode);
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public void Finish() { if (IsFinishing) return; IsFinishing = true; AndroidRuntime.Finish(this); }
        public void Recreate() => AndroidRuntime.Recreate(this);
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // ---- driven by the runtime ----
        internal void DoCreate(Bundle state) { OnCreate(state); State = ActivityState.Created; }
        internal void DoRestart() { if (State != ActivityState.Stopped) return; OnRestart(); State = ActivityState.Paused; }
        internal void DoActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void DoResume()
        {
            if (State == ActivityState.Resumed) return;
            OnResume();
            State = ActivityState.Resumed;
            foreach (var f in Fragments) f.DoResume();
            if (Options == null) InvalidateMenu();
        }

        internal void DoPause()
        {
            if (State != ActivityState.Resumed) return;
            foreach (var f in Fragments) f.DoPause();
            OnPause();
            State = ActivityState.Paused;
        }

        internal void DoStop()
        {
            if (State != ActivityState.Paused) return;
            var state = new Bundle();
            foreach (var f in Fragments) f.DoStop(state);
            OnSaveInstanceState(state);
            State = ActivityState.Stopped;
        }

        internal void DoDestroy()
        {
            foreach (var f in Fragments.ToList()) f.DoDestroy();
            OnDestroy();
            State = ActivityState.Destroyed;
        }

        internal void InvalidateMenu()
        {
            if (_menuPending) return;
            _menuPending = true;
            AndroidRuntime.Post(() =>
            {
                _menuPending = false;
                if (State == ActivityState.Destroyed) return;
                var menu = new Android.Views.Menu(this);
                OnCreateOptionsMenu(menu);
                foreach (var f in Fragments.Where(f => f.HasOptionsMenu)) f.OnCreateOptionsMenu(menu, MenuInflater);
                Options = menu;
            });
        }

        internal bool DispatchOptionsItemSelected(Android.Views.MenuItem item)
        {
            if (OnOptionsItemSelected(item) || Fragments.Where(f => f.HasOptionsMenu).ToList().Any(f => f.OnOptionsItemSelected(item))) return true;
            if (item.ActionView == null || item.Expanded) return false;
            item.Expand();
            return true;
        }
    }

    public class Application : Context
    {
        public Application(nint javaReference, JniHandleOwnership transfer) { }
        public virtual void OnCreate() { }
        public static Context Context => AndroidRuntime.App;
        /// <summary>Posts to the UI thread.</summary>
        public static SynchronizationContext SynchronizationContext => AndroidRuntime.UiContext;
    }

    public static class Process { }

    public enum Result { Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    public enum DialogButtonType { Positive = -1 }
    public enum ProgressDialogStyle { Spinner = 0 }

    /// <summary>A window above the activity. On the screen while showing (AndroidRuntime.Dialogs);
    /// its views are in ContentView: title, message, choice items (check boxes), the custom view,
    /// and the buttons (Button views with Id -1 positive, -2 negative, -3 neutral) — PerformClick
    /// on a button or item acts as the user.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        readonly LinearLayout _root, _buttonBar;
        readonly TextView _title, _message;
        readonly List<View> _items = new();
        readonly SortedDictionary<int, Button> _buttons = new();
        internal View CustomView;
        bool _open;

        public Dialog(Context context)
        {
            Context = context;
            _root = new LinearLayout(context) { IsWindowRoot = true };
            _title = new TextView(context) { Visibility = ViewStates.Gone };
            _message = new TextView(context) { Visibility = ViewStates.Gone };
            _buttonBar = new LinearLayout(context);
        }

        public event EventHandler DismissEvent;
        internal Context Context { get; }
        /// <summary>The activity the dialog belongs to.</summary>
        public Activity Owner => Context as Activity;
        public View ContentView => _root;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public Window Window { get; } = new();
        internal Action OnCancel;

        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetTitle(string title) => SetText(_title, title);
        internal void SetMessageText(string message) => SetText(_message, message);
        static void SetText(TextView view, string text) { view.Text = text; view.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible; }

        public void Show()
        {
            _root.RemoveAllViews();
            foreach (var v in new View[] { _title, _message }.Concat(_items).Append(CustomView).Append(_buttonBar).Where(v => v != null)) _root.AddView(v);
            _buttonBar.RemoveAllViews();
            foreach (var b in _buttons.Values) _buttonBar.AddView(b);
            IsShowing = _open = true;
            AndroidRuntime.ShowDialog(this);
        }

        public void Hide() { IsShowing = false; AndroidRuntime.HideDialog(this); }

        public void Dismiss()
        {
            if (!_open) return;
            _open = IsShowing = false;
            AndroidRuntime.HideDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The user backs out of the dialog.</summary>
        public void Cancel() { if (OnCancel != null) OnCancel(); else Dismiss(); }

        internal Button GetButtonInternal(int which) => _buttons.GetValueOrDefault(which);

        internal void SetButton(int which, string text, Action<IDialogInterface, int> handler)
        {
            var button = new Button(Context) { Id = which, Text = text };
            button.Click += (s, e) => { handler?.Invoke(this, which); Dismiss(); };
            _buttons[which] = button;
        }

        internal void SetItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
        {
            _items.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                int which = i;
                var box = new CheckBox(Context) { Text = items[i], Checked = i == checkedItem };
                box.Click += (s, e) =>
                {
                    foreach (var (item, index) in _items.Cast<CheckBox>().Select((c, n) => (c, n))) item.Checked = index == which;
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                };
                _items.Add(box);
            }
        }
    }

    /// <summary>What an alert dialog builder collects (shared by the Android and AndroidX builders).</summary>
    internal sealed class AlertParams
    {
        public string Title, Message;
        public bool Cancelable = true;
        public View View;
        public readonly List<(int Which, string Text, Action<IDialogInterface, int> Handler)> Buttons = new();
        public (string[] Items, int Checked, EventHandler<DialogClickEventArgs> Handler)? Items;

        public void Button(int which, string text, EventHandler<DialogClickEventArgs> handler) =>
            Buttons.Add((which, text, handler == null ? null : (d, w) => handler(d, new DialogClickEventArgs(w))));
        public void Button(int which, string text, IDialogInterfaceOnClickListener listener) => Buttons.Add((which, text, listener == null ? null : listener.OnClick));

        public T Apply<T>(T dialog) where T : Dialog
        {
            dialog.SetTitle(Title);
            dialog.SetMessageText(Message);
            dialog.SetCancelable(Cancelable);
            dialog.CustomView = View;
            foreach (var (which, text, handler) in Buttons) dialog.SetButton(which, text, handler);
            if (Items is var (items, chosen, handler2)) dialog.SetItems(items, chosen, handler2);
            return dialog;
        }
    }

    public class AlertDialog : Dialog
    {
        protected internal AlertDialog(Context context) : base(context) { }

        public Button GetButton(int whichButton) => GetButtonInternal(whichButton);
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-1, text, (d, w) => handler?.Invoke(d, new DialogClickEventArgs(w)));
        public void SetIcon(int resId) { }
        public void SetMessage(string message) => SetMessageText(message);

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly AlertParams _p = new();
            public Builder(Context context) => _context = context;

            public AlertDialog Create() => _p.Apply(new AlertDialog(_context));
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
            public Builder SetTitle(string title) { _p.Title = title; return this; }
            public Builder SetMessage(string message) { _p.Message = message; return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetCancelable(bool cancelable) { _p.Cancelable = cancelable; return this; }
            public Builder SetView(View view) { _p.View = view; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _p.Button(-1, text, handler); return this; }
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) { _p.Button(-1, text, listener); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _p.Button(-2, text, handler); return this; }
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) { _p.Button(-2, text, listener); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _p.Button(-3, text, handler); return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { _p.Items = (items, checkedItem, handler); return this; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
        public void SetProgressStyle(ProgressDialogStyle style) { }
    }

    /// <summary>Shows the date it was opened with; OK hands it to the listener.</summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            SetMessage($"{year:0000}-{month + 1:00}-{dayOfMonth:00}");
            SetButton(-1, "OK", (d, w) => listener?.OnDateSet(new DatePicker(context), year, month, dayOfMonth));
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }
}
