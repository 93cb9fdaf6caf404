/*
 * Runs work one item at a time. Callers add synchronous or asynchronous actions and get back a
 * task that completes when their action has run on one long-running consumer, which starts on the
 * first add. The consumer takes items in order from a blocking collection. It gives each item a
 * token that trips after the configured timeout or on disposal. After each item it logs the queue
 * or clears it when the queue grows past configured thresholds. A delayed add parks a timer per id
 * and delay, and the timer queues the item when it ticks. Disposal stops adding, fails queued
 * items with ObjectDisposedException, drops pending timers and cancels the consumer.
 */
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core
{
	public class TaskQueueTask : ITaskQueue, IDisposable
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(TaskQueueTask), nameof(TaskQueueTask));

		/// <summary>
		/// Shared by the adders and the single consumer; items leave it in the order they were
		/// added.
		/// </summary>
		private readonly BlockingCollection<IWorkItem> _workItems = new BlockingCollection<IWorkItem>();
		/// <summary>
		/// Pending delayed adds keyed by id and delay; the Lazy wrapper makes sure only one
		/// CancelableTimer is built per key even if AddOrUpdate runs its factory more than once.
		/// </summary>
		private readonly ConcurrentDictionary<(string id, TimeSpan delay), Lazy<CancelableTimer>> _delayTimer = new ConcurrentDictionary<(string id, TimeSpan delay), Lazy<CancelableTimer>>();
		private readonly ITaskQueueConfiguration _configuration;

		private Task _consumeTask;
		/// <summary>
		/// Cancels the running item's token on dispose; Dispose sets it to null after cancelling.
		/// </summary>
		private CancellationTokenSource _consumeTaskCts;
		private IWorkItem _processingWorkItem;
		private int _isProcessing;
		private bool _isDisposing;
		private bool _isDisposed;
		private string _owner;
		/// <summary>
		/// Read each time the consumer starts an item, so a change through ITaskQueue.Timeout
		/// affects later items only.
		/// </summary>
		private TimeSpan _workItemActionTimeout = TimeSpan.FromSeconds(30);

		#region ctor

		public TaskQueueTask(ITaskQueueConfiguration configuration = null)
		{
			_configuration = configuration ?? new DefaultTaskQueueConfiguration();
		}

		#endregion

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag is set before teardown so AddAsync and the consumer see disposal as soon as
			// it starts; a second Dispose call does nothing.
			if (!_isDisposing)
			{
				_isDisposing = true;

				Disposer.DisposeAll(
					Disposable.Create(() =>
					{
						// Completing adding before failing items lets the consumer's enumeration
						// end; remaining items are taken here and their tasks fail with the
						// exception.
						_workItems.CompleteAdding();

						var disposedException = new ObjectDisposedException(nameof(TaskQueueTask));
						while (_workItems.TryTake(out var workItem))
						{
							workItem.Fail(disposedException);
							workItem.DoAsync(CancellationToken.None);
						}
					}),
					Disposable.Create(() =>
					{
						// we remove all items to prevent further scheduling
						while (_delayTimer.Count > 0)
						{
							// Repeats until empty because ToArray is only a snapshot, and a key
							// added meanwhile would be missed by one pass.
							foreach (var kv in _delayTimer.ToArray())
							{
								if (_delayTimer.TryRemove(kv.Key, out var lazyTimer))
								{
									lazyTimer.Value.Dispose();
								}
							}
						}
					}),
					Disposable.Create(() =>
					{
						_workItems.Dispose();
					}),
					Disposable.Create(() =>
					{
						_consumeTaskCts?.Cancel();
					})
				);

				_consumeTaskCts = null;
				// The consumer checks this after each item and leaves its loop.
				_isDisposed = true;
			}
		}

		#endregion

		#region ITaskQueue

		string ITaskQueue.Owner
		{
			set => _owner = value;
			get => _owner;
		}

		TimeSpan ITaskQueue.Timeout
		{
			set => _workItemActionTimeout = value;
			get => _workItemActionTimeout;
		}

		Task ITaskQueue.AddAsync(string id, Action<CancellationToken> action, CancellationToken token)
		{
			// Once disposal has started nothing is queued and an already completed task is
			// returned, so the action never runs.
			if (!_isDisposing)
			{
				// Starts the consumer on the first add; later calls find it already created.
				Run();

				var workItem = new WorkItem(id, action, token);
				// Add throws OperationCanceledException if the caller's token is already
				// cancelled.
				_workItems.Add(workItem, token);

				return workItem.Task;
			}

			return Task.CompletedTask;
		}

		Task ITaskQueue.AddAsync(string id, Func<CancellationToken, Task> action, CancellationToken token)
		{
			if (!_isDisposing)
			{
				Run();

				var workItem = new WorkItemTask(id, action, token);
				_workItems.Add(workItem, token);

				return workItem.Task;
			}

			return Task.CompletedTask;
		}

		Task<T> ITaskQueue.AddAsync<T>(string id, Func<CancellationToken, Task<T>> action, CancellationToken token)
		{
			if (!_isDisposing)
			{
				Run();

				var workItem = new WorkItemTask<T>(id, action, token);
				_workItems.Add(workItem, token);

				return workItem.Task;
			}

			// During disposal the caller gets default(T) and the action does not run.
			return Task.FromResult(default(T));
		}

		Task ITaskQueue.AddAsync(string id, Func<CancellationToken, Task> action, TimeSpan delay, CancellationToken token)
		{
			// A zero delay skips the timer and queues the item at once.
			if (delay == TimeSpan.Zero)
			{
				return ((ITaskQueue)this).AddAsync(id, action, token);
			}

			if (!_isDisposing)
			{
				Run();

				var key = (id: id, delay: delay);
				// The update delegate keeps the existing entry, so a second call with the same id
				// and delay while a timer is pending reuses that timer and its first action; the
				// new action is not queued.
				var lazyTimer = _delayTimer.AddOrUpdate(key, k => new Lazy<CancelableTimer>(() =>
				{
					var timer = new CancelableTimer(delay);
					timer.Tick += sender =>
					{
						// Removing the key first means only one tick can queue the item, and a
						// later call with the same key builds a new timer.
						if (_delayTimer.TryRemove(key, out var lazyTimerTmp))
						{
							// A cancelled timer or a started disposal stops the item from being
							// queued.
							if (!lazyTimerTmp.Value.IsCancellationRequested &&
								!_isDisposing &&
								!_workItems.IsAddingCompleted)
							{
								_workItems.Add(new WorkItemTask(id, action, token), token);
							}

							lazyTimerTmp.Value.Dispose();
						}
					};

					return timer;
				}), (k, t) => t);

				// The caller gets the timer's task, not a task of the item queued on tick.
				return lazyTimer.Value.StartAsync();
			}

			return Task.CompletedTask;
		}

		void ITaskQueue.FailAllQueued(Exception exception)
		{
			// Items stay in the queue and are only marked; each fails with the exception instead
			// of running when the consumer reaches it.
			if (!_isDisposing)
			{
				foreach (var workItem in _workItems)
				{
					workItem.Fail(exception);
				}
			}
		}

		#endregion

		#region private methods

		private void Run()
		{
			// The task field is never reset, so one consumer serves the queue for the object's
			// lifetime.
			if (_consumeTask == null)
			{
				_consumeTaskCts?.Cancel();
				_consumeTaskCts = new CancellationTokenSource();

				_consumeTask = Task.Factory.StartNew(() =>
				{
					try
					{
						// Held locally because Dispose sets the field to null after cancelling it.
						var consumeCancellationToken = _consumeTaskCts;
						// Blocks while the queue is empty and ends once adding is completed and
						// the queue is drained.
						foreach (var currentWorkItem in _workItems.GetConsumingEnumerable())
						{
							// Items taken after disposal has begun are failed in the else branch
							// instead of run.
							if (!_isDisposing)
							{
								Interlocked.Increment(ref _isProcessing);
								_processingWorkItem = currentWorkItem;

								// The item's token trips after the timeout or when the consumer is
								// cancelled, but the wait uses only the timeout. With the default
								// of 30 seconds, a slow item makes the consumer log the
								// cancellation and move on while the action may still be running.
								using (var cts = new CancellationTokenSource(_workItemActionTimeout))
								using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, consumeCancellationToken.Token))
								{
									try
									{
										linkedCts.Token.ThrowIfCancellationRequested();

										currentWorkItem.DoAsync(linkedCts.Token)
											.Wait(cts.Token);

										if (!_isDisposing)
										{
											// Thresholds are read after each item. Example: with a
											// logging threshold of 100 and a reset threshold of
											// 1000, 150 waiting items log their ids at debug
											// level, and 1001 waiting items are all failed.
											var itemsOverflowLoggingThreshold = _configuration.MaxItemsLoggingThreshold;
											var itemsOverflowResetThreshold = _configuration.MaxItemsResetThreshold;
											var itemCount = _workItems.Count;

											if (itemCount > itemsOverflowLoggingThreshold &&
												_logger.IsDebugEnabled)
											{
												var workItems = _workItems.ToArray();

												_logger.Debug($"{_owner}: Possibly too many elements in the queue ({workItems.Length} > {itemsOverflowLoggingThreshold}):");
												foreach (var workItem in workItems)
												{
													_logger.Debug($"  {workItem.Id}");
												}
											}

											// Clearing fails pending items, so their callers'
											// tasks complete with an exception.
											if (itemCount > itemsOverflowResetThreshold)
											{
												if (_logger.IsWarnEnabled)
												{
													_logger.Warn($"{_owner}: Too many elements in the queue (> {itemsOverflowResetThreshold}) - clearing queue!");
												}

												while (_workItems.TryTake(out var workItemDispose))
												{
													workItemDispose.Fail(new InvalidOperationException($"{_owner}: Queue cleared because it held too many elements."));
													workItemDispose.DoAsync(CancellationToken.None);
												}
											}
										}
									}
									catch (Exception ex)
									{
										// Timeouts and errors from an item are only logged, and
										// the loop goes on with the next item.
										if (_logger.IsWarnEnabled)
										{
											_logger.Warn($"{_owner}: Exception in runtime task '{currentWorkItem.Id}' (isCanceled={linkedCts.IsCancellationRequested}): {ex}");
										}
									}
									finally
									{
										Interlocked.Decrement(ref _isProcessing);
									}
								}
							}
							else
							{
								currentWorkItem.Fail(new ObjectDisposedException(nameof(TaskQueueTask)));
								currentWorkItem.DoAsync(CancellationToken.None);
							}

							if (_isDisposed)
							{
								break;
							}
						}
					}
					catch (ObjectDisposedException)
					{
					}
					catch (ArgumentNullException)
					{
					}

					// Reached when the queue completes, after disposal, or when the collection
					// throws because it was disposed.
					return true;
				}, TaskCreationOptions.LongRunning);
			}
		}

		#endregion

		#region class WorkItem

		/// <summary>
		/// Wraps a synchronous action: DoAsync runs it inline and settles the item's task, whose
		/// continuations run asynchronously so the caller's code does not run on the consumer
		/// thread.
		/// </summary>
		[DebuggerDisplay("{" + nameof(_id) + "}")]
		private class WorkItem : IWorkItem
		{
			private readonly string _id;
			private readonly TaskCompletionSource<object> _taskCompletionSource;
			private readonly Action<CancellationToken> _action;
			private readonly CancellationToken _token;

			private Exception _failException;

			internal Task Task => _taskCompletionSource.Task;

			internal WorkItem(string id, Action<CancellationToken> action, CancellationToken token)
			{
				_id = id;
				_action = action;
				_token = token;
				_taskCompletionSource = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
			}

			string IWorkItem.Id => _id;

			Task IWorkItem.DoAsync(CancellationToken token)
			{
				// A stored failure wins over cancellation, and the action is never called.
				if (_failException != null)
				{
					_taskCompletionSource.SetException(_failException);
					return Task;
				}

				// Either the caller's token or the consumer's token cancels the item before it
				// starts.
				if (_token.IsCancellationRequested ||
					token.IsCancellationRequested)
				{
					_taskCompletionSource.SetCanceled();
					return Task;
				}

				try
				{
					using (var cts = CancellationTokenSource.CreateLinkedTokenSource(_token, token))
					{
						_action(cts.Token);
					}
				}
				catch (OperationCanceledException)
				{
					// Cancellation thrown by the action marks the task cancelled rather than
					// faulted.
					_taskCompletionSource.SetCanceled();
					return Task;
				}
				catch (Exception ex)
				{
					_taskCompletionSource.SetException(ex);
					return Task;
				}

				_taskCompletionSource.SetResult(null);

				return Task;
			}

			void IWorkItem.Fail(Exception exception)
			{
				// Only records the exception; the task fails when DoAsync is next called.
				_failException = exception;
			}
		}

		#endregion

		#region class WorkItemTask

		/// <summary>
		/// Follows the same steps as WorkItem for an asynchronous action; DoAsync awaits it, so the
		/// consumer's wait covers the whole action.
		/// </summary>
		[DebuggerDisplay("{" + nameof(_id) + "}")]
		private class WorkItemTask : IWorkItem
		{
			private readonly string _id;
			private readonly Func<CancellationToken, Task> _action;
			private readonly CancellationToken _token;
			private readonly TaskCompletionSource<object> _taskCompletionSource;

			private Exception _failException;

			internal Task Task => _taskCompletionSource.Task;

			internal WorkItemTask(string id, Func<CancellationToken, Task> action, CancellationToken token)
			{
				_id = id;
				_action = action;
				_token = token;
				_taskCompletionSource = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
			}

			string IWorkItem.Id => _id;

			async Task IWorkItem.DoAsync(CancellationToken token)
			{
				if (_failException != null)
				{
					_taskCompletionSource.SetException(_failException);
					return;
				}

				if (_token.IsCancellationRequested ||
					token.IsCancellationRequested)
				{
					_taskCompletionSource.SetCanceled();
					return;
				}

				try
				{
					using (var cts = CancellationTokenSource.CreateLinkedTokenSource(_token, token))
					{
						await _action(cts.Token)
							.ConfigureAwait(false);
					}
				}
				catch (OperationCanceledException)
				{
					_taskCompletionSource.SetCanceled();
					return;
				}
				catch (Exception ex)
				{
					_taskCompletionSource.SetException(ex);
					return;
				}

				_taskCompletionSource.SetResult(null);
			}

			void IWorkItem.Fail(Exception exception)
			{
				_failException = exception;
			}
		}

		#endregion

		#region class WorkItemTask<T>

		/// <summary>
		/// Generic form that hands the action's result to the caller's task.
		/// </summary>
		[DebuggerDisplay("{" + nameof(_id) + "}")]
		private class WorkItemTask<T> : IWorkItem
		{
			private readonly string _id;
			private readonly Func<CancellationToken, Task<T>> _action;
			private readonly CancellationToken _token;
			private readonly TaskCompletionSource<T> _taskCompletionSource;

			private Exception _failException;

			internal Task<T> Task => _taskCompletionSource.Task;

			internal WorkItemTask(string id, Func<CancellationToken, Task<T>> action, CancellationToken token)
			{
				_id = id;
				_action = action;
				_token = token;
				_taskCompletionSource = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			}

			string IWorkItem.Id => _id;

			async Task IWorkItem.DoAsync(CancellationToken token)
			{
				if (_failException != null)
				{
					_taskCompletionSource.SetException(_failException);
					return;
				}

				T result;

				if (_token.IsCancellationRequested ||
					token.IsCancellationRequested)
				{
					_taskCompletionSource.SetCanceled();
					return;
				}

				try
				{
					using (var cts = CancellationTokenSource.CreateLinkedTokenSource(_token, token))
					{
						result = await _action(cts.Token)
							.ConfigureAwait(false);
					}
				}
				catch (OperationCanceledException)
				{
					_taskCompletionSource.SetCanceled();
					return;
				}
				catch (Exception ex)
				{
					_taskCompletionSource.SetException(ex);
					return;
				}

				_taskCompletionSource.SetResult(result);
			}

			void IWorkItem.Fail(Exception exception)
			{
				_failException = exception;
			}
		}

		#endregion

		#region class IWorkItem

		/// <summary>
		/// The shape the consumer relies on: DoAsync runs or settles an item, and Fail makes it
		/// settle with an exception instead of running.
		/// </summary>
		private interface IWorkItem
		{
			string Id { get; }

			Task DoAsync(CancellationToken token);
			void Fail(Exception exception);
		}

		#endregion
	}
}
