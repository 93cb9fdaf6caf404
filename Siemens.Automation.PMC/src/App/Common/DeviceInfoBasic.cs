/*
 * Plain settable record of one device's display data: its name, IP address, plant identifier,
 * child count held as text, and its project item.
 */
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.App.Common
{
    public class DeviceInfoBasic
    {
        public string Name { get; set; }
        public string IPAddress { get; set; }
        public string PlantIdentifier { get; set; }
        public string ChildCount { get; set; }
        public IProjectItem Device { get; set; }
    }
}
