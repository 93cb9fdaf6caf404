namespace Siemens.Automation.PMC.Core.ParameterSet.UniformEnums
{
    /// <summary>
    /// Byte values are explicit; keep them stable when adding reasons.
    /// </summary>
    public enum TripReason : byte
    {
        /// <summary>
        /// No trip reason.
        /// </summary>
        None = 0,

        /// <summary>
        /// Longtime overcurrent trip.
        /// </summary>
        Longtime = 1,

        /// <summary>
        /// Instantaneous overcurrent trip.
        /// </summary>
        Instantaneous = 2,

        /// <summary>
        /// Shorttime overcurrent trip.
        /// </summary>
        Shorttime = 3,

        /// <summary>
        /// Essentially ground-fault implies out-of-balance and instantaneous but is hard-coded in
        /// the device and can be specified as a source type. The non-ground-fault out-of-balance
        /// is defined within the device as instantaneous and reports it as such. There is also a
        /// separate data point for out-of-balance percentage, if that is needed.
        /// </summary>
        GroundFault = 4,

        /// <summary>
        /// Extended Protection trip.
        /// </summary>
        ExtendedProtection = 5,

        /// <summary>
        /// Overcurrent N trip.
        /// </summary>
        OvercurrentN = 6,

        /// <summary>
        /// Unknown reason.
        /// </summary>
        Unknown = 7
    }
}
