// Stand-in for the Android platform API: Android.Content, Android.Content.PM, Android.Content.Res.
// Written from the app's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Stubs.Platform;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity", InputMethodService = "input_method",
            LayoutInflaterService = "layout_inflater", VibratorService = "vibrator", WifiService = "wifi";
        static readonly Dictionary<string, SharedPreferences> Preferences = new();

        public Context ApplicationContext => AndroidRuntime.App;
        public AssetManager Assets { get; } = new();
        public ContentResolver ContentResolver { get; } = new();
        public PackageManager PackageManager { get; } = new();
        public string PackageName => AndroidRuntime.PackageName;
        public Resources Resources => Resources.Instance;
        public Resources.Theme Theme => Resources.Theme.Instance;

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        /// <summary>The external files dir: <c>DataFolder/external/files[/type]</c>.</summary>
        public Java.IO.File GetExternalFilesDir(string type) =>
            new(Directory.CreateDirectory(Path.Combine(AndroidRuntime.DataFolder, "external", "files", type ?? "")).FullName);

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (Preferences) return Preferences.TryGetValue(name, out var p) ? p : Preferences[name] = new SharedPreferences(name);
        }

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            LayoutInflaterService => new Android.Views.LayoutInflater(this),
            WifiService => new Android.Net.Wifi.WifiManager(),
            ConnectivityService => new Android.Net.ConnectivityManager(),
            InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
            VibratorService => new Vibrator(),
            _ => null,
        };

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidRuntime.Register(receiver, filter.Action); return null; }
        public void UnregisterReceiver(BroadcastReceiver receiver) => AndroidRuntime.Unregister(receiver);
        public void StartActivity(Intent intent) => AndroidRuntime.StartActivity(this, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT", ActionSend = "android.intent.action.SEND",
            CategoryOpenable = "android.intent.category.OPENABLE", ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE",
            ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY", ExtraStream = "android.intent.extra.STREAM";
        internal const string ActionChooser = "android.intent.action.CHOOSER", ExtraIntent = "android.intent.extra.INTENT";
        internal readonly Dictionary<string, object> Extras = new();
        internal Type Component;
        internal ActivityFlags Flags;

        public Intent() { }
        public Intent(string action) => Action = action;
        public Intent(Context packageContext, Type type) => Component = type;
        public Intent(Context packageContext, Java.Lang.Class cls) => Component = cls.Type;

        public string Action { get; set; }
        public Android.Net.Uri Data { get; internal set; }
        public Java.Lang.Class Class => Component == null ? null : new(Component);

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).Put(ExtraIntent, target);

        public Intent AddCategory(string category) => this;
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetType(string type) => this;
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutStringArrayListExtra(string name, IList<string> value) => Put(name, value?.ToList());
        Intent Put(string name, object value) { Extras[name] = value; return this; }

        public bool HasExtra(string name) => Extras.ContainsKey(name);
        public string GetStringExtra(string name) => Extras.GetValueOrDefault(name) as string;
        public int GetIntExtra(string name, int defaultValue) => Extras.GetValueOrDefault(name) is int i ? i : defaultValue;
        public IParcelable GetParcelableExtra(string name) => Extras.GetValueOrDefault(name) as IParcelable;
        public IList<string> GetStringArrayListExtra(string name) => Extras.GetValueOrDefault(name) as IList<string>;
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1, GrantWriteUriPermission = 0x2, ReorderToFront = 0x20000,
        ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000,
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) => Action = action;
        internal string Action { get; }
    }

    /// <summary>Gets the broadcasts it is registered for, on the UI thread.</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public sealed class DialogClickEventArgs(int which) : EventArgs
    {
        public int Which { get; } = which;
    }

    public interface IDialogInterface { void Dismiss(); }
    public interface IDialogInterfaceOnClickListener { void OnClick(IDialogInterface dialog, int which); }

    public enum FileCreationMode { Private = 0 }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        void Apply();
        ISharedPreferencesEditor PutLong(string key, long value);
    }

    /// <summary>Preferences kept in <c>DataFolder/shared_prefs/&lt;name&gt;.txt</c>, one "key=value" a line.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string _path;
        readonly Dictionary<string, string> _values;

        public SharedPreferences(string name)
        {
            _path = Path.Combine(Directory.CreateDirectory(Path.Combine(AndroidRuntime.DataFolder, "shared_prefs")).FullName, name + ".txt");
            _values = File.Exists(_path) ? File.ReadAllLines(_path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new();
        }

        public ISharedPreferencesEditor Edit() => this;
        public long GetLong(string key, long defValue) { lock (_values) return _values.TryGetValue(key, out var v) ? long.Parse(v) : defValue; }
        public string GetString(string key, string defValue) { lock (_values) return _values.GetValueOrDefault(key, defValue); }
        public ISharedPreferencesEditor PutLong(string key, long value) { lock (_values) _values[key] = value.ToString(); return this; }
        public void Apply() { lock (_values) File.WriteAllLines(_path, _values.Select(p => p.Key + "=" + p.Value)); }
    }

    /// <summary>Opens what the file chooser handed back (a content URI whose path is the file's path).</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public string GetType(Android.Net.Uri uri) => uri.Scheme == "content" && File.Exists(uri.Path) ? "application/octet-stream" : null;
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            File.Exists(uri.Path) ? new Cursor(new() { [Android.Provider.IOpenableColumns.DisplayName] = Path.GetFileName(uri.Path), ["_data"] = uri.Path }) : null;

        sealed class Cursor(Dictionary<string, string> row) : Java.Lang.Object, ICursor
        {
            readonly List<string> _columns = row.Keys.ToList();
            public void Close() { }
            public int GetColumnIndex(string columnName) => _columns.IndexOf(columnName);
            public int GetColumnIndexOrThrow(string columnName) => GetColumnIndex(columnName) is >= 0 and var i ? i : throw new ArgumentException(columnName);
            public string GetString(int columnIndex) => row[_columns[columnIndex]];
            public bool MoveToFirst() => true;
        }
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri + "/" + id);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Locale = 0x4, Orientation = 0x80, ScreenSize = 0x400, LayoutDirection = 0x2000 }

    public enum LaunchMode { SingleTop = 1, SingleInstance = 3 }
    public enum Permission { Granted = 0 }
    public enum ScreenOrientation { Portrait = 1 }
    public enum PackageInfoFlags { }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode => AndroidRuntime.VersionCode;
        public string VersionName => AndroidRuntime.VersionName;
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new();
        public bool HasSystemFeature(string name) => true;
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's assets: files under AndroidRuntime.AssetsRoot.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AndroidRuntime.AssetsRoot, fileName));
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale => new(AndroidRuntime.Language);
    }

    /// <summary>The app's resources, read from AndroidRuntime.ResourcesRoot (see ResourceFiles.cs).</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new();
        public Configuration Configuration => new();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new();

        public string GetString(int id) => ResourceFiles.String(id);
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => ResourceFiles.Format(ResourceFiles.String(id), Args(formatArgs));
        public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => ResourceFiles.Format(ResourceFiles.Quantity(id, quantity), Args(formatArgs));
        public string[] GetStringArray(int id) => ResourceFiles.Array(id);
        public Color GetColor(int id) => ResourceFiles.Color(id);
        public Color GetColor(int id, Theme theme) => ResourceFiles.Color(id);
        public Drawable GetDrawable(int id, Theme theme) => Drawable.For(id);
        static object[] Args(Java.Lang.Object[] args) => args.Select(Java.Lang.Object.Unwrap).ToArray();

        public sealed class Theme : Java.Lang.Object
        {
            internal static readonly Theme Instance = new();
        }
    }
}
