namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    /// <summary>
    /// Byte values; Unknown is 0, so a default value reads as unknown.
    /// </summary>
    public enum Phase : byte
    {
        /// <summary>
        /// Zero value, so a value never set shows as Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Phase 1.
        /// </summary>
        L1 = 1,

        /// <summary>
        /// Phase 2.
        /// </summary>
        L2 = 2,

        /// <summary>
        /// Phase 3
        /// </summary>
        L3 = 3,

        /// <summary>
        /// Neutral.
        /// </summary>
        N = 4,

        /// <summary>
        /// Ground.
        /// </summary>
        G = 5,

        None = Unknown,
        Ground = G,
    }
}
