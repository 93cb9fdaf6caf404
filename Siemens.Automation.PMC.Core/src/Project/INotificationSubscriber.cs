/*
 * Exposes ItemsChanged notifications as an IObservable for subscribers and is disposable.
 */
using System;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface INotificationSubscriber: IDisposable
    {
        IObservable<ItemsChanged> WhenItemsChanged { get; }
    }
}
