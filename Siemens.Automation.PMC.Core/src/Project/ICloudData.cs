/*
 * Cloud data groups of one device, settable as a whole, with a Clear that returns a bool.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface ICloudData
    {
        IDevice Device { get; }
        CloudDataGroups Groups { get; set; }
        bool Clear();
    }
}
