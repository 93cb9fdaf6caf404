namespace Siemens.Automation.PMC.Core.Project
{
    public interface INotificationHandler : INotificationPublisher, INotificationSubscriber
    {
    }
}
