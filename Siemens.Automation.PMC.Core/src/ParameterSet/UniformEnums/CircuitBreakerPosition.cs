namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    /// <summary>
    /// Position of the breaker. Tripped does not belong here.
    /// </summary>
    public enum CircuitBreakerPosition : byte
    {
        /// <summary>
        /// Byte values stay fixed; as the summary says, Tripped is a state, not a position.
        /// </summary>
        Disconnected = 0,
        Operational = 1,
        Test = 2,
        NotPresent = 3
    }
}
