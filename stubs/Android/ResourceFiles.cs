// Stand-in for the Android resource system: the app's resource ids (read by name from its Resource
// class), its values (strings, plurals, string arrays, colours from values/*.xml and
// values-<language>/*.xml), and its layout and menu files, inflated into the stand-in's views.
// Written from the app's callers.
//
// Layout files: <ResourcesRoot>/layout/<name>.xml (or xml/<name>.xml for Resource.Xml ids), any
// case, .xml or .axml. An element names a view class: a plain name is an Android widget (TextView,
// LinearLayout, ...); a dotted name is matched by its last part, case-insensitively by its full
// name when two classes share that part (androidx.appcompat.widget.Toolbar,
// com.github.clans.fab.FloatingActionMenu, SentronA.Views.CircleView, ...). An unknown name becomes
// a FrameLayout (with children) or a View. Read attributes (any namespace): id ("@+id/x" -> the
// app's Resource.Id.x), text, hint ("@string/x" or literal), inputType (number, numberSigned,
// numberDecimal, numberPassword; others are text), visibility, layout_width,
// layout_height, menu (NavigationView), fab_label (FloatingActionButton). <include
// layout="@layout/x"/> and a <merge> root work.
// Menu files: <ResourcesRoot>/menu/<name>.xml, <item> with id, title, showAsAction.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Navigation;

namespace Stubs.Platform;

internal static class ResourceFiles
{
    static readonly object Lock = new();
    static Dictionary<string, Dictionary<int, string>> _names;
    static Dictionary<string, Dictionary<string, int>> _ids;
    static int _nextId = 0x7fff0000;
    static readonly Dictionary<string, string> Strings = new(), Colors = new();
    static readonly Dictionary<string, Dictionary<string, string>> Plurals = new();
    static readonly Dictionary<string, string[]> Arrays = new();
    static readonly ConcurrentDictionary<string, Dictionary<string, string>> Folders = new();
    static readonly ConcurrentDictionary<string, Type> ViewTypes = new();

    static void Load()
    {
        lock (Lock)
        {
            if (_names != null) return;
            _names = new();
            _ids = new();
            foreach (var kind in AndroidRuntime.ResourceClass?.GetNestedTypes() ?? Type.EmptyTypes) Add(kind, "");
            foreach (var kind in typeof(Android.Resource).GetNestedTypes()) Add(kind, "android:");
            var root = AndroidRuntime.ResourcesRoot;
            if (root == null) return;
            foreach (var dir in new[] { "values", "values-" + AndroidRuntime.Language }.Select(d => Path.Combine(root, d)).Where(Directory.Exists))
                foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f))
                    foreach (var e in XDocument.Load(file).Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        switch (e.Name.LocalName)
                        {
                            case "string": Strings[name] = Unescape(e.Value); break;
                            case "color": Colors[name] = e.Value.Trim(); break;
                            case "string-array" or "array": Arrays[name] = e.Elements().Select(i => Text(i.Value)).ToArray(); break;
                            case "plurals": Plurals[name] = e.Elements().ToDictionary(i => (string)i.Attribute("quantity"), i => Unescape(i.Value)); break;
                        }
                    }
        }
    }

    static void Add(Type kind, string prefix)
    {
        var names = _names.TryGetValue(kind.Name, out var n) ? n : _names[kind.Name] = new();
        var ids = _ids.TryGetValue(kind.Name, out var i) ? i : _ids[kind.Name] = new();
        foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
        {
            var value = (int)f.GetValue(null);
            var name = prefix == "" ? f.Name : prefix + f.Name.ToLowerInvariant();
            names.TryAdd(value, name);
            ids[name] = value;
        }
    }

    internal static string Name(string kind, int id)
    {
        Load();
        return _names.TryGetValue(kind, out var n) && n.TryGetValue(id, out var name) ? name : null;
    }

    /// <summary>The view id of a name (Resource.Id, else a new id kept for that name).</summary>
    internal static int Id(string name)
    {
        Load();
        lock (Lock)
        {
            var ids = _ids.TryGetValue("Id", out var i) ? i : _ids["Id"] = new();
            if (ids.TryGetValue(name, out var id)) return id;
            id = _nextId++;
            ids[name] = id;
            (_names.TryGetValue("Id", out var n) ? n : _names["Id"] = new())[id] = name;
            return id;
        }
    }

    internal static string IdName(int id) => Name("Id", id);

    // ---- values ----
    internal static string String(int id) => Lookup(Strings, Name("String", id), id);
    internal static string[] Array(int id) => Lookup(Arrays, Name("Array", id), id) ?? System.Array.Empty<string>();

    internal static string Quantity(int id, int quantity)
    {
        var name = Name("Plurals", id);
        var forms = Lookup(Plurals, name, id);
        if (forms == null) return "[" + name + "]";
        return forms.GetValueOrDefault(quantity == 1 ? "one" : "other") ?? forms.Values.First();
    }

    internal static Color Color(int id) => ParseColor(Lookup(Colors, Name("Color", id), id) ?? "#000000");

    static T Lookup<T>(Dictionary<string, T> table, string name, int id) where T : class
    {
        Load();
        if (name != null && table.TryGetValue(name, out var value)) return value;
        Console.Error.WriteLine($"[android] resource {name ?? "0x" + id.ToString("x")} not found");
        return typeof(T) == typeof(string) ? (T)(object)("[" + name + "]") : null;
    }

    internal static Color ParseColor(string text)
    {
        while (text.StartsWith("@")) text = Colors.GetValueOrDefault(text[(text.IndexOf('/') + 1)..]) ?? "#000000";
        var hex = text.TrimStart('#');
        if (hex.Length <= 4) hex = string.Concat(hex.Select(c => $"{c}{c}"));
        var argb = uint.Parse(hex, NumberStyles.HexNumber);
        return new Color((int)(hex.Length == 6 ? argb | 0xff000000 : argb));
    }

    /// <summary>A text attribute or resource value: "@string/x" or a literal.</summary>
    internal static string Text(string value)
    {
        if (value == null) return null;
        if (value.StartsWith("@string/")) { Load(); return Strings.GetValueOrDefault(value[8..]) ?? "[" + value[8..] + "]"; }
        return value.StartsWith("@") ? value[(value.IndexOf('/') + 1)..] : Unescape(value);
    }

    static string Unescape(string s)
    {
        s = s.Trim();
        if (s.Length > 1 && s[0] == '"' && s[^1] == '"') s = s[1..^1];
        return Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "n" => "\n", "t" => "\t", var c => c });
    }

    /// <summary>Fills a Java format string (%s, %d, %1$s, %.2f, %%) with the arguments.</summary>
    internal static string Format(string format, object[] args)
    {
        int next = 0;
        return Regex.Replace(format, @"%(?:(\d+)\$)?[-#+ 0,(]*\d*(?:\.(\d+))?([a-zA-Z%])", m =>
        {
            if (m.Groups[3].Value == "%") return "%";
            if (m.Groups[3].Value == "n") return "\n";
            int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
            var arg = index < args.Length ? args[index] : null;
            return m.Groups[2].Success && arg is IFormattable f ? f.ToString("F" + m.Groups[2].Value, CultureInfo.CurrentCulture) : arg?.ToString();
        });
    }

    // ---- files ----
    internal static string File(string folder, string name)
    {
        var files = Folders.GetOrAdd(folder, f =>
        {
            var dir = Path.Combine(AndroidRuntime.ResourcesRoot ?? ".", f);
            return Directory.Exists(dir)
                ? Directory.GetFiles(dir).Where(p => p.EndsWith(".xml") || p.EndsWith(".axml"))
                    .GroupBy(p => Path.GetFileNameWithoutExtension(p).ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First())
                : new();
        });
        return name == null ? null : files.GetValueOrDefault(name.ToLowerInvariant());
    }

    internal static bool IsAnimationDrawable(int id) =>
        Name("Animation", id) != null
        || File("drawable", Name("Drawable", id)) is { } path && XDocument.Load(path).Root.Name.LocalName == "animation-list";

    // ---- layouts ----
    internal static View Inflate(Context context, int id, ViewGroup root, bool attach)
    {
        var name = Name("Layout", id);
        var path = name != null ? File("layout", name) : File("xml", Name("Xml", id));
        return Inflate(context, path ?? throw new InvalidOperationException(
            $"layout {name ?? Name("Xml", id) ?? "0x" + id.ToString("x")} not found under {AndroidRuntime.ResourcesRoot}"), root, attach);
    }

    static View Inflate(Context context, string path, ViewGroup root, bool attach)
    {
        var element = XDocument.Load(path).Root;
        if (element.Name.LocalName == "merge")
        {
            foreach (var child in element.Elements()) root.AddView(Build(context, child));
            return root;
        }
        var view = Build(context, element);
        if (attach && root != null) { root.AddView(view); return root; }
        return view;
    }

    static string Attr(XElement e, string name) => e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)?.Value;

    static View Build(Context context, XElement e)
    {
        View view;
        if (e.Name.LocalName == "include")
        {
            var layout = Attr(e, "layout");
            view = Inflate(context, File("layout", layout[(layout.IndexOf('/') + 1)..]) ?? throw new InvalidOperationException(layout + " not found"), null, false);
        }
        else
        {
            view = Create(ViewType(e.Name.LocalName, e.HasElements), context);
            if (view is TextView text)
            {
                if (Attr(e, "text") is { } t) text.Text = Text(t);
                if (Attr(e, "hint") is { } h) text.Hint = Text(h);
                if (Attr(e, "inputType") is { } it) text.InputType = it.Split('|').Aggregate((InputTypes)0, (t, n) => t | InputTypeOf(n));
            }
            if (view is Clans.Fab.FloatingActionButton fab && Attr(e, "fab_label") is { } label) fab.LabelText = Text(label);
            if (view is NavigationView nav && Attr(e, "menu") is { } menu) InflateMenu(context, menu[(menu.IndexOf('/') + 1)..], nav.Items);
            if (view is ViewGroup group && view is not AdapterView)
                foreach (var child in e.Elements().Where(c => c.Name.LocalName is not ("requestFocus" or "fragment")))
                    group.AddView(Build(context, child));
        }
        if (Attr(e, "id") is { } id)
            view.Id = id.StartsWith("@android:id/") ? Id("android:" + id[12..]) : Id(id[(id.IndexOf('/') + 1)..]);
        if (Attr(e, "visibility") is { } v)
            view.Visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
        if (Attr(e, "layout_width") is { } w) view.LayoutParameters.Width = Size(w);
        if (Attr(e, "layout_height") is { } ht) view.LayoutParameters.Height = Size(ht);
        return view;
    }

    static InputTypes InputTypeOf(string name) => name switch
    {
        "number" => InputTypes.ClassNumber,
        "numberSigned" => InputTypes.ClassNumber | InputTypes.NumberFlagSigned,
        "numberDecimal" => InputTypes.ClassNumber | InputTypes.NumberFlagDecimal,
        "numberPassword" => InputTypes.ClassNumber | InputTypes.NumberVariationPassword,
        _ => InputTypes.ClassText,
    };

    static int Size(string s) => s switch
    {
        "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
        "wrap_content" => ViewGroup.LayoutParams.WrapContent,
        _ => int.TryParse(Regex.Match(s, @"^-?\d+").Value, out var n) ? n : ViewGroup.LayoutParams.WrapContent,
    };

    static Type ViewType(string name, bool hasChildren) => ViewTypes.GetOrAdd(name, n =>
    {
        var simple = n[(n.LastIndexOf('.') + 1)..];
        var candidates = new[] { typeof(View).Assembly, AndroidRuntime.ResourceClass?.Assembly }.Where(a => a != null).Distinct()
            .SelectMany(a => a.GetTypes()).Where(t => t.Name == simple && typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToList();
        return candidates.FirstOrDefault(t => string.Equals(t.FullName, n, StringComparison.OrdinalIgnoreCase))
            ?? candidates.FirstOrDefault(t => !n.Contains('.') && t.Namespace?.StartsWith("Android.") == true)
            ?? candidates.FirstOrDefault()
            ?? (hasChildren ? typeof(FrameLayout) : typeof(View));
    });

    static View Create(Type type, Context context)
    {
        if (type.GetConstructor(new[] { typeof(Context) }) is { } c) return (View)c.Invoke(new object[] { context });
        return (View)Activator.CreateInstance(type, context, null);
    }

    // ---- menus ----
    internal static void InflateMenu(Context context, int id, Android.Views.Menu menu) => InflateMenu(context, Name("Menu", id), menu);

    static void InflateMenu(Context context, string name, Android.Views.Menu menu)
    {
        var path = File("menu", name) ?? throw new InvalidOperationException($"menu {name} not found under {AndroidRuntime.ResourcesRoot}");
        foreach (var e in XDocument.Load(path).Root.Descendants().Where(d => d.Name.LocalName == "item"))
        {
            var item = menu.Add(Attr(e, "id") is { } id ? Id(id[(id.IndexOf('/') + 1)..]) : 0, Text(Attr(e, "title")));
            var show = Attr(e, "showAsAction") ?? "";
            item.ShowAsActionFlags = (show.Contains("always") ? ShowAsAction.Always : 0) | (show.Contains("collapseActionView") ? ShowAsAction.CollapseActionView : 0);
        }
    }
}
