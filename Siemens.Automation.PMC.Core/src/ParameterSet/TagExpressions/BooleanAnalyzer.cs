/*
 * Evaluates a parsed tag expression tree to one bool by walking it in postorder, so children push
 * their results onto a shared stack before their parent combines them; tag names are resolved
 * through the given ITagEvaluator.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class BooleanAnalyzer
    {
        public BooleanAnalyzer(ITagEvaluator eval)
        {
            _tagEvaluator = eval;
        }

        public bool Analyze(Token parseTree)
        {
            // Other token types, including factors and operator tokens, push nothing, so a
            // parenthesised factor passes on the value its inner expression pushed.
            parseTree.Postorder((x) =>
            {
                switch (x.Type)
                {
                    case BooleanConstants.IDENTIFIER: Identifier(x);break;
                    case BooleanConstants.NOT_FACTOR: NotFactor(x);break;
                    case BooleanConstants.TERM: Term(x);break;
                    case BooleanConstants.EXPRESSION: Expression(x);break;
                }
            });

            return _workStack.Pop();
        }

        private void Identifier(Token token)
        {
            _workStack.Push(_tagEvaluator.GetValue(token.Value));
        }
        
        private void NotFactor(Token token)
        {
            // Two children means a leading NOT, so only then is the value negated.
            if (token.Children.Length == 2)
            {
                var value = _workStack.Pop();
                _workStack.Push(!value);
            }
        }

        private void Term(Token token)
        {
            var value = _workStack.Pop();
            // Operands alternate with AND tokens, so 5 children hold 3 operands: (5+1)/2-1 = 2
            // more pops.
            for (var i = 0; i < (token.Children.Length + 1) / 2 - 1; i++)
            {
                var value2 = _workStack.Pop();
                value &= value2;
            }

            _workStack.Push(value);
        }

        private void Expression(Token token)
        {
            var value = _workStack.Pop();
            for (var i = 0; i < (token.Children.Length + 1) / 2 - 1; i++)
            {
                var value2 = _workStack.Pop();
                value |= value2;
            }

            _workStack.Push(value);
        }

        private readonly ITagEvaluator _tagEvaluator;
        private readonly Stack<bool> _workStack = new Stack<bool>();
    }
}
