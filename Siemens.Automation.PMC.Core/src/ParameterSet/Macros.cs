/*
 * Expands brace-enclosed phase and conductor tokens in display text into the notation of a Market,
 * and does simple markup rewriting. Expand finds each `{...}` token and hands it to ExpandMacro.
 * ExpandMacro maps every known token, in either notation, to a pair of spellings. Get then chooses
 * IEC or the other spelling. For example, "U{L1-N}" becomes "UL1-N" for Market.IEC and "Ua-n" for
 * any other market. Unknown tokens stay as they are, braces included.
 */
using System;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class Macros
    {
        public static string Expand(this string s, Market market=Market.IEC)
        {
            // The lazy `.+?` ends each match at the first closing brace, so "{a}{b}" gives two
            // tokens rather than one "{a}{b}". Because `.+` needs at least one character, "{}" is
            // never matched. Because `.` excludes newlines, a brace pair spanning lines is left
            // alone.
            var macroRegex = new Regex(@"{.+?}");
            return macroRegex.Replace(s, x => ExpandMacro(x.Value, market));
        }


        /// <summary>
        /// Puts small tags inside every sub tag, so "&lt;sub&gt;2&lt;/sub&gt;" becomes
        /// "&lt;sub&gt;&lt;small&gt;2&lt;/small&gt;&lt;/sub&gt;". Only the exact lowercase tags
        /// without attributes are rewritten. Null or empty input is returned unchanged.
        /// </summary>
        public static string AddSmallToSubTag(this string s)
        {
            if (s.IsNotNullOrEmpty())
            {
                var subRegex = new Regex(@"<sub>");
                var s1 = subRegex.Replace(s, @"<sub><small>");

                var subRegex2 = new Regex(@"</sub>");
                var s2 = subRegex2.Replace(s1, @"</small></sub>");

                return s2;
            }

            return s;
        }


        /// <summary>
        /// This is not an extension method. It deletes only the eight listed tags and keeps their
        /// content, so "t&lt;sub&gt;r&lt;/sub&gt;" becomes "tr". Other tags such as small remain.
        /// </summary>
        public static string RemoveTags(string s)
        {
            if (s.IsNotNullOrEmpty())
            {
                var tagRegex = new Regex(@"<sub>|</sub>|<sup>|</sup>|<b>|</b>|<i>|</i>");

                return tagRegex.Replace(s, @"");
            }

            return s;
        }

        /// <summary>
        /// Matching is exact and case-sensitive on the whole token, braces included. Both spellings
        /// of a pair give the same result, so "{L1}" and "{a}" both yield "L1" under IEC and "a"
        /// otherwise. The default branch returns the token with its braces.
        /// </summary>
        private static string ExpandMacro(string macro, Market market)
        {
            switch (macro)
            {
                case "{L}":
                case "{ph}":
                    return Get(market, "L", "ph");
                
                case "{L1}":
                case "{a}":
                    return Get(market, "L1", "a");
                
                case "{L2}":
                case "{b}":
                    return Get(market, "L2", "b");
                
                case "{L3}":
                case "{c}":
                    return Get(market, "L3", "c");
                
                case "{L123}":
                case "{abc}":
                    return Get(market, "L123", "abc");
                
                case "{LN}":
                case "{Ln}":
                    return Get(market, "LN", "Ln");
                
                case "{N}":
                case "{n}":
                    return Get(market, "N", "n");
                
                case "{G}":
                case "{g}":
                    return Get(market, "G", "g");
                
                case "{L1-N}":
                case "{a-n}":
                case "{a-N}":
                    return Get(market, "L1-N", "a-n");
                
                case "{L2-N}":
                case "{b-n}":
                case "{b-N}":
                    return Get(market, "L2-N", "b-n");
                
                case "{L3-N}":
                 case "{c-n}":
                 case "{c-N}":
                    return Get(market, "L3-N", "c-n");
                
                case "{L1-L1}":
                case "{a-a}":
                    return Get(market, "L1-L1", "a-a");
                
                case "{L1-L2}":
                case "{a-b}":
                    return Get(market, "L1-L2", "a-b");
                
                case "{L1-L3}":
                case "{a-c}":
                    return Get(market, "L1-L3", "a-c");
                
                case "{L2-L3}":
                case "{b-c}":
                    return Get(market, "L2-L3", "b-c");
                
                case "{L3-L1}":
                 case "{c-a}":
                    return Get(market, "L3-L1", "c-a");
                
                case "{L-N}":
                case "{ph-n}":
                 case "{ph-N}":
                    return Get(market, "L-N", "ph-n");
                
                case "{L-L}":
                case "{ph-ph}":
                    return Get(market, "L-L", "ph-ph");
                
                // Both markets get the same symbol here. Only the two combined cases below add
                // market-specific text after it.
                case "{Ø}":
                    return Get(market, "Ø", "Ø");
                
                case "{Ø-LL}":
                    return Get(market, "Ø L-L", "Ø ph-ph");

                case "{Ø-LN}":
                    return Get(market, "Ø L-N", "Ø ph-n");

                // These two tokens produce text that contains sub markup. "{tr_sub}" yields only
                // the inner subscript letters, "r" or "ld".
                case "{tr}":
                case "{tld}":
                    return Get(market, "t<sub>r</sub>", "t<sub>ld</sub>");

                case "{tr_sub}":
                    return Get(market, "r", "ld");

                default:
                    return macro;
            }
        }

        /// <summary>
        /// Only Market.IEC selects the iec spelling, and every other Market value falls through to
        /// ul.
        /// </summary>
        private static string Get(Market market, string iec, string ul)
        {
            switch (market)
            {
                case Market.IEC:
                    return iec;
                
                default:
                    return ul;
            }
        }
    }
}
