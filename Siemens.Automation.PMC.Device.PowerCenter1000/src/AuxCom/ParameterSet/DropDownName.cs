namespace Siemens.Automation.PMC.Device.AuxCom.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Drop-down entry names for breaker states; the value strings are the parameter set keys.
    /// </summary>
    public static class DropDownName
    {
        public const string BreakerStatusValues_Unknown = "BreakerStatusValues_Unknown";
        public const string BreakerStatusValues_Off = "BreakerStatusValues_Off";
        public const string BreakerStatusValues_On = "BreakerStatusValues_On";
        public const string BreakerStatusValues_TrippingOff = "BreakerStatusValues_TrippingOff";
        public const string BreakerStatusValues_TrippingOvertime = "BreakerStatusValues_TrippingOvertime";
    }
}
