/*
 * Runs a list of asynchronous steps one at a time against a shared DeviceActionContext, handing
 * each to the device runtime. Task exposes the overall outcome. Start schedules the first step,
 * and each later step is scheduled only when Continue is called, either directly or with a
 * finished step's task, whose cancellation or fault then ends the queue. Steps can be appended, or
 * inserted right after the current one, while the queue runs. SetFailed stops further scheduling
 * and makes Add and Insert throw.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceActionPartQueue
    {
        private readonly DeviceActionContext _context;
        private readonly TaskCompletionSource<object> _taskCompletionSource;
        private readonly List<IDeviceActionPart> _parts;
        /// <summary>
        /// -1 means nothing has run yet. Continue increments before indexing, so the first call
        /// schedules item 0.
        /// </summary>
        private int _index = -1;
        private bool _isFailed;

        public DeviceActionContext Context => _context;
        public Task Task => _taskCompletionSource.Task;

        public DeviceActionPartQueue(DeviceActionContext context, params Func<DeviceActionContext, Task>[] actions)
        {
            _taskCompletionSource = new TaskCompletionSource<object>();
            _context = context;
            // DeviceActionContext builds its queue with no actions, so that list starts empty.
            _parts = actions.Select(x => new DeviceActionPartQueueItem(this, x)).Cast<IDeviceActionPart>().ToList();
        }

        /// <summary>
        /// add method at end of queue
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        public DeviceActionPartQueue Add(Func<DeviceActionContext, Task> part)
        {
            ThrowIfFailed(nameof(Add));
            _parts.Add(new DeviceActionPartQueueItem(this, part));
            return this;
        }

        public DeviceActionPartQueue Insert(params Func<DeviceActionContext, Task>[] actions)
        {
            ThrowIfFailed(nameof(Insert));

            for (int i = 0; i < actions.Length; i++)
            {
                if (!(actions[i] is null))
                {
                    // New steps go right after the current one, in the given order. With _index 2,
                    // actions a and b land at 3 and 4 and run next. Null entries are skipped.
                    var index = _index + i + 1;
                    if (index < _parts.Count)
                    {
                        _parts.Insert(index, new DeviceActionPartQueueItem(this, actions[i]));
                    }
                    else
                    {
                        // Past the end of the list the step is appended instead.
                        Add(actions[i]);
                    }
                }
            }

            return this;
        }

        public void Start()
        {
            Continue();
        }

        /// <summary>
        /// Cancellation is checked before fault. The method returns false when the queue ended on
        /// either; otherwise it returns the result of Continue().
        /// </summary>
        public bool Continue(Task t, Action onRanToCompletion = null, Action onNotRanToCompletion = null)
        {
            if (t.IsCanceled)
            {
                onNotRanToCompletion?.Invoke();
                SetCanceled();
                return false;
            }

            if (t.IsFaulted)
            {
                onNotRanToCompletion?.Invoke();
                // InnerException unwraps the first exception from the task's AggregateException.
                SetException(t.Exception?.InnerException);
                return false;
            }

            onRanToCompletion?.Invoke();

            return Continue();
        }

        public bool Continue()
        {
            if (_isFailed)
                return false;

            _index++;
            if (_index < _parts.Count)
            {
                // If the device is disposed, the queue task completes successfully and the
                // remaining parts never run, yet the method still returns true.
                if (!_context.Device.Flags.IsDisposed)
                    _context.Device.Runtime.EnqueueDeviceActionPart(_parts[_index], this.Context);
                else
                {
                    _taskCompletionSource.SetResult(null);
                }

                return true;
            }
            else
            {
                // The task may already be canceled or faulted through SetCanceled or SetException.
                if (!_taskCompletionSource.Task.IsCompleted)
                {
                    _taskCompletionSource.SetResult(null);
                }
            }

            return false;
        }

        /// <summary>
        /// Does not advance the queue. A cancellation becomes a canceled queue task, and any other
        /// exception a faulted one.
        /// </summary>
        public async Task ExecuteAsync(IDeviceActionPart part, CancellationToken token)
        {
            if (this._isFailed)
                return;

            try
            {
                // Steps and context reads such as ReadDataPointsWithDependenciesAsync pick up the
                // token given by the caller.
                this.Context.CancellationToken = token;
                await part.ExecuteAsync(this.Context).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                this.SetCanceled();
            }
            catch (Exception ex)
            {
                this.SetException(ex);
            }
        }

        public void SetCanceled()
        {
            // Try variants let the first outcome win; later calls are ignored.
            _taskCompletionSource.TrySetCanceled();
        }

        public void SetException(Exception ex)
        {
            _taskCompletionSource.TrySetException(ex);
        }

        public void SetFailed()
        {
            // Only blocks scheduling and new steps. It does not complete Task.
            _isFailed = true;
        }

        private void ThrowIfFailed(string methodName)
        {
            if (_isFailed) 
                throw new InvalidOperationException($"Operation '{methodName}' not allowed - queue is in failed state!");
        }
    }

    /// <summary>
    /// Adapts a delegate into an IDeviceActionPart bound to its queue.
    /// </summary>
    public class DeviceActionPartQueueItem : IDeviceActionPart
    {
        private readonly DeviceActionPartQueue _queue;
        private readonly Func<DeviceActionContext, Task> _part;

        public DeviceActionPartQueueItem(DeviceActionPartQueue queue, Func<DeviceActionContext, Task> part)
        {
            _queue = queue;
            _part = part;
        }

        /// <summary>
        /// The Id combines the delegate's target and method name, or a placeholder for a null
        /// delegate.
        /// </summary>
        string IDeviceActionPart.Id => _part is null ? "<empty part>" : $"{_part.Target}.{_part.Method.Name}";

        Task IDeviceActionPart.ExecuteAsync(DeviceActionContext context) => _part(context);
    }
}
