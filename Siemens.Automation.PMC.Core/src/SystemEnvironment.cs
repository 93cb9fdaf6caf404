using System;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// <see cref="IEnvironment"/> over <see cref="Environment"/>.
    /// </summary>
    public class SystemEnvironment : IEnvironment
    {
        public string CommandLine => Environment.CommandLine;

        public string CurrentDirectory => Environment.CurrentDirectory;

        // Linux, Android and macOS all report Unix.
        public bool IsUnix => Environment.OSVersion.Platform == PlatformID.Unix;

        public bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public void Exit(int exitCode) => Environment.Exit(exitCode);
    }
}
