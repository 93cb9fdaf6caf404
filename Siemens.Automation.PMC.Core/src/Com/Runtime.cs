/*
 * Runs all work for one device through a lazily created task queue, connecting on demand and
 * polling subscribed datapoints. Each caller of the start and device-action entry points takes a
 * start id in _startIds. When the last id is released, the connection is closed cleanly. The
 * private ExecuteDeviceActionAsync connects if needed, replaces the shared ComData and runs the
 * action. The "Default" action's ExecuteAsync starts polling, and PollAsync keeps re-queuing
 * itself per cycle time while subscriptions registered by WhenDataAvailable remain. Init must be
 * called before any queued work, because the queue is named from the device on first access.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

// ReSharper disable CoVariantArrayConversion

namespace Siemens.Automation.PMC.Core.Com
{
  public class Runtime : IRuntime, IDisposable, IRuntimeInternalConnection, IRuntimeInternalReset, IRuntimeInternalSubscription
  {
    private static readonly ILog _logger = Log.GetLogger(typeof(Runtime), "");
    private readonly IDeviceActionFactory _deviceActionFactory;
    private readonly IComputedDataPointActionFactory _computedDataPointActionFactory;
    /// <summary>
    /// Created on first use through TaskQueue, or by Dispose, which reads Value unconditionally.
    /// </summary>
    private readonly Lazy<ITaskQueue> _taskQueue;
    private bool _isDisposing;
    private bool _isDisposed;
    private IDevice _device;
    private readonly RuntimeSubscriptions _subscriptions;

    /// <summary>
    /// Pairs the open communication with its datapoint feature. The runtime replaces whole
    /// instances instead of editing one. After Disconnect both getters throw
    /// OperationCanceledException, so in-flight work reading them ends as cancelled rather than
    /// with a null reference.
    /// </summary>
    private class ComData
    {
      private ICommunication _communication;
      private ICommunicationFeatureDataPoints _dataPointsFeature;

      public ComData(ICommunication communication) => _communication = communication;

      public ICommunication Communication
      {
        get
        {
          if (_communication == null)
            throw new OperationCanceledException("Communication was canceled");
          return _communication;
        }
      }

      public ICommunicationFeatureDataPoints DataPointsFeature
      {
        get
        {
          if (_dataPointsFeature == null)
            throw new OperationCanceledException("Communication was canceled");
          return _dataPointsFeature;
        }
      }

      public bool IsConnected => _communication?.IsConnected ?? false;

      /// <summary>
      /// True only after StartAsync has fetched the feature; Disconnect clears it again.
      /// </summary>
      public bool IsStarted => _dataPointsFeature != null;

      /// <summary>
      /// Both fields are cleared before the captured communication is disconnected, so concurrent
      /// readers already see the cancelled state while the disconnect runs.
      /// </summary>
      public void Disconnect(bool isCleanExit)
      {
        var tmp = _communication;

        _dataPointsFeature = null;
        _communication = null;

        tmp?.Disconnect(isCleanExit);
      }

      public async Task StartAsync(IDevice device)
      {
        // The field is read once into a local; if it is null nothing is fetched and IsStarted
        // stays false.
        var tmp = _communication;

        if (tmp != null)
        {
          var feature = await tmp.GetFeatureAsync<ICommunicationFeatureDataPoints>(device).ConfigureAwait(false);
          _dataPointsFeature = feature;
        }
      }
    }

    /// <summary>
    /// Handle returned by StartAsync. Disposing it releases its start id through the interface
    /// StopAsync. That call queues the release after DisconnectDelay and also drops the id from the
    /// validated-start set.
    /// </summary>
    private class RuntimeConnection : IRuntimeConnection, IDisposable, IAsyncDisposable
    {
      private readonly IRuntimeInternalConnection _runtimeInternal;
      private readonly Guid _startId;

      public RuntimeConnection(IRuntimeInternalConnection runtimeInternal, Guid startId)
      {
        _runtimeInternal = runtimeInternal;
        _startId = startId;
      }

      /// <summary>
      /// Starts the asynchronous stop without waiting for the queued release.
      /// </summary>
      public void Dispose() => DisposeAsync();

      public async Task DisposeAsync() => await _runtimeInternal.StopAsync(_startId).ConfigureAwait(false);
    }

    private ITaskQueue TaskQueue
    {
      get
      {
        // The owner name is set only when the first access creates the queue; _device.Name must be
        // available then.
        if (!_taskQueue.IsValueCreated)
          _taskQueue.Value.Owner = "Runtime:" + _device.Name;

        return _taskQueue.Value;
      }
    }

    /// <summary>
    /// Starts with a null communication so IsConnected and IsStarted read false without null
    /// checks.
    /// </summary>
    private ComData _comData = new ComData(null);

    public Runtime(IDeviceActionFactory deviceActionFactory, IComputedDataPointActionFactory computedDataPointActionFactory, Func<ITaskQueue> taskQueueFactory)
    {
      _deviceActionFactory = deviceActionFactory;
      _computedDataPointActionFactory = computedDataPointActionFactory;
      _taskQueue = new Lazy<ITaskQueue>(taskQueueFactory);
      _subscriptions = new RuntimeSubscriptions(this);
      _comData = new ComData(null);
    }

    private bool IsConnected => _comData.IsConnected;

    private bool IsStarted => _comData.IsStarted;

    /// <summary>
    /// One entry per active user, covering both returned connections and running actions. When it
    /// empties, DecrementUsage disconnects with isCleanExit true.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, Guid> _startIds = new ConcurrentDictionary<Guid, Guid>();
    /// <summary>
    /// Start ids whose action had device validation enabled. A non-empty set on a connected runtime
    /// lets StartAsync skip running the default action again.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, Guid> _runtimeStartIds = new ConcurrentDictionary<Guid, Guid>();
    /// <summary>
    /// One entry per cycle time with a poll already queued, so a second request for the same cycle
    /// adds no duplicate poll.
    /// </summary>
    private readonly ConcurrentDictionary<TimeSpan, Lazy<TimeSpan>> _runningPollingCycles = new ConcurrentDictionary<TimeSpan, Lazy<TimeSpan>>();

    #region Disposable support

    public void Dispose() => Dispose(true);

    protected virtual void Dispose(bool disposing)
    {
      // The flags make repeated calls no-ops.
      if (!disposing || _isDisposing || _isDisposed)
        return;

      _isDisposing = true;

      // Subscriptions go first, then the queue, so no new polls are queued. The id sets are then
      // cleared and the connection closed without a clean exit.
      _subscriptions?.Dispose();

      _taskQueue.Value.Dispose();

      _startIds.Clear();
      _runtimeStartIds.Clear();

      Disconnect(false);

      _isDisposed = true;
    }

    #endregion Disposable support

    #region Runtime

    /// <summary>
    /// Delay before a non-forced StopAsync releases a start id, keeping the connection open briefly
    /// for follow-up work.
    /// </summary>
    TimeSpan IRuntime.DisconnectDelay { get; set; }

    bool IRuntime.IsConnected => IsConnected;

    IRuntime IRuntime.Init(IDevice device)
    {
      ThrowIfDisposing();

      _device = device;

      return this;
    }

    /// <summary>
    /// Queues an arbitrary action without taking a start id, so it neither connects nor keeps the
    /// connection alive. If the runtime was disposed before the item runs, the action still runs
    /// but gets an already-cancelled token. An OperationCanceledException turns the returned task
    /// cancelled.
    /// </summary>
    Task IRuntime.ExecuteActionAsync(string actionId, Func<CancellationToken, Task> action, CancellationToken token)
    {
      ThrowIfDisposing();

      var tcs = new TaskCompletionSource<object>();
      TaskQueue.AddAsync($"ExecuteActionAsync: '{actionId}' for device '{_device?.Name}'", async token2 =>
      {
        try
        {
          var processToken = token2;
          if (_isDisposing || _isDisposed)
          {
            var cts = new CancellationTokenSource();
            cts.Cancel();
            processToken = cts.Token;
          }

          await action(processToken).ConfigureAwait(false);
          tcs.SetResult(null);
        }
        catch (OperationCanceledException)
        {
          tcs.SetCanceled();
        }
        catch (Exception e)
        {
          tcs.SetException(e);
        }
      }, token);

      return tcs.Task;
    }

    /// <summary>
    /// Holds an outer start id for the whole call; the continuation releases it after
    /// DisconnectDelay and then rethrows or returns the result. The inner method takes a second id
    /// for the running action itself, so the connection stays up until both are released.
    /// </summary>
    Task<TDeviceAction> IRuntime.ExecuteDeviceActionAsync<TInit, TDeviceAction>(string commandName, Action<TInit> initDeviceAction, 
      IProgress<DeviceActionProgress> progress, CancellationToken token)
    {
      ThrowIfDisposing();

      var startId = IncrementUsage();
      var id = $"{nameof(IRuntime.ExecuteDeviceActionAsync)}({startId}): {_device?.Name} ({commandName})";

      var tcs = new TaskCompletionSource<TDeviceAction>(id);

      TaskQueue.AddAsync(id, async processToken =>
      {
        try
        {
          ThrowIfDisposing();
          processToken.ThrowIfCancellationRequested();
          await ExecuteDeviceActionAsync(startId, commandName, initDeviceAction, progress, token, processToken, tcs).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
          tcs.SetCanceled();
        }
        catch (Exception e)
        {
          tcs.SetException(e);
        }
      }, token);

      return tcs.Task.ContinueWith(t =>
      {
        StopAsync(startId, false);

        t.RethrowIf(null);
        return t.Result;
      }, CancellationToken.None);
    }

    /// <summary>
    /// Skipped silently if the runtime was disposed before the item runs; cancellation follows the
    /// context's user token.
    /// </summary>
    void IRuntime.EnqueueDeviceActionPart(IDeviceActionPart part, DeviceActionContext context)
    {
      ThrowIfDisposing();

      TaskQueue.AddAsync("EnqueueDeviceActionPart: " + _device?.Name + " (" + part.Id + ")", async processToken =>
      {
        if (_isDisposing || _isDisposed)
          return;

        await context.Queue.ExecuteAsync(part, processToken).ConfigureAwait(false);
      }, context.UserCancellationToken);
    }

    /// <summary>
    /// On success the start id stays held and is returned inside a RuntimeConnection. On failure,
    /// the disposable handed to RethrowIf calls StopAsync for the id. That release is forced
    /// immediately when the inner exception is a DeviceValidationException, otherwise it is queued
    /// after DisconnectDelay.
    /// </summary>
    Task<IRuntimeConnection> IRuntime.StartAsync(Action<IDeviceActionInit> init, IProgress<RuntimeStartProgress> progress, CancellationToken token)
    {
      token.ThrowIfCancellationRequested();
      ThrowIfDisposing();

      var startId = IncrementUsage();
      var tcs = new TaskCompletionSource<IDeviceAction>();
      var id = $"{nameof(IRuntime.StartAsync)}({startId}), {_device?.Name}";

      TaskQueue.AddAsync(id, async processToken =>
      {
        try
        {
          ThrowIfDisposing();
          processToken.ThrowIfCancellationRequested();

          // Already connected and validated by an earlier start: only the datapoint feature is
          // refetched and polling rescheduled.
          if (IsConnected && !_runtimeStartIds.IsEmpty)
          {
            await 
              StartAsync()
                .ConfigureAwait(false);

            tcs.SetResult(null);
          }
          else
          {
            // A fresh start clears stale validation ids, then connects, validates and starts
            // polling in one queued step through the "Default" action.
            _runtimeStartIds.Clear();

            await ExecuteDeviceActionAsync<IDefaultDeviceActionInit, IDeviceAction>(startId, "Default", initTmp =>
            {
              init?.Invoke(initTmp);
              // Overrides the default action's execution so that completing it starts datapoint
              // polling.
              initTmp.ExecuteAsync = () => StartAsync();
            }, progress: null, token, processToken, tcs)
              .ConfigureAwait(false);
          }
        }
        catch (OperationCanceledException)
        {
          _logger.Warn($"{id}: Canceled");

          tcs.SetCanceled();
        }
        catch (Exception e)
        {
          _logger.Error($"{id}: Error: {e}");

          tcs.SetException(e);
        }
      }, token);

      return tcs.Task.ContinueWith(t =>
      {
        t.RethrowIf(Disposable.Create(() =>
        {
          var isDeviceValidationEnabled = t.Exception?.InnerException is DeviceValidationException;
          StopAsync(startId, isDeviceValidationEnabled);
        }));

        return (IRuntimeConnection) new RuntimeConnection(this, startId);
      }, CancellationToken.None);
    }

    /// <summary>
    /// Each subscription builds its own channel list: non-null channels, each followed by its
    /// dependants that report IsSupportedAsync. An empty list completes at once. Otherwise a
    /// one-shot timer registers the subscription under cycleTime after delay, and schedules an
    /// immediate poll if the runtime is already started. If not started, StartAsync picks the cycle
    /// time up later from _subscriptions.
    /// </summary>
    IObservable<ChangedValues> IRuntime.WhenDataAvailable(IEnumerable<IPollable> channels, TimeSpan cycleTime, TimeSpan delay)
    {
      var id = $"{nameof(IRuntime.WhenDataAvailable)}({cycleTime}, {delay}), {_device?.Name}";

      _logger.Debug(id);
      ThrowIfDisposing();

      return Observable.Create<ChangedValues>(async observer =>
      {
        if (_isDisposing || _isDisposed)
        {
          observer.OnError(new ObjectDisposedException(nameof(Runtime)));
          return () => { };
        }

        var channelsTmp = new List<IPollable>(channels.CountForReserve(64));
        if (channels != null)
        {
          foreach (var channel in channels)
          {
            if (channel == null)
              continue;

            channelsTmp.Add(channel);

            var dependedPollables = (await channel.GetDependantPollables().WhereAsync(async x => await x.IsSupportedAsync().ConfigureAwait(false)).ConfigureAwait(false));
            channelsTmp.AddRange(dependedPollables);
          }
        }

        if (channelsTmp.Count <= 0)
        {
          observer.OnCompleted();
          return () => { };
        }

        var runtimeSubscription = new RuntimeSubscription(_subscriptions, channelsTmp, observer);

        TimerCallback timerCallback = s =>
        {
          if (!runtimeSubscription.IsDisposed)
          {
            var isStarted = IsStarted;
            _subscriptions.Add(cycleTime, runtimeSubscription);
            if (isStarted)
              AddPollingCycle(cycleTime, TimeSpan.Zero);
          }
        };

        // A period of -1 ms makes the timer fire once only.
        var timer = new Timer(timerCallback, null, delay, TimeSpan.FromMilliseconds(-1));

        // Disposal stops a pending timer and unregisters the subscription.
        return () =>
        {
          timer.Dispose();
          runtimeSubscription.Dispose();
        };
      });
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// The update delegate returns the existing entry, so only the first request per cycle stores a
    /// Lazy. Reading Value on the stored Lazy enqueues the poll once per entry. PollAsync removes
    /// the entry as it starts, so the next request can enqueue again.
    /// </summary>
    private void AddPollingCycle(TimeSpan cycleTime, TimeSpan delay)
    {
      _ = _runningPollingCycles.AddOrUpdate(cycleTime, v =>
      {
        Func<CancellationToken, Task> action = async token =>
        {
          await PollAsync(cycleTime).ConfigureAwait(false);
        };

        return new Lazy<TimeSpan>(() =>
        {
          TaskQueue.AddAsync($"{nameof(PollAsync)}: {_device?.Name}, {cycleTime}", action, delay, CancellationToken.None);

          return v;
        });
      }, (k, v) => v).Value;
    }

    /// <summary>
    /// Before connecting, a gateway parent gets a quiet default device action with confirmation and
    /// error display off; its failures are only logged. The communication is held in a
    /// Disposer.Create wrapper and returned through DetachValue only after its ConnectAsync
    /// succeeds.
    /// </summary>
    async Task<ICommunication> ConnectAsync(CancellationToken token)
    {
      token.ThrowIfCancellationRequested();

      var links = await _device.GetLinksAsync().ConfigureAwait(false);
      if (links != null)
      {
        var parent = await links.GetGatewayParentAsync().ConfigureAwait(false);
        if (parent != null)
        {
          try
          {
            await parent.Runtime.ExecuteDeviceActionAsync("Default", (IDeviceActionInit init) =>
                {
                  init.IsConfirmationEnabled = false;
                  init.IsDisplayErrorEnabled = false;
                  init.IsQuiet = true;
                }, null, CancellationToken.None)
              .ConfigureAwait(false);
          }
          catch (Exception e)
          {
            _logger.Warn($"{nameof(ConnectAsync)}, {_device?.Name}: " +
                         $"Ignoring exception during device validation of gateway device: {e}");
          }
        }
      }

      var comInterfaceTask = _device.GetComInterfaceAsync().ConfigureAwait(false);

      var communicationTask = (await comInterfaceTask).GetAsync();
      var communicationValue = await communicationTask.ConfigureAwait(false);

      using (var communication = Disposer.Create(communicationValue))
      {
        if (communication.Value == null)
          throw new CommunicationException($"Could not connect to device '{_device}'!");

        try
        {
          await communication.Value.ConnectAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
          // A failed connect also tears down the current ComData and clears polling and validation
          // state; non-cancel errors are wrapped in CommunicationException.
          Disconnect(false);
          throw;
        }
        catch (Exception e)
        {
          Disconnect(false);

          throw new CommunicationException($"Could not connect to device '{_device}'!", e);
        }

        return communication.DetachValue();
      }
    }

    void Disconnect(bool isCleanExit = false)
    {
      _logger.Debug($"{nameof(Disconnect)}(isCleanExit={isCleanExit}), {_device?.Name}");

      // Clearing these makes the next StartAsync take the full default-action path and lets
      // polling be rescheduled from scratch.
      _runningPollingCycles.Clear();
      _runtimeStartIds.Clear();

      _comData.Disconnect(isCleanExit);
    }

    Guid IncrementUsage()
    {
      Guid startId;
      // Retries on the unlikely GUID collision so every id is unique in _startIds.
      do
      {
        startId = Guid.NewGuid();
      }
      while (!_startIds.TryAdd(startId, startId));

      return startId;
    }

    /// <summary>
    /// Removing an unknown id still checks the count, so it disconnects whenever the set is empty.
    /// </summary>
    void DecrementUsage(Guid startId)
    {
      _startIds.TryRemove(startId, out var _);

      if (_startIds.Count == 0)
        Disconnect(true);
    }

    /// <summary>
    /// Creates the action for the device type and command; it must also implement TDeviceAction. If
    /// not connected, it connects and replaces ComData, after disconnecting the old one cleanly. It
    /// takes a second id for the running action and records the outer id as validated when
    /// validation is enabled. The action is started without awaiting. Its continuation disposes it,
    /// releases the second id and completes tcs. The release is immediate after a
    /// DeviceValidationException, otherwise queued. On failure before start, a disposable init
    /// object is disposed and the error rethrown.
    /// </summary>
    async Task<TDeviceAction> ExecuteDeviceActionAsync<TInit, TDeviceAction>(Guid startId, string commandName, Action<TInit> initDeviceAction,
      IProgress<DeviceActionProgress> progress, CancellationToken userToken, CancellationToken processToken, TaskCompletionSource<TDeviceAction> tcs)
      where TInit : class, IDeviceActionInit where TDeviceAction : class, IDeviceAction
    {
      var deviceActionInit = _deviceActionFactory.Create<TInit>(_device.TypeId, commandName);
      if (deviceActionInit == null)
        throw new NotSupportedException($"DeviceAction '{commandName}' with interface '{typeof(TInit).FullName}' not found");

      try
      {
        if (!(deviceActionInit is TDeviceAction deviceAction))
          throw new InvalidCastException($"DeviceAction '{commandName}' has to implement {nameof(IDeviceAction)} and '{typeof(TDeviceAction).FullName}'");

        initDeviceAction?.Invoke(deviceActionInit);

        if (!IsConnected)
        {
          var communication = await ConnectAsync(processToken).ConfigureAwait(false);

          _comData?.Disconnect(true);
          _comData = new ComData(communication);
        }

        var startId2 = IncrementUsage();
        _logger.Debug($"{nameof(ExecuteDeviceActionAsync)}({startId},{startId2}), {_device?.Name}: {commandName}");

        var isDeviceValidationEnabled = deviceActionInit.IsDeviceValidationEnabled;
        if (isDeviceValidationEnabled)
          _runtimeStartIds.AddOrUpdate(startId, startId, (k, v) => v);

        deviceAction.ExecuteAsync(_comData.Communication, _device, progress, userToken, processToken)
          .ContinueWith(t =>
          {
            deviceAction.Dispose();

            var newIsDeviceValidationEnabled = t.Exception?.InnerException is DeviceValidationException;
            StopAsync(startId2, newIsDeviceValidationEnabled, isDeviceValidationEnabled);

            tcs.SetFromTask(t, deviceAction);

            return Task.CompletedTask;
          }, CancellationToken.None);

        return deviceAction;
      }
      catch
      {
        (deviceActionInit as IDisposable)?.Dispose();
        throw;
      }
    }

    /// <summary>
    /// Fetches the datapoint feature, then schedules an immediate poll for every cycle time that
    /// already has subscriptions.
    /// </summary>
    async Task StartAsync()
    {
      var pollingTask = _comData.StartAsync(_device);

      await pollingTask.ConfigureAwait(false);

      foreach (var cycleTime in _subscriptions.GetCycleTimes())
      {
        AddPollingCycle(cycleTime, TimeSpan.Zero);
      }
    }

    async Task PollAsync(TimeSpan cycleTime)
    {
      // Removed first so a reschedule during this poll can enqueue the next one.
      _runningPollingCycles.TryRemove(cycleTime, out var _);

      // Without a started feature the runtime disconnects and pushes empty values to the
      // subscriptions instead of reading.
      if (!IsStarted)
      {
        _logger.Error(nameof(PollAsync) + ", " + _device?.Name + ": No connection in polling cycle!");

        Disconnect();
        _subscriptions.OnNext(new DataPointValues());

        return;
      }

      var subscriptions = _subscriptions.GetSubscriptions(cycleTime);

      try
      {
        if (subscriptions.Count > 0)
        {
          var tcs = new TaskCompletionSource<object>();

          // Computed-only subscriptions need no device read, so each is paired with empty values.
          // These are emitted before the read results of the address-based subscriptions.
          var dataPointsObservable = subscriptions.Where(subscription => subscription.IsComputedOnly)
            .Select(data => (data: (IDataPointValues) new DataPointValues(), data)).ToObservable();

          var runtimeObservable = _comData.DataPointsFeature
            .WhenDataPointsRead(_comData.Communication, subscriptions.Where(x => !x.IsComputedOnly).Select(x => (x.Addresses, x)));

          // Any result whose subscription is still live and has computed datapoints is run through
          // their actions in dependency order. Each writes into a composite over the read values.
          // An unknown computed datapoint fails the whole poll.
          var observable =
            dataPointsObservable
              .Concat(runtimeObservable)
              .If(x => !x.Item2.IsDisposed && x.Item2.Addresses.Any(y => y is IComputedDataPoint),
                x => 
                  Observable.FromAsync(async _ =>
                  {
                    var dataPointValuesComposite = new DataPointValuesComposite(x.Item1);

                    foreach (var computedDataPoint in x.Item2.Addresses.OfType<IComputedDataPoint>().SortByDependencies())
                    {
                      var action = _computedDataPointActionFactory.Create(_device.TypeId, computedDataPoint.Name);
                      if (action == null) 
                        throw new NotSupportedException($"Calculated datapoint '{computedDataPoint.Name}' not found");

                      await action.ExecuteAsync(_device, computedDataPoint, dataPointValuesComposite).ConfigureAwait(false);
                    }

                    return (data: (IDataPointValues) dataPointValuesComposite, x.Item2);
                  }),
                x => Observable.Return(x)
              );

          observable.Subscribe(
            x =>
            {
              try
              {
                // Exceptions from one subscriber are logged so the rest of the batch still gets
                // its values.
                x.Item2.OnNext(x.Item1);
              }
              catch (Exception e)
              {
                _logger.Error($"{nameof(PollAsync)}, {_device?.Name}: Caught exception in OnNext: {e}");
              }
            }, ex => { tcs.SetException(ex); }, () =>
            {
              // A zero cycle time is a one-shot read, so its subscribers are completed after the
              // batch.
              if (cycleTime == TimeSpan.Zero)
              {
                Parallel.ForEach(subscriptions, x => x.OnCompleted());
              }

              // If subscriptions remain, the next poll is queued with delay equal to the cycle,
              // e.g. 500 ms cycle, next poll 500 ms after this one completes.
              if (!_subscriptions.IsEmptyCycleTime(cycleTime))
              {
                AddPollingCycle(cycleTime, cycleTime);
              }

              tcs.SetResult(null);
            });

          await tcs.Task.ConfigureAwait(false);
        }
      }
      catch (Exception ex)
      {
        _logger.Error($"{nameof(PollAsync)}, {_device?.Name}: Caught exception: {ex}");
        Disconnect();
        Parallel.ForEach(subscriptions, x => x.OnError(ex));
      }
    }

    #endregion

    #region IRuntimeInternalConnection

    /// <summary>
    /// Ignored while disposing. A forced release decrements on the calling thread at once.
    /// Otherwise the release is queued after DisconnectDelay. When isDeviceValidationEnabled is
    /// set, the id is also dropped from the validated-start set.
    /// </summary>
    private Task StopAsync(Guid startId, bool isForceDecrement, bool isDeviceValidationEnabled = false)
    {
      if (!_isDisposing)
      {
        if (isForceDecrement)
        {
          if (isDeviceValidationEnabled)
            _runtimeStartIds.TryRemove(startId, out var _);

          DecrementUsage(startId);
        }
        else
        {
          IRuntime runtime = this;

          return _taskQueue.Value.AddAsync($"{nameof(StopAsync)}({startId}): {_device?.Name}", token2 =>
          {
            if (isDeviceValidationEnabled)
              _runtimeStartIds.TryRemove(startId, out var _);

            DecrementUsage(startId);

            return Task.CompletedTask;
          }, runtime.DisconnectDelay, CancellationToken.None);
        }
      }

      return Task.CompletedTask;
    }

    Task IRuntimeInternalConnection.StopAsync(Guid startId) => StopAsync(startId, false, true);

    #endregion IRuntimeInternalConnection

    #region IRuntimeInternalReset

    /// <summary>
    /// Replaces ComData with an empty one. IsConnected and IsStarted then read false, and the next
    /// device action connects afresh.
    /// </summary>
    void IRuntimeInternalReset.ResetCommunication()
    {
      _comData = new ComData(null);
    }

    #endregion IRuntimeInternalReset

    #region IRuntimeInternalSubscription

    void IRuntimeInternalSubscription.Unregister(RuntimeSubscription subscription) => _subscriptions.Remove(subscription);

    #endregion IRuntimeInternalSubscription

    /// <summary>
    /// Guards every public entry point; it also throws once disposal has begun, not only after it
    /// finished.
    /// </summary>
    void ThrowIfDisposing()
    {
      if (_isDisposing || _isDisposed)
        throw new ObjectDisposedException(nameof(Runtime));
    }
  }
}
