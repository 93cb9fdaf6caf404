using System.Reflection;

namespace Siemens.Automation.PMC.Core
{
    public class VersionInfo : IVersionInfo
    {
        /// <summary>
        /// The running program's version in the designator form "Vmm.nn.bb", e.g. 1.2.3 gives
        /// "V01.02.03". Hosts without an entry assembly (e.g. Android) report this assembly's
        /// version instead.
        /// </summary>
        public VersionDesignator GetVersion()
        {
            var version = (Assembly.GetEntryAssembly() ?? typeof(VersionInfo).Assembly).GetName().Version;
            return VersionDesignator.Parse($"V{version.Major:00}.{version.Minor:00}.{version.Build:00}");
        }
    }
}
