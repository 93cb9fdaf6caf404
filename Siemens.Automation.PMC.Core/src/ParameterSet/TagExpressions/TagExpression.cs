/*
 * Holds a boolean tag expression as a parse tree built by BooleanParser and evaluates it against
 * an ITagEvaluator. Setting Expression parses the text and clears the cached string. Reading it
 * rebuilds the text from the tree's childless tokens in preorder and caches the result, so
 * equality, hashing and ToString all work on this rebuilt text rather than on the original input.
 */
using System;
using System.Linq;
using System.Text;

namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class TagExpression : IEquatable<TagExpression>
    {
        private Token _parseTree;
        private string _expression;
        public bool IsEmpty => _parseTree == null;
        public bool IsNotEmpty => !IsEmpty;
        public string Expression
        {
            get
            {
                if (_expression == null)
                {
                    var sb = new StringBuilder();
                    _parseTree?.Preorder(x =>
                    {
                        // Only tokens without children are printed; AND and OR get a space on each
                        // side, so input written without spaces around && and || reads back with
                        // them.
                        if (x.Children == null)
                        {
                            if (x.Type == BooleanConstants.AND || x.Type == BooleanConstants.OR)
                            {
                                sb.AppendFormat(" {0} ", x.Value);
                            }
                            else
                            {
                                sb.Append(x.Value);
                            }
                        }
                    });
                    // With no parse tree the rebuilt text is empty, and that empty string is
                    // cached like any other.
                    _expression = sb.ToString();
                }
                return _expression ?? "";
            }
            set
            {
                // Clearing the cache first makes the next read rebuild the text from the new tree.
                _expression = null;
                var parser = new BooleanParser();
                _parseTree = parser.Parse(value);
            }
        }
        public static TagExpression Parse(string expression)
        {
            if (expression.IsNotNullOrEmpty())
            {
                return new TagExpression()
                {
                    Expression = expression
                };
            }
            // Null or empty text gives null rather than an empty TagExpression.
            return null;
        }
        public bool Evaluate(ITagEvaluator tagEvaluator)
        {
            var evaluator = new BooleanAnalyzer(tagEvaluator);
            // The tree is passed on as it is, including null for an expression that was never set.
            return evaluator.Analyze(_parseTree);
        }
        public void Dump()
        {
            _parseTree.Dump(0);
        }
        #region Equality
        public bool Equals(TagExpression other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Compares rebuilt text, so two inputs that differ only in spacing around && or ||
            // compare equal.
            return Expression == other.Expression;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TagExpression)obj);
        }
        public override int GetHashCode()
        {
            // Hashes the same rebuilt text that Equals compares, so equal expressions hash alike.
            return Expression.GetHashCode();
        }
        #endregion
        #region ToString
        public override string ToString()
        {
            return Expression;
        }
        #endregion
        #region Operator
        public static bool operator ==(TagExpression left, TagExpression right)
        {
            // Calls the static object.Equals, which returns true for the same reference and false
            // when either side is null, and otherwise calls the overridden Equals.
            return Equals(left, right);
        }
        public static bool operator !=(TagExpression left, TagExpression right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
