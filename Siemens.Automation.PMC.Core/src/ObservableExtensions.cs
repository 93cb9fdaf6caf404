using System;
using System.Reactive.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// Maps each item to thenSelector or elseSelector by the condition and concatenates the
        /// results, so they keep the order of the source items.
        /// </summary>
        public static IObservable<TResult> If<T, TResult>(this IObservable<T> source, Func<T, bool> condition,
            Func<T, IObservable<TResult>> thenSelector, Func<T, IObservable<TResult>> elseSelector)
        {
            return source.Select(x => condition(x) ? thenSelector(x) : elseSelector(x)).Concat();
        }
    }
}
