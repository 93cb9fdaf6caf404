/*
 * Broadcasts ItemsChanged events from the core to client subscribers through a single Rx subject.
 * FireItemsChanged pushes each event to everyone currently subscribed, and WhenItemsChanged hands
 * out a read-only observable of that subject. Subscribers see only the events fired after they
 * subscribe.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Siemens.Automation.PMC.Core.Project
{
    /// <summary>
    /// Publishes item change notifications to its subscribers.
    /// </summary>
    public class NotificationHandler : INotificationHandler
    {
        private Subject<ItemsChanged> _itemsChangedSubject = new Subject<ItemsChanged>();

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationHandler"/> class.
        /// </summary>
        public NotificationHandler()
        {
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // A repeated Dispose does nothing because of the null-conditional call.
            _itemsChangedSubject?.Dispose(); _itemsChangedSubject = null!;
        }
        #endregion IDisposable Support

        #region INotificationPublisher (Core)
        void INotificationPublisher.FireItemsChanged(ItemsChanged e)
        {
            _itemsChangedSubject.OnNext(e);
        }

        #endregion INotificationPublisher (Core)

        #region INotificationSubscriber (Client)
        IObservable<ItemsChanged> INotificationSubscriber.WhenItemsChanged
        {
            get
            {
                // AsObservable hides the subject, so subscribers cannot push events themselves.
                return _itemsChangedSubject.AsObservable();
            }
        }

        #endregion INotificationSubscriber (Client)
    }
}
