/*
 * Raises ItemsChanged notifications through FireItemsChanged and is disposable.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface INotificationPublisher: IDisposable
    {
        void FireItemsChanged(ItemsChanged e);
    }
}
