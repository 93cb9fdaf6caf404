namespace Siemens.Automation.PMC.Core.ParameterSet.TagExpressions
{
    /// <summary>
    /// Defines boolean constants.
    /// </summary>
    public enum BooleanConstants : int
    {
        /// <summary>
        /// End token.
        /// </summary>
        ENDTOKEN = 0,

        /// <summary>
        /// Whitespace.
        /// </summary>
        WHITESPACE = 1,

        /// <summary>
        /// Identifier.
        /// </summary>
        IDENTIFIER = 2,

        /// <summary>
        /// Or.
        /// </summary>
        OR = 3,

        /// <summary>
        /// And.
        /// </summary>
        AND = 4,

        /// <summary>
        /// Not.
        /// </summary>
        NOT = 5,

        /// <summary>
        /// Left parent.
        /// </summary>
        LEFT_PAREN = 6,

        /// <summary>
        /// Right parent.
        /// </summary>
        RIGHT_PAREN = 7,

        /// <summary>
        /// Invalid.
        /// </summary>
        INVALID = 8,

        /// <summary>
        /// Expression.
        /// </summary>
        EXPRESSION = 2001,

        /// <summary>
        /// Term.
        /// </summary>
        TERM = 2002,

        /// <summary>
        /// Not factor.
        /// </summary>
        NOT_FACTOR = 2003,

        /// <summary>
        /// Factor.
        /// </summary>
        FACTOR = 2004,

        /// <summary>
        /// End token.
        /// </summary>
        END_OF_LINE = ENDTOKEN
    }
}
