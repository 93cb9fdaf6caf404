// Stand-in host for the Android system: the user's screen and hands. HostSession starts the app on
// the Android stand-in (stubs/Android, driven through Stubs.Platform.AndroidRuntime), takes the
// user's actions as text lines, and after each waits for the UI thread to go idle and answers with
// the screen as text. Program.cs runs it on the console; a test can run it in-process. One session
// per process: the stand-in is process-wide.
//
// Actions (<id>: a name of the app's Resource.Id as the screen shows it after '#', or the number of
// an id without a name; a view with no id is reached through its list row or its dialog; a view that
// is gone or invisible, or inside one that is, can't be reached):
//   screen              the screen again
//   click <id> [n]      tap the view (the n-th shown with that id, from 0)
//   longclick <id> [n]  press and hold it
//   type <id> <text>    focus the text field and type <text> (replacing its text; a number field keeps
//                       what its keyboard lets through); a search view, or a menu item whose action
//                       view is one, gets <text> as its query
//   item <id> <n>       tap row n of a list (rows of an expandable list count as shown), pick entry n of
//                       a spinner, tab n of a tab layout, page n of a pager
//   refresh <id>        pull to refresh
//   menu <item id>      select a menu item: action mode, options menu, drawer; "home": the up/drawer button
//   back                the back key
//   dialog <button>     in the top dialog: positive, negative, neutral, or the text of a button or choice
//   pick [<file>]       answer the open file chooser (no file: back out of it)
//   wait <ms>           let time pass
//   waitfor <text>      let time pass until the screen shows <text> (20 s at most)
//   quit                end
//
// The screen: the activity (class, title, subtitle), its options menu, its views as an indented tree
// (kind, #id, "text", what else the kind shows, [states]; layouts with neither id nor text are left out,
// their children stand in their place; list rows are [n]; a pager shows its current page), then the
// action mode, the open dialogs, new toasts, the snackbar, files shared, a waiting file chooser:
//   MainActivity "Projects"
//     menu: search "Search" | add_project "New project"
//     SwipeRefreshLayout #project_refresher
//       ListView #project_list 1 rows
//         [0] LinearLayout
//           TextView #project_name "Project"
//     Button #start "Start" [disabled]
//   dialog AlertDialog
//     TextView "Delete the project?"
//     Button #positive "OK"
//   toast "Saved"
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;
using Google.Android.Material.TextField;
using Stubs.Platform;
using FloatingActionMenu = Clans.Fab.FloatingActionMenu;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Stubs.Host;

public sealed class HostOptions
{
    public const string Usage =
        "options: [--app <assembly name or .dll>] [--data <folder>] [--resources <folder>] [--assets <folder>]\n" +
        "         [--lang <code>] [--bt <name;AA:BB:CC:DD:EE:FF;127.0.0.1:port[;bonded]>]...";

    /// <summary>The app: an assembly name (found beside the host) or the path of its .dll.</summary>
    public string App { get; set; } = "SentronA";
    public string DataFolder { get; set; } = "appdata";
    /// <summary>Default: SentronA/Resources, looked for upwards from the current and the host's folder.
    /// The package name and version come from ../Properties/AndroidManifest.xml beside it.</summary>
    public string ResourcesRoot { get; set; }
    /// <summary>Default: the Assets folder beside the resources.</summary>
    public string AssetsRoot { get; set; }
    public string Language { get; set; } = "en";
    /// <summary>The Bluetooth LE devices in range (--bt takes the text form of BluetoothDeviceSetting).</summary>
    public List<BluetoothDeviceSetting> Bluetooth { get; } = new();

    public static HostOptions Parse(string[] args)
    {
        var o = new HostOptions();
        for (int i = 0; i < args.Length; i++)
        {
            string Value() => ++i < args.Length ? args[i] : throw new ArgumentException(args[i - 1] + " needs a value");
            switch (args[i])
            {
                case "--app": o.App = Value(); break;
                case "--data": o.DataFolder = Value(); break;
                case "--resources": o.ResourcesRoot = Value(); break;
                case "--assets": o.AssetsRoot = Value(); break;
                case "--lang": o.Language = Value(); break;
                case "--bt": o.Bluetooth.Add(Device(Value())); break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        return o;
    }

    static BluetoothDeviceSetting Device(string text)
    {
        try { return BluetoothDeviceSetting.Parse(text); }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException) { throw new ArgumentException("--bt " + text + ": not name;address;ip:port[;bonded]"); }
    }
}

public sealed class HostSession
{
    static bool _started;
    public bool Ended { get; private set; }

    /// <summary>Sets the stand-in up, launches the app and answers with the first screen.</summary>
    public string Start(HostOptions options)
    {
        if (_started) throw new InvalidOperationException("The Android stand-in runs one app per process.");
        _started = true;
        if (Environment.GetEnvironmentVariable("IPLESS_BROADCAST_ADDRESS") == null)
            Environment.SetEnvironmentVariable("IPLESS_BROADCAST_ADDRESS", "127.0.0.1");
        if (Environment.GetEnvironmentVariable("DEVICES_ON_LOOPBACK") == null)
            Environment.SetEnvironmentVariable("DEVICES_ON_LOOPBACK", "1");
        AndroidRuntime.ResourcesRoot = Path.GetFullPath(options.ResourcesRoot ?? FindResources()
            ?? throw new DirectoryNotFoundException("SentronA/Resources not found; give --resources"));
        if (options.AssetsRoot != null) AndroidRuntime.AssetsRoot = Path.GetFullPath(options.AssetsRoot);
        var manifest = XDocument.Load(Path.Combine(AndroidRuntime.ResourcesRoot, "..", "Properties", "AndroidManifest.xml")).Root;
        XNamespace android = "http://schemas.android.com/apk/res/android";
        AndroidRuntime.PackageName = (string)manifest.Attribute("package");
        AndroidRuntime.VersionCode = (int)manifest.Attribute(android + "versionCode");
        AndroidRuntime.VersionName = (string)manifest.Attribute(android + "versionName");
        AndroidRuntime.DataFolder = options.DataFolder;
        AndroidRuntime.Language = options.Language;
        AndroidRuntime.BluetoothDevices.AddRange(options.Bluetooth);
        var app = File.Exists(options.App) ? Assembly.LoadFrom(Path.GetFullPath(options.App)) : Assembly.Load(new AssemblyName(options.App));
        AndroidRuntime.Launch(app);
        return Settle() + Screen();
    }

    static string FindResources()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "SentronA", "Resources"))) return Path.Combine(dir.FullName, "SentronA", "Resources");
        return null;
    }

    /// <summary>Does one action line; answers with error lines, if any, and the screen after it.</summary>
    public string Do(string line)
    {
        line = line.Trim();
        if (line == "" || Ended) return "";
        var (verb, rest) = Split(line);
        var (first, second) = Split(rest);
        string error = null;
        try
        {
            switch (verb)
            {
                case "screen": break;
                case "quit": Ended = true; return "";
                case "back": AndroidRuntime.Back(); break;
                case "wait": Thread.Sleep(int.TryParse(rest, out var ms) ? ms : throw new UserError("wait <ms>")); break;
                case "waitfor":
                    try { return WaitFor(rest, 20000); }
                    catch (TimeoutException e) { return "error: " + e.Message; }
                case "click": Ui(() => Find(first, Index(second)).PerformClick() || Refuse(first + " took no tap")); break;
                case "longclick": Ui(() => Find(first, Index(second)).PerformLongClick() || Refuse(first + " took no long press")); break;
                case "type": Ui(() => TypeInto(Find(first), second)); break;
                case "item": Ui(() => Item(Find(first), Index(second))); break;
                case "refresh": Ui(() => Find(first) is SwipeRefreshLayout r && r.PerformRefresh() || Refuse(first + " can't be refreshed")); break;
                case "menu": SelectMenu(first); break;
                case "dialog": Ui(() => PressDialog(rest)); break;
                case "pick": Pick(rest); break;
                default: throw new UserError($"unknown action {verb} (screen, click, longclick, type, item, refresh, menu, back, dialog, pick, wait, waitfor, quit)");
            }
        }
        catch (Exception e) when (e is UserError || e.InnerException is UserError) { error = "error: " + (e as UserError ?? e.InnerException).Message + "\n"; }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine("[host] the app failed: " + e.InnerException);
            error = $"error: the app failed: {e.InnerException?.GetType().Name}: {e.InnerException?.Message}\n";
        }
        return error + Settle() + Screen();
    }

    /// <summary>For tests: lets time pass until the screen shows <paramref name="text"/>, and answers
    /// with that screen (TimeoutException with the last screen if it never does).</summary>
    public string WaitFor(string text, int timeoutMillis = 10000)
    {
        var end = Environment.TickCount64 + timeoutMillis;
        while (true)
        {
            var screen = Settle() + Screen();
            if (screen.Contains(text)) return screen;
            if (Environment.TickCount64 > end) throw new TimeoutException($"\"{text}\" is not on the screen:\n{screen}");
            Thread.Sleep(100);
        }
    }

    static (string, string) Split(string s) { int i = s.IndexOf(' '); return i < 0 ? (s, "") : (s[..i], s[(i + 1)..].TrimStart()); }
    static int Index(string s) => s == "" ? 0 : int.TryParse(s, out var n) && n >= 0 ? n : throw new UserError("not a number: " + s);
    static bool Refuse(string message) => throw new UserError(message);
    static void Ui(Func<bool> action) => AndroidRuntime.Invoke(action);
    static void Ui(Action action) => AndroidRuntime.Invoke(action);

    /// <summary>Waits for the UI thread to go idle (twice, so work an action started on other threads
    /// can post its results) and reports what reached the UI loop unhandled.</summary>
    static string Settle()
    {
        bool idle = AndroidRuntime.WaitIdle();
        Thread.Sleep(20);
        idle = AndroidRuntime.WaitIdle() && idle;
        var s = new StringBuilder(idle ? "" : "(the app is still busy)\n");
        foreach (var e in AndroidRuntime.TakeErrors()) s.AppendLine($"error: unhandled {e.GetType().Name}: {e.Message}");
        return s.ToString();
    }

    // ---- the user's hands ----
    /// <summary>The window the user can touch: the top dialog of the current activity, else the activity.</summary>
    static View Window()
    {
        var act = AndroidRuntime.CurrentActivity;
        return Dialogs(act).LastOrDefault()?.ContentView ?? (act == null ? null : AndroidRuntime.RootOf(act));
    }

    static IEnumerable<Dialog> Dialogs(Activity act) => AndroidRuntime.Dialogs.Where(d => d.Owner == act || d.Owner == null);

    static int IdOf(string name) =>
        name == "" ? throw new UserError("an id is missing") : int.TryParse(name, out var id) ? id : AndroidRuntime.IdOf(name);

    static View Find(string name, int index = 0)
    {
        int id = IdOf(name);
        var all = Tree(Window()).Where(v => v.Id == id && id != 0).ToList();
        if (all.Count == 0 && FindMenuItem(id)?.ActionView is { } action) return action;
        if (all.Count == 0) throw new UserError($"no view {name} on the screen");
        var shown = all.Where(v => v.IsShown).ToList();
        if (shown.Count == 0) throw new UserError($"{name} is not shown");
        return index < shown.Count ? shown[index] : throw new UserError($"{name} is shown {shown.Count} times");
    }

    static IEnumerable<View> Tree(View view) =>
        view == null ? Enumerable.Empty<View>()
        : view is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => Tree(g.GetChildAt(i))).Prepend(view) : new[] { view };

    static IMenuItem FindMenuItem(int id)
    {
        var act = AndroidRuntime.CurrentActivity;
        var menus = new[] { AndroidRuntime.ActionMode?.Menu, act?.OptionsMenu }.Concat(Tree(Window()).OfType<NavigationView>().Where(n => n.IsShown).Select(n => n.Menu));
        return menus.Where(m => m != null).Select(m => m.FindItem(id)).FirstOrDefault(i => i != null);
    }

    static void TypeInto(View view, string text)
    {
        if (view is SearchView search) { search.SetQuery(text, false); return; }
        if (view is not TextView field || view is Button) throw new UserError($"{view.GetType().Name} is not a text field");
        if (!field.Enabled) throw new UserError("the field is disabled");
        field.RequestFocus();
        field.Type(text);
    }

    static void Item(View view, int n)
    {
        switch (view)
        {
            case AdapterView list when n < list.Count: if (!list.PerformItemClick(n)) Refuse($"row {n} took no tap"); break;
            case AdapterView list: Refuse($"there are {list.Count} rows"); break;
            case TabLayout tabs when n < tabs.Tabs.Count: tabs.SelectTab(n); break;
            case ViewPager pager when n < (pager.Adapter?.Count ?? 0): pager.CurrentItem = n; break;
            case TabLayout or ViewPager: Refuse($"no tab or page {n}"); break;
            default: Refuse($"{view.GetType().Name} has no items"); break;
        }
    }

    static void SelectMenu(string name)
    {
        int id = name == "home" ? Android.Resource.Id.Home : IdOf(name);
        if (id != Android.Resource.Id.Home && AndroidRuntime.Invoke(() => FindMenuItem(id)) == null) throw new UserError($"no menu item {name} on the screen");
        AndroidRuntime.SelectMenuItem(id);
    }

    static void PressDialog(string button)
    {
        var dialog = Dialogs(AndroidRuntime.CurrentActivity).LastOrDefault() ?? throw new UserError("no dialog open");
        int which = button switch { "positive" => -1, "negative" => -2, "neutral" => -3, _ => 0 };
        var target = Tree(dialog.ContentView).OfType<Button>().Where(b => b.IsShown)
            .FirstOrDefault(b => which != 0 ? b.Id == which : string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase));
        if (target == null) throw new UserError($"the dialog has no button {button}");
        target.PerformClick();
    }

    static void Pick(string file)
    {
        if (!AndroidRuntime.PendingPick) throw new UserError("no file chooser open");
        if (file != "" && !File.Exists(file)) throw new UserError("no file " + file);
        AndroidRuntime.AnswerPick(file == "" ? null : file);
    }

    sealed class UserError(string message) : Exception(message);

    // ---- the screen ----
    /// <summary>The screen as text (new toasts and shared files are taken: they show once).</summary>
    public string Screen() => AndroidRuntime.Invoke(() =>
    {
        var s = new StringBuilder();
        var act = AndroidRuntime.CurrentActivity;
        if (act == null) s.AppendLine("(no activity: the app has ended)");
        else
        {
            var bar = (act as AppCompatActivity)?.SupportActionBar;
            s.AppendLine(Join(act.GetType().Name, Quote(bar?.Title), Quote(bar?.Subtitle)));
            MenuLine(s, "  menu:", act.OptionsMenu);
            Children(s, AndroidRuntime.RootOf(act), 1);
        }
        if (AndroidRuntime.ActionMode is { } mode) MenuLine(s, Join("action mode", Quote(mode.Title)) + ":", mode.Menu);
        foreach (var dialog in Dialogs(act))
        {
            s.AppendLine(Join("dialog", dialog.GetType().Name, dialog.Cancelable ? null : "[not cancelable]"));
            Children(s, dialog.ContentView, 1);
        }
        foreach (var toast in AndroidRuntime.TakeToasts()) s.AppendLine(Join("toast", Quote(toast)));
        if (AndroidRuntime.Snackbar is { } snack && (snack.Owner == null || snack.Owner == act)) s.AppendLine(Join("snackbar", Quote(snack.Text)));
        foreach (var file in AndroidRuntime.TakeShared()) s.AppendLine("shared " + file);
        if (AndroidRuntime.PendingPick) s.AppendLine("file chooser open: pick <file>");
        return s.ToString();
    });

    static void MenuLine(StringBuilder s, string label, IMenu menu)
    {
        if (menu == null || menu.Size() == 0) return;
        s.AppendLine(label + " " + MenuItems(menu));
    }

    static string MenuItems(IMenu menu) => string.Join(" | ", Enumerable.Range(0, menu.Size()).Select(menu.GetItem)
        .Select(i => Join(Name(i.ItemId), Quote(i.TitleFormatted?.ToString()), i.ActionView is SearchView q ? Join("query", Quote(q.Query)) : null)));

    static void Line(StringBuilder s, View v, int depth, string row)
    {
        var extra = Extra(v);
        bool hidden = v.Visibility != ViewStates.Visible;
        if (row == null && v.Id == 0 && extra == null)
        {
            if (!hidden) Children(s, v, depth);
            return;
        }
        var states = States(v).ToList();
        s.Append(' ', depth * 2).AppendLine(Join(row, v.GetType().Name, v.Id == 0 ? null : "#" + Name(v.Id), extra, states.Count == 0 ? null : $"[{string.Join(", ", states)}]"));
        if (!hidden) Children(s, v, depth + 1);
    }

    static void Children(StringBuilder s, View v, int depth)
    {
        if (v is ViewPager pager) { if (pager.CurrentPageView is { } page) Line(s, page, depth, null); return; }
        if (v is not ViewGroup g || v is SearchView) return;
        for (int i = 0; i < g.ChildCount; i++)
            Line(s, g.GetChildAt(i), depth, v is AbsListView list ? $"[{i}{(list.CheckedItemPositions.Get(i) ? " checked" : "")}]" : null);
    }

    static string Extra(View v) => v switch
    {
        SearchView q => Join("query", Quote(q.Query)),
        EditText e => Join(Quote(e.Text), e.Text == "" && e.Hint != null ? Join("hint", Quote(e.Hint)) : null),
        TextView t when t.Text != "" => Quote(t.Text),
        Clans.Fab.FloatingActionButton fab => Quote(fab.LabelText),
        AbsSpinner spinner => $"{spinner.Count} entries, selected {spinner.SelectedItemPosition}",
        AdapterView list => $"{list.Count} rows",
        ViewPager pager => $"page {pager.CurrentItem} of {pager.Adapter?.Count ?? 0}",
        TabLayout tabs => "tabs " + string.Join(" ", tabs.Tabs.Select((t, i) => (i == tabs.SelectedTab ? "*" : "") + Quote(t))),
        NavigationView nav => "items: " + MenuItems(nav.Menu),
        WebView web => Join("url " + web.Url, Quote(web.Text)),
        ProgressBar bar => $"progress {bar.Progress}/{bar.Max}",
        TextInputLayout til when til.Error != null || til.Hint != null => Join(til.Hint == null ? null : Join("hint", Quote(til.Hint)), til.Error == null ? null : Join("error", Quote(til.Error))),
        _ => null,
    };

    static IEnumerable<string> States(View v)
    {
        if (v.Visibility != ViewStates.Visible) yield return v.Visibility.ToString().ToLowerInvariant();
        if (!v.Enabled) yield return "disabled";
        if (v is CompoundButton box) yield return box.Checked ? "checked" : "unchecked";
        if (v is SwipeRefreshLayout { Refreshing: true }) yield return "refreshing";
        if (v is DrawerLayout drawer && drawer.IsDrawerOpen(0) || v is FloatingActionMenu { IsOpened: true }) yield return "open";
    }

    static string Name(int id) => AndroidRuntime.IdName(id) ?? id.ToString();
    static string Quote(string text) => text == null ? null : "\"" + text.Replace("\n", "\\n") + "\"";
    static string Join(params string[] parts) => string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)).Select(p => p.Trim()));
}
