/*
 * Holds constants for channel command names; DemoCommand's value equals its own name.
 */
namespace Siemens.Automation.PMC.Commands
{
    public static class ChannelCommandName
    {
        public const string DemoCommand = "DemoCommand";
    }
}
