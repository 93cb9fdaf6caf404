/*
 * One-shot timer: the first StartAsync call starts a delay of the given length, and later calls
 * return that same task. When the delay completes and nothing was cancelled, Tick is raised once
 * with the timer as argument. Cancel or Dispose before the delay ends stops the tick and leaves
 * the returned task cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;



namespace Siemens.Automation.PMC.Core
{
    internal sealed class CancelableTimer : CancellationTokenSource
    {
        private readonly TimeSpan _dueTime;

        private Task _task;

        public event Action<CancelableTimer> Tick;

        internal CancelableTimer(TimeSpan dueTime)
        {
            _dueTime = dueTime;
        }

        protected override void Dispose(bool disposing)
        {
            Cancel();
            Tick = null;
        }

        public Task StartAsync()
        {
            if(_task == null)
            {
                _task = Task.Delay(_dueTime, Token).ContinueWith(
                    t =>
                    {
                        var onTick = Tick;

                        // Cancellation is checked again because Cancel can arrive after the delay
                        // has finished. Tick is copied first so that Dispose cannot clear it
                        // between this check and the call.
                        if(!IsCancellationRequested && onTick != null)
                        {
                            onTick(this);
                        }

                        return;
                    },
                    Token,
                    TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
                    TaskScheduler.Default);
            }

            return _task;
        }
    }
}
