/*
 * Collects the observers that subscribe to it, then subscribes each of them to another observable
 * when SubscribeTo is called. The subscription handle returned is this object, whose Dispose does
 * nothing. SubscribeTo discards the handles it receives.
 */
using System;
using System.Collections.Generic;



namespace Siemens.Automation.PMC.Core
{
    public class ForwardObservable<T> : IObservable<T>, IDisposable
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();



        IDisposable IObservable<T>.Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            return this;
        }

        public void Dispose()
        {
        }

        public void SubscribeTo(IObservable<T> other)
        {
            foreach(IObserver<T> observer in _observers)
            {
                other.Subscribe(observer);
            }
        }
    }
}
