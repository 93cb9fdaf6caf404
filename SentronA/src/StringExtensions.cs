/*
 * Parses an HTML string into styled text for views, and compares strings ordinally while ignoring
 * case.
 */
using System;
using Android.OS;
using Android.Text;

namespace SentronA
{
    internal static class StringExtensions
    {
        internal static Java.Lang.ICharSequence ToHtmlCharSequence(this string s)
        {
            ISpanned spanned;
            // From API 24 the flags overload is used with ModeLegacy, which keeps the older
            // parsing behavior of the deprecated one-argument call.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                spanned = Html.FromHtml(s, FromHtmlOptions.ModeLegacy);
            }
            else
            {
                spanned = Html.FromHtml(s);
            }
            return spanned.SubSequenceFormatted(0, spanned.Length());
        }

        internal static bool EqualsNoCase(this string s, string other) => string.Equals(s, other, StringComparison.OrdinalIgnoreCase);
    }
}
