namespace Siemens.Automation.PMC.Device.EndDevice.ParameterSet  // NOSONAR: ParameterSet name space is written in lower case to follow the meta data convention.
{
    /// <summary>
    /// Command names shared by the end devices.
    /// </summary>
    public static class CommandName
    {
        public const string SetBlinkingMode = "SetBlinkingMode";
    }
}
