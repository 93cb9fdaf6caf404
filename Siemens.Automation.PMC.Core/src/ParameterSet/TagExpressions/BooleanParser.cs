/*
 * Turns an expression string into a tree of ExpressionToken, TermToken, NotFactorToken and
 * FactorToken nodes by recursive descent. Each rule receives its first token already read and
 * pulls further tokens from the shared tokenizer. When a rule has read one token too many, it
 * rewinds with PushBack so its caller sees that token next. INVALID tokens and dangling operators
 * throw through Error. For "a && !b || c" the result is an Expression with children Term, OR,
 * Term, where the first Term holds NotFactor(a), AND, NotFactor(NOT, b).
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    //
    // expression    := term { OR term }
    // term          := notFactor { AND notFactor }
    // notFactor     := NOT factor | factor
    // factor        := IDENTIFIER | LEFT_PAREN expression RIGHT_PAREN
    //

    public class BooleanParser
    {
        /// <summary>
        /// Returns null when the first token cannot start a factor, as with an empty string, whose
        /// first token is the end token, or a leading ')'.
        /// </summary>
        public Token Parse(string expression)
        {
            _tokenizer.Tokenize(expression);
            if (Expression(_tokenizer.NextToken(), out var token))
            {
                return token;
            }

            return null;
        }

        /// <summary>
        /// Children alternate Term, OR, Term, which is the layout that BooleanAnalyzer's Expression
        /// step counts on.
        /// </summary>
        private bool Expression(Token token, out Token parseToken)
        {
            parseToken = new ExpressionToken();
            var tempTokens = new List<Token>();

            if (Term(token, out var tempToken))
            {
                tempTokens.Add(tempToken);
                token = _tokenizer.NextToken();
                if (token.Type == BooleanConstants.INVALID)
                    Error(token.Value);

                // The token after a term is handed back to the caller unless it is OR or the end.
                // The end is excluded because NextToken does not advance past it, so pushing it
                // back would rewind a real token.
                if (token.Type != BooleanConstants.OR && token.Type != BooleanConstants.END_OF_LINE)
                {
                    _tokenizer.PushBack(1);
                }

                while (token.Type == BooleanConstants.OR)
                {
                    tempTokens.Add(token);
                    token = _tokenizer.NextToken();

                    if (Term(token, out tempToken))
                    {
                        tempTokens.Add(tempToken);
                        token = _tokenizer.NextToken();
                        if (token.Type == BooleanConstants.INVALID)
                            Error(token.Value);

                        if (token.Type != BooleanConstants.OR && token.Type != BooleanConstants.END_OF_LINE)
                        {
                            _tokenizer.PushBack(1);
                        }
                    }
                    else
                    {
                        // An OR followed by something that cannot start a term is an error.
                        Error(token.Value);
                    }
                }

                parseToken.Children = tempTokens.ToArray();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirrors Expression one level down, with AND between NotFactor children.
        /// </summary>
        private bool Term(Token token, out Token parseToken)
        {
            parseToken = new TermToken();
            var tempTokens = new List<Token>();

            if (NotFactor(token, out var tempToken))
            {
                tempTokens.Add(tempToken);
                token = _tokenizer.NextToken();
                if (token.Type == BooleanConstants.INVALID)
                    Error(token.Value);

                if (token.Type != BooleanConstants.AND && token.Type != BooleanConstants.END_OF_LINE)
                {
                    _tokenizer.PushBack(1);
                }

                while (token.Type == BooleanConstants.AND)
                {
                    tempTokens.Add(token);
                    token = _tokenizer.NextToken();

                    if (NotFactor(token, out tempToken))
                    {
                        tempTokens.Add(tempToken);
                        token = _tokenizer.NextToken();
                        if (token.Type == BooleanConstants.INVALID)
                            Error(token.Value);

                        if (token.Type != BooleanConstants.AND && token.Type != BooleanConstants.END_OF_LINE)
                        {
                            _tokenizer.PushBack(1);
                        }
                    }
                    else
                    {
                        Error(token.Value);
                    }
                }

                parseToken.Children = tempTokens.ToArray();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Children are [NOT, factor] or just [factor]; the analyzer negates only in the two-child
        /// case.
        /// </summary>
        private bool NotFactor(Token token, out Token parseToken)
        {
            parseToken = new NotFactorToken();
            var tempTokens = new List<Token>();

            if (token.Type == BooleanConstants.NOT)
            {
                tempTokens.Add(token);
                token = _tokenizer.NextToken();
                if (token.Type == BooleanConstants.INVALID)
                    Error(token.Value);
            }

            if (Factor(token, out var tempToken))
            {
                tempTokens.Add(tempToken);
                parseToken.Children = tempTokens.ToArray();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Children are [identifier] or [LEFT_PAREN, expression, RIGHT_PAREN]. Returning false on
        /// any other token reads nothing more, so the caller still holds that token.
        /// </summary>
        private bool Factor(Token token, out Token parseToken)
        {
            parseToken = new FactorToken();
            var tempTokens = new List<Token>();

            if (token.Type == BooleanConstants.INVALID)
                Error(token.Value);

            if (token.Type == BooleanConstants.IDENTIFIER)
            {
                tempTokens.Add(token);
                parseToken.Children = tempTokens.ToArray();
                return true;
            }

            if (token.Type == BooleanConstants.LEFT_PAREN)
            {
                tempTokens.Add(token);
                token = _tokenizer.NextToken();
                if (token.Type == BooleanConstants.INVALID)
                    Error(token.Value);
            }
            else
            {
                return false;
            }

            if (Expression(token, out Token tempToken))
            {
                tempTokens.Add(tempToken);
                token = _tokenizer.NextToken();
                if (token.Type == BooleanConstants.INVALID)
                    Error(token.Value);
            }
            else
            {
                // PushBack returns false, so this rewinds the cursor and reports failure in one
                // step.
                return _tokenizer.PushBack(1);
            }

            if (token.Type == BooleanConstants.RIGHT_PAREN)
            {
                tempTokens.Add(token);
                parseToken.Children = tempTokens.ToArray();
                return true;
            }

            // Without a closing parenthesis the cursor moves back two positions and the factor
            // fails.
            return _tokenizer.PushBack(2);
        }

        /// <summary>
        /// Throws a plain Exception carrying the offending token's text, which ends the whole
        /// parse.
        /// </summary>
        private void Error(string message)
        {
            throw new Exception($"Parsing error! Invalid token '{message}'");
        }

        /// <summary>
        /// Holds the token list and cursor that every rule method reads from and rewinds.
        /// </summary>
        private readonly BooleanTokenizer _tokenizer = new BooleanTokenizer();
    }
}
