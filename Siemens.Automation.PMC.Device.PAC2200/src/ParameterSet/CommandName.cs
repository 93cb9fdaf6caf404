namespace Siemens.Automation.PMC.Device.PAC2200.ParameterSet
{
    /// <summary>
    /// to get a valid command name call e.g. <c>var name = CommandName.SetBlinkingMode;</c>
    /// </summary>
    public static class CommandName
    {
        /// <summary>
        /// Must equal the command name the device accepts, character for character.
        /// </summary>
        public const string SetBlinkingMode = "SetBlinkingMode";
    }
}
