/*
 * Evaluates small numeric expressions given as strings by rewriting them into an XPath number()
 * call on a fixed one-element document. The provider overload first replaces each variable name
 * with its invariant-culture number. The string overload then peels off a leading min, max, !, if
 * or a ?: conditional by recursing into itself. It hands whatever remains to XPath, with C-style
 * operators mapped to XPath words. Results are doubles, and a magnitude above 0.0001 counts as
 * true.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class ExpressionEvaluator
    {
        /// <summary>
        /// Captures +, - and * so that Evaluate can surround each one with spaces through ${1}.
        /// </summary>
        private static readonly Regex _pattern = new Regex("([\\+\\-\\*])");

        /// <summary>
        /// The expressions hold no paths, so only this navigator's XPath engine is used; every call
        /// shares the one static instance.
        /// </summary>
        private static readonly XPathNavigator _xpathNavigator =
            new XPathDocument(new System.IO.StringReader("<r/>")).CreateNavigator();

        public static double Evaluate(string expression, IExpressionValueProvider valueProvider)
        {
            var s = expression;
            // Names need at least two characters, so a one-letter variable is left in place and is
            // not replaced. Only whole names are replaced, so a name that is a prefix of another
            // leaves the longer one intact.
            foreach (Match m in new Regex("[a-zA-Z_][a-zA-Z_:0-9]+").Matches(s))
            {
                // Names prefixed with fn: are XPath functions and are not looked up; the prefix is
                // stripped afterwards, so "fn:floor(level)" with level 5.5 becomes "floor(5.5)".
                if (!m.Value.StartsWith("fn:"))
                {
                    // The provider decides what an unknown name does; ExpressionValueProvider
                    // throws KeyNotFoundException.
                    var value = valueProvider.GetValue(m.Value);
                    // The lookarounds keep the replacement to whole names, so with len 3 and
                    // length 5, "len + length" becomes "3 + 5". Invariant culture makes the
                    // decimal separator a point, which XPath needs.
                    s = Regex.Replace(s, "(?<![a-zA-Z_:0-9])" + Regex.Escape(m.Value) + "(?![a-zA-Z_:0-9])",
                        _ => value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }

            s = s.Replace("fn:", "");
            return Evaluate(s);
        }

        public static double Evaluate(string expression)
        {
            // The prefix checks ignore leading blanks, but the cut position comes from IndexOf.
            // The +4 skips "min" and its opening parenthesis, so "min(3,5)" hands "3,5)" to
            // GetOneSide.
            if (expression.TrimStart().StartsWith("min"))
            {
                return GetOneSide(expression.Substring(expression.IndexOf("min", StringComparison.Ordinal) + 4), Math.Min);
            }

            if (expression.TrimStart().StartsWith("max"))
            {
                return GetOneSide(expression.Substring(expression.IndexOf("max", StringComparison.Ordinal) + 4), Math.Max);
            }

            if (expression.TrimStart().StartsWith("!"))
            {
                // "!x" evaluates x and gives 1 when x is within 0.0001 of zero, and 0 otherwise.
                return ArithmeticNot(Evaluate(expression.Substring(expression.IndexOf("!", StringComparison.Ordinal) + 1)), 0);
            }

            if (expression.TrimStart().StartsWith("if"))
            {
                // The +3 skips "if" and its parenthesis, so "if(c,a,b)" passes "c,a,b)" to GetIf.
                return GetIf(expression.Substring(expression.IndexOf("if", StringComparison.Ordinal) + 3));
            }

            if (expression.Contains("?") && expression.Contains(":"))
            {
                // Splitting on both ? and : gives condition, then-part and else-part: "x?2:3"
                // yields x, 2 and 3.
                var parts = expression.Split(new[] { '?', ':' });
                if (Math.Abs(Evaluate(parts[0])) > 0.0001)
                {
                    return Evaluate(parts[1]);
                }

                return Evaluate(parts[2]);
            }

            // Maps / to div, % to mod, & to and, | to or and == to =. For example, "7%4==3"
            // becomes "7 mod 4=3", which number() turns into 1.
            var expression2 = _pattern.Replace(expression, " ${1} ")
                .Replace("/", " div ")
                .Replace("%", " mod ")
                .Replace("&", " and ")
                .Replace("|", " or ")
                .Replace("==", "=")
                ;
            var xpath = "number(" + expression2 + ")";
            // number() makes XPath return a double even for comparisons and logic, so true becomes
            // 1 and false 0. Text that XPath cannot read as a number gives NaN, and malformed
            // syntax throws XPathException.
            object xpathResult = _xpathNavigator.Evaluate(xpath);
            if (xpathResult != null)
            {
                return (double)xpathResult;
            }

            return double.NaN;
        }

        private static double ArithmeticNot(double arg1, double arg2)
        {
            // Logical not on a number: gives 1 for a magnitude of at most 0.0001 and 0 otherwise.
            return Math.Abs(arg1) > 0.0001 ? 0.0 : 1.0;
        }

        /// <summary>
        /// Scans "condition,then,else)" while tracking parenthesis depth, so commas inside nested
        /// calls are ignored. The first top-level comma ends the condition. The second comma either
        /// returns the then-part or marks where the else-part starts, and the parenthesis that
        /// drops the depth below zero ends the else-part. For example, "7&gt;1,max(2,3),4)" returns
        /// 3.
        /// </summary>
        public static double GetIf(string subValue)
        {
            int brackets = 0;
            int fromPosition = 0;

            int secondPart = -1;
            int fourthPart = -1;
            bool conditionResult = false;

            while (subValue.Length > fromPosition)
            {
                char c = subValue[fromPosition];

                if (c == '(')
                {
                    brackets++;
                    fromPosition++;
                    continue;
                }

                if (c == ')')
                {
                    brackets--;

                    if (brackets < 0)
                    {
                        return Evaluate(subValue.Substring(fourthPart, fromPosition - fourthPart));
                    }
                }

                if (brackets == 0 && subValue[fromPosition] == ',')
                {
                    if (secondPart == -1)
                    {
                        // Convert.ToBoolean on a double is true for any non-zero result, however
                        // small.
                        conditionResult = Convert.ToBoolean(Evaluate(subValue.Substring(0, fromPosition)));
                        fromPosition++;
                        secondPart = fromPosition;
                    }
                    else
                    {
                        if (conditionResult)
                        {
                            return Evaluate(subValue.Substring(secondPart, fromPosition - secondPart));
                        }

                        if (fourthPart == -1)
                        {
                            fromPosition++;
                            fourthPart = fromPosition;
                        }
                    }
                }
                else
                {
                    fromPosition++;
                }
            }

            // Reached when the text ends before the closing parenthesis that ends the call.
            throw new System.Exception("Wrong format: " + subValue);
        }

        /// <summary>
        /// Min(,)  Max(,)
        /// </summary>
        private static double GetOneSide(string expressionWithTwoParts, Func<double, double, double> compareFunc)
        {
            int brackets = 0;
            int fromPosition = 0;

            int middlePosition = 0;
            // An operand stays 0 when the text ends without a top-level comma or a closing
            // parenthesis, so compareFunc then receives 0 for the missing side.
            double leftOperand = 0;
            double rightOperand = 0;

            // Uses the same depth scan as GetIf. For example, max(2,min(7,4)) gives "2,min(7,4))",
            // so the left operand is 2 and the unmatched ")" ends the right operand min(7,4) = 4,
            // and the result is 4.
            while (expressionWithTwoParts.Length > fromPosition)
            {
                char c = expressionWithTwoParts[fromPosition];

                if (c == '(')
                {
                    brackets++;
                    fromPosition++;
                    continue;
                }

                if (c == ')')
                {
                    brackets--;

                    if (brackets < 0)
                    {
                        rightOperand = Evaluate(expressionWithTwoParts.Substring(middlePosition,
                            fromPosition - middlePosition));
                        break;
                    }
                }

                if (brackets == 0 && expressionWithTwoParts[fromPosition] == ',')
                {
                    leftOperand = Evaluate(expressionWithTwoParts.Substring(0, fromPosition));
                    fromPosition++;
                    middlePosition = fromPosition;
                }
                else
                {
                    fromPosition++;
                }
            }

            return compareFunc(leftOperand, rightOperand);
        }
    }
}
