namespace Siemens.Automation.PMC.Core.ParameterSet
{
    /// <summary>
    /// Picks which value to use, by its position or the default.
    /// </summary>
    public enum ValueAssuranceSelection
    {
        /// <summary>
        /// Use first value.
        /// </summary>
        First = 0,

        /// <summary>
        /// Use default value.
        /// </summary>
        Default = 1,

        /// <summary>
        /// Use last value.
        /// </summary>
        Last = 2
    }
}
