using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC.Core
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool IsNotNullOrEmpty(this string s) => !string.IsNullOrEmpty(s);

        public static string ToNotNull(this string s) => s ?? "";

        public static string ToStringIfNullOrEmpty(this string s, string other) => string.IsNullOrEmpty(s) ? other : s;

        /// <summary>
        /// Splits and trims the parts; empty parts are dropped. Null gives an empty array, e.g.
        /// "A; B;" gives ["A","B"].
        /// </summary>
        public static string[] SplitTrim(this string s, string separator)
            => s?.Split(separator, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) ?? Array.Empty<string>();

        /// <summary>
        /// The first two parts of the split; Item2 is null when the separator is missing, e.g.
        /// "host:502" gives ("host", "502") and "host" gives ("host", null).
        /// </summary>
        public static (string, string) Split2(this string s, string separator)
            => FirstTwo(s.Split(separator));

        /// <summary>
        /// Like <see cref="Split2"/>, but empty parts are skipped first, e.g. "/a/b/c" gives ("a", "b").
        /// </summary>
        public static (string, string) SplitRemove2(this string s, string separator)
            => FirstTwo(s.Split(separator, StringSplitOptions.RemoveEmptyEntries));

        private static (string, string) FirstTwo(string[] parts)
            => (parts.Length > 0 ? parts[0] : null, parts.Length > 1 ? parts[1] : null);

        /// <summary>
        /// Pads to totalWidth and cuts anything beyond it, so the result always has exactly
        /// totalWidth characters. Null is treated as empty.
        /// </summary>
        public static string PadRightOrMax(this string s, int totalWidth, char paddingChar = ' ')
            => (s ?? "").PadRight(totalWidth, paddingChar).Substring(0, totalWidth);

        /// <summary>
        /// Substring that never throws for a too short string: the part beyond the end is left
        /// out, e.g. "abc" with (1, 12) gives "bc".
        /// </summary>
        public static string SubstringSafe(this string s, int startIndex, int length)
            => s == null ? null : startIndex >= s.Length ? "" : s.Substring(startIndex, Math.Min(length, s.Length - startIndex));

        /// <summary>
        /// The text before the first separator, or the whole text if there is none, e.g.
        /// "192.168.0.1:502" gives "192.168.0.1".
        /// </summary>
        public static string SubstringTo(this string s, string separator)
        {
            var index = s?.IndexOf(separator, StringComparison.Ordinal) ?? -1;
            return index < 0 ? s : s.Substring(0, index);
        }

        /// <summary>
        /// Cuts the text after maxLength characters and marks the cut with the suffix.
        /// </summary>
        public static string Clip(this string s, int maxLength, string suffix = "")
            => s == null || s.Length <= maxLength ? s : s.Substring(0, maxLength) + suffix;

        public static string RegexReplace(this string s, string pattern, string replacement)
            => Regex.Replace(s, pattern, replacement);

        /// <summary>
        /// Replaces every character not allowed in a file name, so a full path becomes a single
        /// file name, e.g. "/data/a.xml" with "_" gives "_data_a.xml".
        /// </summary>
        public static string MakeValidPath(this string s, string replacement)
            => string.Join(replacement, s.Split(Path.GetInvalidFileNameChars()));

        public static string FormatString(this string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Converts text read from XML. Numbers and booleans use the invariant culture, enums are
        /// parsed by name or number ignoring case, other types through their static Parse(string).
        /// Empty text gives null for reference types, as an empty element stands for no value.
        /// </summary>
        public static T ConvertValue<T>(this string value)
        {
            var type = typeof(T);

            if (type == typeof(string))
                return (T)(object)value;
            if (type.IsEnum)
                return (T)Enum.Parse(type, value, true);
            if (type.IsPrimitive || type == typeof(decimal))
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

            if (value.IsNullOrEmpty() && !type.IsValueType)
                return default;

            // A delegate rather than Invoke, so exceptions of Parse reach the caller unwrapped.
            var parse = type.GetMethod("Parse", new[] { typeof(string) });
            return ((Func<string, T>)Delegate.CreateDelegate(typeof(Func<string, T>), parse))(value);
        }
    }
}
