// Stand-in for the Android platform API: Java.Lang, Java.IO and Java.Util, plus the namespaces the
// app imports without using a type from them (Java.Security, Java.Interop, Xamarin.Android.Net).
// Written from the app's callers.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Runtime;
using Android.Text;

namespace Java.Lang
{
    /// <summary>Base of the platform's objects. A .NET value handed to the platform (a number, a
    /// string, an array, an adapter item) is wrapped in one.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(nint handle, JniHandleOwnership transfer) { }

        public static implicit operator Object(int value) => new ValueObject(value);
        public static implicit operator Object(string value) => value == null ? null : new ValueObject(value);
        public static explicit operator int(Object value) => Convert.ToInt32(Unwrap(value), CultureInfo.InvariantCulture);
        public static explicit operator string(Object value) => Unwrap(value)?.ToString();

        public static Object FromArray<T>(T[] array) => new ValueObject(array);
        public T[] ToArray<T>() => ((IEnumerable)Unwrap(this)).Cast<T>().ToArray();

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }

        internal static object Unwrap(object value) => value is ValueObject v ? v.Instance : value;
    }

    /// <summary>A wrapped .NET value; its equality, hash code and text are the value's.</summary>
    internal sealed class ValueObject(object instance) : Object
    {
        public object Instance { get; } = instance;
        public override bool Equals(object obj) => Equals(Instance, Unwrap(obj));
        public override int GetHashCode() => Instance?.GetHashCode() ?? 0;
        public override string ToString() => Instance?.ToString();
    }

    public interface ICharSequence : IJavaObject
    {
        int Length();
    }

    /// <summary>Plain text as a char sequence (what Html, TextView and menus hand out).</summary>
    internal sealed class CharSequence(string text) : Object, ISpanned, IEditable
    {
        public int Length() => text.Length;
        public ICharSequence SubSequenceFormatted(int start, int end) => new CharSequence(text[start..end]);
        public override string ToString() => text;
    }

    public class StringBuilder : Object, ICharSequence
    {
        readonly System.Text.StringBuilder _text = new();
        public StringBuilder() { }
        public StringBuilder(string text) => _text.Append(text);
        public StringBuilder Append(string text) { _text.Append(text); return this; }
        public int Length() => _text.Length;
        public override string ToString() => _text.ToString();
    }

    public sealed class Long : Object
    {
        readonly long _value;
        Long(long value) => _value = value;
        public static Long ValueOf(string text) => new(long.Parse(text, CultureInfo.InvariantCulture));
        public static explicit operator long(Long value) => value._value;
    }

    /// <summary>A class as the platform names it (Intent.Class).</summary>
    public sealed class Class : Object
    {
        internal Class(Type type) => Type = type;
        internal Type Type { get; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string _path;
        public File(string path) => _path = path;
        public string AbsolutePath => Path.GetFullPath(_path);
        public bool Exists() => System.IO.File.Exists(_path) || Directory.Exists(_path);
        public bool Mkdirs() { if (Exists()) return false; Directory.CreateDirectory(_path); return true; }
    }
}

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        internal Locale(string language) => Language = language;
        public string Language { get; }
        public string DisplayName { get { try { return CultureInfo.GetCultureInfo(Language).DisplayName; } catch (CultureNotFoundException) { return Language; } } }
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid _value;
        UUID(Guid value) => _value = value;
        public static UUID FromString(string text) => new(Guid.Parse(text));
        public override bool Equals(object obj) => obj is UUID u && u._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString();
    }
}

// Imported by the app, no type of them used.
namespace Java.Security { internal static class Imported { } }
namespace Java.Interop { internal static class Imported { } }
namespace Xamarin.Android.Net { internal static class Imported { } }
