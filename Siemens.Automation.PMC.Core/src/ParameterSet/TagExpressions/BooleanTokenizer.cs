/*
 * Splits an expression into tokens with one regular expression, then serves them one at a time
 * through a cursor that the parser can move back. Tokenize fills the list that NextToken reads;
 * past the last token the shared end token is returned.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    public class BooleanTokenizer
    {
        /// <summary>
        /// Alternatives are tried left to right at each position, so the catch-all invalid group
        /// matches only what nothing earlier does; in "a&amp;b" it captures "&amp;b" as one invalid
        /// token.
        /// </summary>
        private const string _pattern =
            @"(?<whitespace>\s+)|(?<variable>[a-zA-Z0-9_-]+)|(?<or>\|\|)|(?<and>&&)|(?<not>!)|(?<leftparen>\()|(?<rightparen>\))|(?<invalid>[^\s]+)";

        public void Tokenize(string expression)
        {
            var ma = new Regex(_pattern);
            foreach (Match m in ma.Matches(expression))
            {
                var groupCounter = 0;
                foreach (Group g in m.Groups)
                {
                    var currGroup = groupCounter++;
                    var tokenText = g.Value;
                    if (g.Success)
                    {

                        // Group 0 is the whole match and group 1 is whitespace; both fall to
                        // default, so whitespace yields no token. Groups 2 to 8 follow the named
                        // groups' order in the pattern.
                        switch (currGroup)
                        {
                            case 2:
                                _tokens.Add(new IdentifierToken(tokenText));
                                break;
                            case 3:
                                _tokens.Add(new OrToken());
                                break;
                            case 4:
                                _tokens.Add(new AndToken());
                                break;
                            case 5:
                                _tokens.Add(new NotToken());
                                break;
                            case 6:
                                _tokens.Add(new LeftParenToken());
                                break;
                            case 7:
                                _tokens.Add(new RightParenToken());
                                break;
                            case 8:
                                _tokens.Add(new InvalidToken(tokenText));
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        public Token NextToken()
        {
            // The cursor does not move here, so repeated calls keep returning the end token.
            if (_currIndex == _tokens.Count)
            {
                return _endToken;
            }

            return _tokens[_currIndex++];
        }

        public bool PushBack(int numOfTokens)
        {
            // Rewinding below zero throws; the false result lets callers return it as a failed
            // match.
            if (_currIndex - numOfTokens >= 0)
            {
                _currIndex -= numOfTokens;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException();
            }

            return false;
        }

        private readonly List<Token> _tokens = new List<Token>();

        private static readonly Token _endToken = new EndToken();

        private int _currIndex = 0;
    }
}
