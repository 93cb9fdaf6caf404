// Stand-in for the Android system around the app (not an API the app calls): the UI thread with its
// message loop, the activity stack, what is on the screen (dialogs, toasts, snackbar, contextual
// action bar) and the other apps the app hands work to (file chooser, share sheet). Written from
// the app's callers.
//
// A host:
//   1. sets ResourcesRoot (SentronA/Resources), AssetsRoot (default: <ResourcesRoot>/../Assets),
//      DataFolder (where SharedPreferences, ApplicationData, the user profile and the external
//      files dir live), optionally ResourceClass (default: the app's "Resource" class), Language,
//      PackageName/VersionCode/VersionName (from the app's manifest) and BluetoothDevices (the
//      TD400 peers, see BluetoothDeviceSetting);
//   2. calls Launch(appAssembly): the UI thread starts, the [Application] class is created and its
//      OnCreate runs, then the activity marked MainLauncher starts;
//   3. acts as the user, on the UI thread (Invoke): View.PerformClick / PerformLongClick /
//      RequestFocus, TextView.Type, AdapterView.PerformItemClick / SetSelection,
//      AbsListView.PerformItemLongClick, SwipeRefreshLayout.PerformRefresh, ViewPager.CurrentItem,
//      TabLayout.SelectTab, SearchView.SetQuery, and here Back, SelectMenuItem, AnswerPick;
//   4. reads the screen: CurrentActivity, RootOf(activity) (the view tree), the activity's
//      SupportActionBar and OptionsMenu, Dialogs (each with its view tree in ContentView),
//      Snackbar, ActionMode, TakeToasts, TakeShared, PendingPick, TakeErrors, IdName.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using Google.Android.Material.Snackbar;

namespace Stubs.Platform;

public static class AndroidRuntime
{
    static readonly object Lock = new();
    static readonly List<Activity> Stack = new();
    static readonly List<Dialog> OpenDialogs = new();
    static readonly List<string> Toasts = new(), Shared = new();
    static readonly List<Exception> Errors = new();
    static readonly List<(BroadcastReceiver Receiver, string Action)> Receivers = new();
    static (Activity Caller, int RequestCode)? _pick;
    static string _data;
    static bool _bluetoothEnabled = true;
    internal static readonly UiLoop Loop = new();

    // ---- settings ----
    public static string ResourcesRoot { get; set; }
    public static string AssetsRoot { get => field ?? Path.Combine(ResourcesRoot ?? ".", "..", "Assets"); set; }
    public static Type ResourceClass { get; set; }
    public static string Language { get; set; } = "en";
    public static string PackageName { get; set; }
    public static int VersionCode { get; set; }
    public static string VersionName { get; set; }
    /// <summary>The Bluetooth LE devices in radio range (the TD400 peers).</summary>
    public static List<BluetoothDeviceSetting> BluetoothDevices { get; } = new();

    /// <summary>Root of the app's private data. Also becomes the user profile (HOME) and
    /// ApplicationData (XDG_CONFIG_HOME) of this process, as on the device.</summary>
    public static string DataFolder
    {
        get => _data ??= Path.Combine(Path.GetTempPath(), "android-data");
        set
        {
            _data = Path.GetFullPath(value);
            var files = Directory.CreateDirectory(Path.Combine(_data, "files")).FullName;
            Environment.SetEnvironmentVariable("HOME", files);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(files, ".config")).FullName);
        }
    }

    /// <summary>The Bluetooth radio; switching it sends the adapter's state broadcast.</summary>
    public static bool BluetoothEnabled
    {
        get => _bluetoothEnabled;
        set
        {
            if (_bluetoothEnabled == value) return;
            _bluetoothEnabled = value;
            SendBroadcast(new Intent(Android.Bluetooth.BluetoothAdapter.ActionStateChanged));
        }
    }

    // ---- UI thread ----
    public static SynchronizationContext UiContext => Loop.Context;
    public static bool IsUiThread => Loop.IsCurrent;
    public static void Start() => Loop.Start();
    public static void Post(Action action, long delayMillis = 0) => Loop.Post(action, delayMillis);
    public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });
    public static T Invoke<T>(Func<T> func) => Loop.Invoke(func);
    /// <summary>Waits until no message is due on the UI thread; false if that took longer than the timeout.</summary>
    public static bool WaitIdle(int timeoutMillis = 5000) => Loop.WaitIdle(timeoutMillis);

    /// <summary>Creates the app's [Application] class, runs its OnCreate and starts the MainLauncher activity.</summary>
    public static void Launch(Assembly app)
    {
        DataFolder = DataFolder;
        ResourceClass ??= app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
        Start();
        Invoke(() =>
        {
            var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute)));
            App = appType == null ? new Application(0, default) : (Application)Activator.CreateInstance(appType, (nint)0, default(JniHandleOwnership));
            App.OnCreate();
            var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(App, new Intent(App, main), -1);
        });
    }

    internal static Application App { get => field ??= new Application(0, default); private set; }

    // ---- the screen ----
    public static IReadOnlyList<Activity> Activities { get { lock (Lock) return Stack.ToList(); } }
    public static Activity CurrentActivity { get { lock (Lock) return Stack.LastOrDefault(); } }
    public static View RootOf(Activity activity) => activity.Decor;
    public static IReadOnlyList<Dialog> Dialogs { get { lock (Lock) return OpenDialogs.ToList(); } }
    public static Snackbar Snackbar { get; internal set; }
    public static ActionMode ActionMode { get; internal set; }
    /// <summary>The file chooser the app opened, waiting for AnswerPick.</summary>
    public static bool PendingPick => _pick != null;
    public static List<string> TakeToasts() => Take(Toasts);
    /// <summary>Files the app handed to the share sheet since the last call.</summary>
    public static List<string> TakeShared() => Take(Shared);
    /// <summary>Exceptions that reached the UI loop since the last call (on a device the app would close).</summary>
    public static List<Exception> TakeErrors() => Take(Errors);
    static List<T> Take<T>(List<T> list) { lock (Lock) { var r = list.ToList(); list.Clear(); return r; } }

    public static string IdName(int id) => id switch { -1 => "positive", -2 => "negative", -3 => "neutral", _ => ResourceFiles.IdName(id) };
    public static int IdOf(string name) => ResourceFiles.Id(name);

    // ---- the user ----
    /// <summary>The back key: cancels the top dialog, ends the action mode, collapses an expanded
    /// action view, or goes to the activity's OnBackPressed.</summary>
    public static void Back() => Invoke(() =>
    {
        var dialog = Dialogs.LastOrDefault(d => d.Owner == CurrentActivity || d.Owner == null);
        if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
        if (ActionMode != null) { ActionMode.Finish(); return; }
        var act = CurrentActivity;
        var expanded = act?.Options?.Items.FirstOrDefault(i => i.Expanded);
        if (expanded != null) { expanded.Collapse(); return; }
        act?.OnBackPressed();
    });

    /// <summary>Selects a menu item by id: of the action mode, of the options menu (Android's
    /// Resource.Id.Home is the toolbar's up/drawer button), or of a navigation view on the screen.</summary>
    public static bool SelectMenuItem(int id) => Invoke(() =>
    {
        if (ActionMode?.Menu.FindItem(id) is Android.Views.MenuItem modeItem)
            return ActionMode.Callback.OnActionItemClicked(ActionMode, modeItem);
        var act = CurrentActivity;
        if (act == null) return false;
        if (act.Options?.FindItem(id) is Android.Views.MenuItem item) return act.DispatchOptionsItemSelected(item);
        if (id == Android.Resource.Id.Home) return act.DispatchOptionsItemSelected(new Android.Views.MenuItem(act, id, "home"));
        var nav = act.Decor.Descendants().OfType<NavigationView>().FirstOrDefault(n => n.Menu.FindItem(id) != null);
        return nav != null && nav.Select(id);
    });

    /// <summary>Answers the open file chooser with a file (null: the user backs out).</summary>
    public static void AnswerPick(string path) => Invoke(() =>
    {
        if (_pick is not var (caller, code)) return;
        _pick = null;
        Intent data = null;
        if (path != null) data = new Intent { Data = Android.Net.Uri.Parse("content://" + PackageName + ".documents" + Path.GetFullPath(path)) };
        bool top = caller == CurrentActivity;
        if (top) caller.DoRestart();
        caller.DoActivityResult(code, path == null ? 0 : Result.Ok, data);
        if (top) caller.DoResume();
    });

    // ---- activity stack ----
    internal static void StartActivity(Context from, Intent intent, int requestCode) => Post(() =>
    {
        var caller = from as Activity;
        if (intent.Component == null) { External(caller, intent, requestCode); return; }
        var type = intent.Component;
        var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? 0;
        var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
        if (existing != null)
        {
            bool singleTop = (intent.Flags & ActivityFlags.SingleTop) != 0 || mode == Android.Content.PM.LaunchMode.SingleTop;
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                foreach (var a in Stack.SkipWhile(a => a != existing).Skip(singleTop ? 1 : 0).Reverse().ToList()) Destroy(a);
                if (singleTop) { ResumeTop(); return; }
            }
            else if ((intent.Flags & ActivityFlags.ReorderToFront) != 0 || mode == Android.Content.PM.LaunchMode.SingleInstance)
            {
                if (existing == CurrentActivity) return;
                CurrentActivity?.DoPause();
                lock (Lock) { Stack.Remove(existing); Stack.Add(existing); }
                existing.DoRestart();
                existing.DoResume();
                StopCovered();
                return;
            }
            else if (existing == CurrentActivity && singleTop) return;
        }
        var activity = (Activity)Activator.CreateInstance(type);
        activity.Intent = intent;
        activity.Caller = requestCode >= 0 ? caller : null;
        activity.RequestCode = requestCode;
        var previous = CurrentActivity;
        if (previous?.State == ActivityState.Resumed) previous.DoPause();
        lock (Lock) Stack.Add(activity);
        activity.DoCreate(null);
        if (!activity.IsFinishing) activity.DoResume();
        StopCovered();
    });

    static void StopCovered()
    {
        foreach (var a in Activities.SkipLast(1).Where(a => a.State == ActivityState.Paused)) a.DoStop();
        foreach (var a in Activities.SkipLast(1).Where(a => a.NoHistory)) Destroy(a);
    }

    static void ResumeTop()
    {
        var top = CurrentActivity;
        if (top != null && top.State != ActivityState.Resumed) { top.DoRestart(); top.DoResume(); }
    }

    internal static void Finish(Activity activity) => Post(() =>
    {
        if (activity.State == ActivityState.Destroyed) return;
        bool wasTop = activity == CurrentActivity;
        if (activity.State == ActivityState.Resumed) activity.DoPause();
        lock (Lock) Stack.Remove(activity);
        var top = CurrentActivity;
        if (wasTop && top != null && top.State != ActivityState.Resumed) top.DoRestart();
        if (activity.Caller is { State: not ActivityState.Destroyed } caller)
            caller.DoActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
        if (wasTop && top != null && top.State != ActivityState.Resumed) top.DoResume();
        Destroy(activity);
    });

    internal static void Recreate(Activity activity) => Post(() =>
    {
        var fresh = (Activity)Activator.CreateInstance(activity.GetType());
        fresh.Intent = activity.Intent;
        fresh.Caller = activity.Caller;
        fresh.RequestCode = activity.RequestCode;
        if (activity.State == ActivityState.Resumed) activity.DoPause();
        lock (Lock) Stack[Stack.IndexOf(activity)] = fresh;
        Destroy(activity);
        fresh.DoCreate(null);
        if (fresh == CurrentActivity) fresh.DoResume();
    });

    static void Destroy(Activity activity)
    {
        if (activity.State == ActivityState.Destroyed) return;
        if (activity.State == ActivityState.Resumed) activity.DoPause();
        lock (Lock) { Stack.Remove(activity); OpenDialogs.RemoveAll(d => d.Owner == activity); }
        if (ActionMode?.Owner == activity) ActionMode = null;
        activity.DoDestroy();
    }

    /// <summary>An intent no activity of the app handles: another app answers it.</summary>
    static void External(Activity caller, Intent intent, int requestCode)
    {
        var target = intent.Action == Intent.ActionChooser ? intent.Extras.GetValueOrDefault(Intent.ExtraIntent) as Intent ?? intent : intent;
        switch (target.Action)
        {
            case Intent.ActionSend when target.Extras.GetValueOrDefault(Intent.ExtraStream) is Android.Net.Uri uri:
                lock (Lock) Shared.Add(uri.Path);
                break;
            case Intent.ActionGetContent when caller != null && requestCode >= 0:
                _pick = (caller, requestCode);
                if (caller == CurrentActivity) { caller.DoPause(); caller.DoStop(); }
                break;
            case Android.Bluetooth.BluetoothAdapter.ActionRequestEnable:
                BluetoothEnabled = true;
                if (caller != null && requestCode >= 0) caller.DoActivityResult(requestCode, Result.Ok, null);
                break;
            default:
                Console.Error.WriteLine($"[android] no app for {target.Action}");
                break;
        }
    }

    // ---- dialogs, toasts, broadcasts ----
    internal static void ShowDialog(Dialog dialog) { lock (Lock) if (!OpenDialogs.Contains(dialog)) OpenDialogs.Add(dialog); }
    internal static void HideDialog(Dialog dialog) { lock (Lock) OpenDialogs.Remove(dialog); }
    internal static void AddToast(string text) { lock (Lock) Toasts.Add(text); }

    internal static void Register(BroadcastReceiver receiver, string action) { lock (Lock) Receivers.Add((receiver, action)); }
    internal static void Unregister(BroadcastReceiver receiver) { lock (Lock) Receivers.RemoveAll(r => r.Receiver == receiver); }
    internal static void SendBroadcast(Intent intent)
    {
        List<BroadcastReceiver> targets;
        lock (Lock) targets = Receivers.Where(r => r.Action == intent.Action).Select(r => r.Receiver).ToList();
        foreach (var r in targets) Post(() => r.OnReceive(App, intent));
    }

    internal static void Report(Exception e)
    {
        lock (Lock) Errors.Add(e);
        Console.Error.WriteLine("[android] unhandled: " + e);
        AndroidEnvironment.Raise(e);
    }
}

/// <summary>One Bluetooth LE device in range: its name, address, whether it is already bonded, and
/// the loopback TCP endpoint of its peer (the TD400 relay of stubs/Devices).
/// Text form: "name;AA:BB:CC:DD:EE:FF;127.0.0.1:port[;bonded]".</summary>
public sealed record BluetoothDeviceSetting(string Name, string Address, IPEndPoint Endpoint, bool Bonded = false)
{
    public static BluetoothDeviceSetting Parse(string text)
    {
        var p = text.Split(';');
        return new(p[0], p[1], IPEndPoint.Parse(p[2]), p.Length > 3 && p[3].Trim() == "bonded");
    }
}

/// <summary>The UI thread: one thread running posted (optionally delayed) actions in order.</summary>
internal sealed class UiLoop
{
    readonly object _lock = new();
    readonly PriorityQueue<Action, (long Due, long Seq)> _queue = new();
    long _seq;
    bool _busy;
    Thread _thread;
    public readonly SynchronizationContext Context;

    public UiLoop() => Context = new UiContext(this);
    public bool IsCurrent => Thread.CurrentThread == _thread;

    public void Start()
    {
        lock (_lock)
        {
            if (_thread != null) return;
            _thread = new Thread(Run) { IsBackground = true, Name = "android-ui" };
            _thread.Start();
        }
    }

    public void Post(Action action, long delayMillis = 0)
    {
        lock (_lock) { _queue.Enqueue(action, (Environment.TickCount64 + delayMillis, _seq++)); Monitor.PulseAll(_lock); }
    }

    public T Invoke<T>(Func<T> func)
    {
        if (IsCurrent) return func();
        Start();
        T result = default;
        Exception error = null;
        using var done = new ManualResetEventSlim();
        Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
        if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("The UI thread did not answer within 60 s.");
        if (error != null) throw new TargetInvocationException(error);
        return result;
    }

    public bool WaitIdle(int timeoutMillis)
    {
        var end = Environment.TickCount64 + timeoutMillis;
        while (Environment.TickCount64 < end)
        {
            lock (_lock)
                if (!_busy && !(_queue.TryPeek(out _, out var p) && p.Due <= Environment.TickCount64)) return true;
            Thread.Sleep(10);
        }
        return false;
    }

    void Run()
    {
        SynchronizationContext.SetSynchronizationContext(Context);
        while (true)
        {
            Action next;
            lock (_lock)
            {
                _busy = false;
                while (true)
                {
                    if (_queue.TryPeek(out _, out var p))
                    {
                        var wait = p.Due - Environment.TickCount64;
                        if (wait <= 0) break;
                        Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                    }
                    else Monitor.Wait(_lock);
                }
                next = _queue.Dequeue();
                _busy = true;
            }
            try { next(); }
            catch (Exception e) { AndroidRuntime.Report(e); }
        }
    }

    sealed class UiContext(UiLoop loop) : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => loop.Post(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => loop.Invoke(() => { d(state); return 0; });
        public override SynchronizationContext CreateCopy() => this;
    }
}
