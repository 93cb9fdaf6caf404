/*
 * Levels rise in severity, and threshold checks rely on this declaration order.
 */
namespace Siemens.Automation.PMC.Core.Logging
{
    public enum LogLevel
    {
        Debug,

        Info,

        Warning,

        Error,

        Off,
    }
}
