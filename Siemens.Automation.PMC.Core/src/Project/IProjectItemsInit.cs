/*
 * Setup contract with a write-only Project and publisher and an Add that returns a bool.
 */
namespace Siemens.Automation.PMC.Core.Project
{
    public interface IProjectItemsInit
    {
        IProject Project { set; }
        INotificationPublisher NotificationPublisher { set; }
        bool Add(IProjectItem item);
    }
}
