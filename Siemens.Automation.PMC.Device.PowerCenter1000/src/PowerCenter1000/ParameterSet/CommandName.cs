namespace Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Gateway command names; CMD_PAIR_UNPAIR carries the pairing commands.
    /// </summary>
    public static class CommandName
    {
        public const string SetBlinkingMode = "SetBlinkingMode";
        public const string CMD_PAIR_UNPAIR = "CMD_PAIR_UNPAIR";
        public const string PARAM_ACTIVATE_IP_SETTINGS = "PARAM_ACTIVATE_IP_SETTINGS";
    }
}
