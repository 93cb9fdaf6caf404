/*
 * Base type for parse tree nodes: each node reports a type and optional text and holds its
 * children. The traversal methods visit the tree in preorder or postorder, and postorder is what
 * the analyzer uses to see operands before the operators that combine them.
 */
using System;

namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public abstract class Token
    {
        public abstract BooleanConstants Type { get; }
        public abstract string Value { get; }

        public void Preorder(Action<Token> action)
        {
            PreorderIter(this, action);
        }

        public void PreorderIter(Token treeItem, Action<Token> action)
        {
            action(treeItem);
            // Leaves have null Children, which the null-conditional skips.
            treeItem.Children?.ForEach(x => PreorderIter(x, action));
        }

        public void Postorder(Action<Token> action)
        {
            PostorderIter(this, action);
        }

        public void PostorderIter(Token treeItem, Action<Token> action)
        {
            treeItem.Children?.ForEach(x => PostorderIter(x, action));
            action(treeItem);
        }

        public void Dump(int level)
        {
            // Prints two spaces per depth level, then the type and any value, and then recurses
            // one level deeper.
            for (var i = 0; i < level; i++)
            {
                Console.Write("  ");
            }

            Console.Write(Type);
            if (Value != null)
            {
                Console.WriteLine(" => {0}", Value);
            }
            else
            {
                Console.WriteLine();
            }

            level += 1;
            Children?.ForEach(x => x.Dump(level));
        }

        public Token[] Children { get; set; }
    }

    public class IdentifierToken : Token
    {
        /// <summary>
        /// Holds the matched tag text, which the analyzer passes to the tag evaluator.
        /// </summary>
        public IdentifierToken(string value)
        {
            Value = value;
        }

        public override BooleanConstants Type => BooleanConstants.IDENTIFIER;

        public override string Value { get; }
    }
}
