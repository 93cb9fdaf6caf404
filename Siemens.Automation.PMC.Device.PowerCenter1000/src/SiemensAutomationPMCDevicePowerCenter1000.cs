using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Siemens.Automation.PMC.Device.PowerCenter1000")]
[assembly: AssemblyProduct("Siemens.Automation.PMC.Device.PowerCenter1000")]
[assembly: AssemblyVersion("2.2.2.0")]
[assembly: AssemblyMetadata("MobileSync.IgnoreExclude", "")]

[assembly: ComVisible(false)]
