namespace Siemens.Automation.PMC.Device.AfddEm.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Command names for the arc-fault module's parameter set.
    /// </summary>
    public static class CommandName
    {
        public const string CMD_RESET_ENERGY_COUNTER = "CMD_RESET_ENERGY_COUNTER";
    }
}
