using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
    public static class TaskExtensions
    {
        /// <summary>
        /// For a finished task: if it failed or was cancelled, disposes disposeOnError (may be
        /// null) and rethrows the original exception, or TaskCanceledException. Does nothing on
        /// success.
        /// </summary>
        public static void RethrowIf(this Task task, IDisposable disposeOnError)
        {
            if (!task.IsFaulted && !task.IsCanceled)
                return;

            disposeOnError?.Dispose();
            task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Completes tcs like the finished task: its exceptions, its cancellation, or else result.
        /// </summary>
        public static void SetFromTask<T>(this TaskCompletionSource<T> tcs, Task task, T result)
        {
            if (task.IsFaulted)
                tcs.SetException(task.Exception.InnerExceptions);
            else if (task.IsCanceled)
                tcs.SetCanceled();
            else
                tcs.SetResult(result);
        }

        /// <summary>
        /// Passes the exception of a task that fails (not one cancelled) on to the observer.
        /// </summary>
        public static void ErrorIfFailed<T>(this Task task, IObserver<T> observer)
        {
            task.ContinueWith(t => observer.OnError(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
