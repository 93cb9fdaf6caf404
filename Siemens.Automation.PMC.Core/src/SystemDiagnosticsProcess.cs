using System.Diagnostics;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// <see cref="IProcess"/> over <see cref="Process"/>. A new instance stands for the running
    /// process; Start gives one for the started process.
    /// </summary>
    public class SystemDiagnosticsProcess : IProcess
    {
        private readonly Process _process;

        public SystemDiagnosticsProcess() : this(Process.GetCurrentProcess())
        {
        }

        private SystemDiagnosticsProcess(Process process)
        {
            _process = process;
        }

        public IProcess Start(string fileName, string arguments) => Start(new ProcessStartInfo(fileName, arguments));

        /// <summary>
        /// Null when no new process was started, e.g. when an already running one was reused.
        /// </summary>
        public IProcess Start(ProcessStartInfo info)
        {
            var process = Process.Start(info);
            return process != null ? new SystemDiagnosticsProcess(process) : null;
        }

        public string MainModuleInfoFileName => _process.MainModule.FileName;

        public bool WaitForExit(int milliseconds) => _process.WaitForExit(milliseconds);
    }
}
