/*
 * Base for device monitoring providers: it polls a device's runtime channels and publishes breaker
 * status changes, message log entries and errors through three Rx subjects. Per-connection state
 * is the cancellation source, the CompositeDisposable of subscriptions and the last seen counter
 * and status values. Disconnect resets all of it and completes and replaces the subjects, so
 * observers taken before a disconnect see completion and must subscribe again. A derived class
 * adds its polling subscriptions in its ConnectAsync override; the runtime is then started and its
 * handle joins the same set. Failures go to OnErrorOccured, which reports one ConnectionError and
 * then disconnects.
 */
using System;
using System.Globalization;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
	public abstract class DeviceMonitoringDataProviderBase : IDeviceMonitoringDataProvider, IDisposable
	{
		private static readonly ILog _logger = Log.GetLogger(typeof(DeviceMonitoringDataProviderBase));

		private Subject<IConnectionError> _subjectError;
		private Subject<IMessageLogEntry> _subjectEntry;
		private Subject<BreakerStatus> _subjectStatus;
		private CancellationTokenSource _cts;
		private CompositeDisposable _connections;
		private IDevice _device;
		private ConnectionState _state;
		private uint? _oldParameterChangesCounter;
		private string _oldMessagesCounter;
		private BreakerStatus? _oldBreakerStatus;
		private readonly SemaphoreSlim _onErrorLock = new SemaphoreSlim(1);

		protected DeviceMonitoringDataProviderBase()
		{
			// With no prior state, the null-conditional calls in Disconnect skip cleanup and only
			// create the token source, subscription set and subjects.
			Disconnect();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_onErrorLock?.Dispose();

				// Nulling the fields after disposal makes OnErrorOccured's null check on
				// _subjectError return early for errors that arrive later.
				_connections?.Dispose();
				_connections = null;

				_subjectError?.Dispose();
				_subjectError = null;

				_subjectEntry?.Dispose();
				_subjectEntry = null;

				_subjectStatus?.Dispose();
				_subjectStatus = null;
			}
		}

		ConnectionState IDeviceMonitoringDataProvider.State
		{
			get => _state;
			set => _state = value;
		}

		IDeviceMonitoringDataProvider IDeviceMonitoringDataProvider.Init(IDevice device)
		{
			_device = device;
			return this;
		}

		async Task IDeviceMonitoringDataProvider.ConnectAsync(DeviceActionContext context)
		{
			// read this token outside of try block to get NRE
			var disconnectToken = _cts.Token;
			// Failures from the derived connect or from starting the runtime are not rethrown.
			// They are reported through WhenErrorOccured and end in a Disconnect.
			try
			{
				await ConnectAsync(_connections, context, disconnectToken).ConfigureAwait(false);
				var runtimeConnection = await _device.Runtime.StartAsync(token: disconnectToken).ConfigureAwait(false);
				// Adding the runtime handle here means the next Disconnect disposes it together
				// with the polling subscriptions.
				_connections.Add(runtimeConnection);
			}
			catch (Exception ex)
			{
				OnErrorOccured(ex);
			}
		}

		Task IDeviceMonitoringDataProvider.DisconnectAsync()
		{
			Disconnect();
			return Task.CompletedTask;
		}

		/// <summary>
		/// Each call wraps the current subject. After Disconnect swaps the subjects, observables
		/// returned earlier stay on the completed ones.
		/// </summary>
		IObservable<BreakerStatus> IDeviceMonitoringDataProvider.WhenBreakerStatusUpdated() =>
			_subjectStatus.AsObservable();

		IObservable<IMessageLogEntry> IDeviceMonitoringDataProvider.WhenMessageArrived() =>
			_subjectEntry.AsObservable();

		IObservable<IConnectionError> IDeviceMonitoringDataProvider.WhenErrorOccured() =>
			_subjectError.AsObservable();

		protected abstract Task ConnectAsync(CompositeDisposable connections, DeviceActionContext context, CancellationToken token);

		protected virtual void Disconnect()
		{
			// Cancelling before the swap lets running FromAsync handlers and a pending wait in
			// OnErrorOccured see cancellation. Disposing the old set stops the polling streams.
			_cts?.Cancel();
			_cts = new CancellationTokenSource();
			_connections?.Dispose();
			_connections = new CompositeDisposable();
			// Clearing the last seen values makes the first breaker status and parameter sample
			// after a reconnect count as a change. Messages still need two samples before anything
			// is read.
			_oldParameterChangesCounter = null;
			_oldMessagesCounter = null;
			_oldBreakerStatus = null;
			_subjectError?.OnCompleted();
			_subjectEntry?.OnCompleted();
			_subjectStatus?.OnCompleted();
			_subjectError?.Dispose();
			_subjectEntry?.Dispose();
			_subjectStatus?.Dispose();
			_subjectError = new Subject<IConnectionError>();
			_subjectEntry = new Subject<IMessageLogEntry>();
			_subjectStatus = new Subject<BreakerStatus>();
		}

		/// <summary>
		/// The default null makes SubscribeToBreakerStatusChanges ignore every sample until a
		/// derived class decodes the status channel.
		/// </summary>
		protected virtual BreakerStatus? GetBreakerStatus(IDataPointValues values, IPollable statusChannel)
		{
			return null;
		}

		protected IDisposable SubscribeToBreakerStatusChanges(MonitoringPollingRate rate, string breakerProfileStatusName)
		{
			var statusChannel = _device.Channels.Get<IPollable>(breakerProfileStatusName);
			// Wrapping each sample in Observable.FromAsync and concatenating runs the handlers one
			// at a time in arrival order, so the shared last-value fields are not touched
			// concurrently. An error ends the stream and goes to OnErrorOccured.
			return _device.Runtime.WhenDataAvailable(statusChannel, rate.ToTimeSpan())
				.Select(c => Observable.FromAsync(async t =>
				{
					if (!t.IsCancellationRequested)
					{
						var breakerStatus = GetBreakerStatus(c.Values, statusChannel);
						if (breakerStatus != null)
						{
							// Samples A, A, B report A on the first one (nothing stored yet),
							// nothing on the second and B on the third.
							var isChanged = !_oldBreakerStatus.HasValue || _oldBreakerStatus.Value != breakerStatus;
							_oldBreakerStatus = breakerStatus;
							if (isChanged)
							{
								await UpdateBreakerStatusAsync(breakerStatus.Value).ConfigureAwait(false);
							}
						}
					}

					return c;
				}))
				.Concat()
				.Subscribe(_ => { }, OnErrorOccured);
		}

		protected IDisposable SubscribeToMessagesChanges(MonitoringPollingRate rate, string counterName)
		{
			var messagesCounterChannel = _device.Channels.Get<IPollable>(counterName);
			return _device.Runtime.WhenDataAvailable(messagesCounterChannel, rate.ToTimeSpan())
				.Select(c => Observable.FromAsync(async t =>
				{
					if (!t.IsCancellationRequested)
					{
						var messagesCounter = c.Values.GetValue(messagesCounterChannel, CultureInfo.InvariantCulture, DateTimeZone.Utc).RawValue;
						// The counter is compared as raw text, and the first sample only seeds the
						// stored value. When it goes from "5" to "7", messages are read starting
						// at the old "5".
						if (_oldMessagesCounter.IsNotNullOrEmpty() && _oldMessagesCounter != messagesCounter)
						{
							await UpdateMessagesAsync(_oldMessagesCounter).ConfigureAwait(false);
						}

						_oldMessagesCounter = messagesCounter;
					}

					return c;
				}))
				.Concat()
				.Subscribe(_ => { }, OnErrorOccured);
		}

		protected IDisposable SubscribeToParameterChanges(MonitoringPollingRate rate, string counterName)
		{
			IChannel parameterChangesCounterChannel = _device.Channels.Get<IChannel>(counterName);
			return _device.Runtime.WhenDataAvailable((IPollable)parameterChangesCounterChannel, rate.ToTimeSpan())
				.Select(c => Observable.FromAsync(async t =>
				{
					if (!t.IsCancellationRequested)
					{
						var value = c.Values.GetUIntValue(parameterChangesCounterChannel);
						// Any difference, in either direction, triggers a parameter refresh. The
						// first sample after connecting always does.
						var isChanged = !_oldParameterChangesCounter.HasValue || _oldParameterChangesCounter != value;
						_oldParameterChangesCounter = value;
						if (isChanged)
						{
							await UpdateParametersAsync().ConfigureAwait(false);
						}
					}

					return c;
				}))
				.Concat()
				.Subscribe(_ => { }, OnErrorOccured);
		}

		protected IDisposable SubscribeToPing(MonitoringPollingRate rate)
		{
			var timeSpan = rate.ToTimeSpan();
			// The due time lies in the past, so the first ping fires at once and then repeats
			// every polling interval.
			return Observable.Timer(DateTimeOffset.FromUnixTimeMilliseconds(1), timeSpan)
				.Select(_ => Observable.FromAsync(async t =>
				{
					if (!t.IsCancellationRequested)
					{
						var result = await _device.Runtime.ExecuteDeviceActionAsync<IDeviceActionInit, IPingDeviceAction>("Ping", token: t).ConfigureAwait(false);
						if (!result.IsSuccess)
						{
							// Throwing ends the ping stream and routes to OnErrorOccured, which
							// disconnects.
							throw new Exception("Could not ping device!");
						}
					}
				}))
				.Concat()
				.Subscribe(_ => { }, OnErrorOccured);
		}

		protected virtual Task UpdateBreakerStatusAsync(BreakerStatus breakerStatus)
		{
			_subjectStatus.OnNext(breakerStatus);
			return Task.CompletedTask;
		}

		protected virtual async Task UpdateParametersAsync()
		{
			// Runs the "Default" device action quietly, with confirmation and error display turned
			// off.
			await _device.Runtime.ExecuteDeviceActionAsync("Default", init =>
			{
				init.IsConfirmationEnabled = false;
				init.IsDisplayErrorEnabled = false;
				init.IsQuiet = true;
			}).ConfigureAwait(false);
		}

		protected virtual async Task UpdateMessagesAsync(string startOid)
		{
			await _device.Runtime.ExecuteDeviceActionAsync<IReadMessageLogDeviceActionInit>("ReadMessageLog", init =>
			{
				// Invalid as the end makes EventOidRange.From keep the order as given, leaving the
				// range open after the start.
				init.Range = EventOidRange.From(EventOid.Parse(startOid), EventOid.Invalid);
				// Each entry read is pushed to WhenMessageArrived observers, and reader errors
				// take the same error path.
				init.WhenMessageRead.Subscribe(x => { _subjectEntry.OnNext(x); }, OnErrorOccured);
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Being async void, this works as a fire-and-forget Rx error callback. The first check
		/// skips reporting after Dispose has nulled the subjects.
		/// </summary>
		protected async void OnErrorOccured(Exception ex)
		{
			if (_subjectError == null || _subjectError.IsDisposed)
			{
				return;
			}

			if (_logger.IsErrorEnabled)
			{
				_logger.Error($"{nameof(OnErrorOccured)}, {_device}: {ex}");
			}

			try
			{
				// Only one error is reported per connection. A second caller waiting here holds
				// the old token, which the first caller's Disconnect cancels before releasing, so
				// the second returns without reporting.
				await _onErrorLock.WaitAsync(_cts.Token).ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				return;
			}

			try
			{
				// The reported state is whatever the owner last set through the State property.
				_subjectError.OnNext(new ConnectionError(_device, ex?.Message, _state));
			}
			catch (Exception x)
			{
				_logger.Error($"Ignoring exception while handling error: {x}");
			}
			finally
			{
				try
				{
					// Disconnect runs after the report, completing the subjects that subscribers
					// were just notified on. It cancels waiting handlers before the lock is released.
					Disconnect();
					_onErrorLock.Release();
				}
				catch (ObjectDisposedException)
				{
					// ignore in case _onErrorLock is disposed (can happen on tests)
				}
			}
		}
	}
}
