namespace Siemens.Automation.PMC.Device.McbEm.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Same command name as the arc-fault module's reset command.
    /// </summary>
    public static class CommandName
    {
        public const string CMD_RESET_ENERGY_COUNTER = "CMD_RESET_ENERGY_COUNTER";
    }
}
