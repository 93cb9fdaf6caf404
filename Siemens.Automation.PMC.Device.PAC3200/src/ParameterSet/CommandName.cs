/*
 * Names the command for setting the device's blinking mode, so callers can invoke it by string.
 */
namespace Siemens.Automation.PMC.Device.PAC3200.ParameterSet
{
    public static class CommandName
    {
        public const string SetBlinkingMode = "SetBlinkingMode";  //UID-42b4ca3a-88c0-4399-b8e4-3fbd26e01a75
    }
}
