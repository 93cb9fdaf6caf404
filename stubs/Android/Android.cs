// Stand-in for the Android platform API: the small namespaces (Android, Android.Runtime, Android.OS,
// Android.Util, Android.Text, Android.Provider, Android.Database, Android.Net, Android.Net.Wifi,
// Android.Animation). Written from the app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;
using Stubs.Platform;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    /// <summary>The platform's own resources.</summary>
    public static class Resource
    {
        public static class Id { public const int Home = 0x0102002c; }
        public static class Layout { public const int SimpleSpinnerItem = 0x01090008, SimpleSpinnerDropDownItem = 0x01090009; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { }

    public enum JniHandleOwnership { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public sealed class RaiseThrowableEventArgs(System.Exception exception) : EventArgs
    {
        public System.Exception Exception { get; } = exception;
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
        internal static void Raise(System.Exception e) => UnhandledExceptionRaiser?.Invoke(null, new RaiseThrowableEventArgs(e));
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public interface IParcelable { }
    public interface IBinder { }
    internal sealed class Binder : Java.Lang.Object, IBinder { }

    public static class Build
    {
        public static class VERSION { public static int SdkInt => 29; }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new();
        public void PutString(string key, string value) => _values[key] = value;
        public string GetString(string key) => _values.GetValueOrDefault(key) as string;
        public void PutStringArrayList(string key, IList<string> value) => _values[key] = value?.ToList();
        public IList<string> GetStringArrayList(string key) => _values.GetValueOrDefault(key) as IList<string>;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public bool GetBoolean(string key, bool defaultValue) => _values.GetValueOrDefault(key) as bool? ?? defaultValue;
    }

    /// <summary>Posts to the UI thread.</summary>
    public class Handler : Java.Lang.Object
    {
        public bool PostDelayed(Action action, long delayMillis) { AndroidRuntime.Post(action, delayMillis); return true; }
    }

    public class Vibrator : Java.Lang.Object
    {
        public bool HasVibrator => true;
        public void Vibrate(long milliseconds) { }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Dip = 1 }
    public interface IAttributeSet { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density => 1f;
    }

    public static class Log
    {
        public static int Error(string tag, string message) { Console.Error.WriteLine($"E/{tag}: {message}"); return 0; }
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value * metrics.Density;
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        internal readonly SortedDictionary<int, bool> Values = new();
        public bool Get(int key) => Values.GetValueOrDefault(key);
        public int KeyAt(int index) => Values.Keys.ElementAt(index);
        public int Size() => Values.Count;
    }
}

namespace Android.Text
{
    public interface IEditable : ICharSequence { }
    public interface IInputFilter { }

    public interface ISpanned : ICharSequence
    {
        int Length();
        ICharSequence SubSequenceFormatted(int start, int end);
    }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public sealed class InputFilterLengthFilter(int max) : Java.Lang.Object, IInputFilter
    {
        internal int Max { get; } = max;
    }

    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, NumberVariationPassword = 0x10, TextFlagMultiLine = 0x20000, NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000 }

    public enum FromHtmlOptions { ModeLegacy = 0 }

    /// <summary>HTML to plain text: tags dropped, line breaks kept, entities decoded.</summary>
    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) =>
            new CharSequence(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source ?? "", @"<br\s*/?>", "\n"), "<[^>]*>", "")));
    }

    public sealed class TextChangedEventArgs(ICharSequence text, int start, int before, int after) : EventArgs
    {
        public ICharSequence Text { get; } = text;
    }

    public sealed class AfterTextChangedEventArgs(IEditable editable) : EventArgs { }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public static string GetDocumentId(Android.Net.Uri documentUri) => documentUri.LastPathSegment;
    }

    public interface IOpenableColumns
    {
        const string DisplayName = "_display_name";
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        void Close();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
    }
}

namespace Android.Net
{
    /// <summary>A URI split the way the app reads it (scheme, authority, path); the path is kept as written.</summary>
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string _text;
        Uri(string text)
        {
            _text = text;
            var rest = text;
            int colon = text.IndexOf(':');
            if (colon > 0) { Scheme = text[..colon]; rest = text[(colon + 1)..]; }
            rest = rest.Split('?', '#')[0];
            if (rest.StartsWith("//"))
            {
                int slash = rest.IndexOf('/', 2);
                Authority = slash < 0 ? rest[2..] : rest[2..slash];
                rest = slash < 0 ? "" : rest[slash..];
            }
            Path = rest;
        }

        public static Uri Parse(string uriString) => new(uriString);
        public string Scheme { get; }
        public string Authority { get; }
        public string Path { get; }
        public string LastPathSegment => Path.Split('/', StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        public override string ToString() => _text;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; } = new();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public MulticastLock CreateMulticastLock(string tag) => new();

        public class MulticastLock : Java.Lang.Object
        {
            public void Acquire() { }
            public void Release() { }
        }
    }
}

namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
        public const int Infinite = -1;
    }

    public class ObjectAnimator : ValueAnimator { }
}
