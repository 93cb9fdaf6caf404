/*
 * Drives periodic archiving for one device. Init supplies the device; connecting then loads the
 * data points and period lengths of archive 1 and 2, starts the device runtime and arms one
 * single-shot timer per archive. Each tick subscribes to the runtime for that archive's channels,
 * publishes an ArchiveValues entry stamped with the start of the current period, and re-arms the
 * timer for the next period boundary. Any error is published and then triggers a disconnect, which
 * cancels the shared token, disposes connections, and completes and replaces both subjects, so
 * observers must subscribe again afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

using NodaTime;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
	public class ArchiveDataProviderBase : IArchiveDataProvider
	{
		#region Fields

		private static readonly ILog _logger = Log.GetLogger(typeof(ArchiveDataProviderBase),"");

		private readonly IClock _clock;

		private Subject<IConnectionError>          _subjectError;
		private Subject<ArchiveValues>             _subjectEntry;
		/// <summary>
		/// Its token is captured at connect time; cancelling it stops timer callbacks from
		/// publishing or re-arming.
		/// </summary>
		private CancellationTokenSource            _cts;
		private CompositeDisposable                _connections;
		private IDevice                            _device;
		private ConnectionState                    _state;
		private IArchiveDataHandler                _dataHandler;

		/// <summary>
		/// Replaced on each InitAsync and disposed on Dispose, both under _updateTimerLock so the
		/// two never interleave.
		/// </summary>
		protected Timer             _archive1UpdateTimer;
		protected Timer             _archive2UpdateTimer;

		protected readonly object _updateTimerLock = new object();

		#endregion Fields

		#region Construction

		/// <summary>
		/// Disconnect creates the first token source, connection set and subjects, so the
		/// observables exist before any connect.
		/// </summary>
		protected ArchiveDataProviderBase(IClock clock)
		{
			_clock = clock;
			Disconnect();
		}

		#endregion Construction

		#region Properties

		/// <summary>
		/// Resolved from the device on first use, so Init must have run; the cached handler is kept
		/// if Init later supplies another device.
		/// </summary>
		protected IArchiveDataHandler DataHandler => _dataHandler ?? (_dataHandler = _device.GetService<IArchiveDataHandler>());

		protected IDevice Device => _device;

		public ConnectionState State
		{
			get => _state;
			set => _state = value;
		}

		#endregion Properties

		#region Methods

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_connections?.Dispose();
				_connections = null;

				_subjectError?.Dispose();
				_subjectError = null;

				_subjectEntry?.Dispose();
				_subjectEntry = null;

				lock (_updateTimerLock)
				{
					_archive1UpdateTimer?.Dispose();
					_archive2UpdateTimer?.Dispose();
				}
			}
		}

		async Task IArchiveDataProvider.ConnectAsync(CancellationToken token)
		{
			// The cycle's token is read before any await, so a disconnect during startup also
			// cancels later timer ticks.
			var disconnectToken = _cts.Token;
			try
			{
				await InitAsync(disconnectToken).ConfigureAwait(false);

				// Kept in the connection set so the next disconnect disposes the runtime session.
				var connection  = await _device.Runtime.StartAsync(null, null, disconnectToken).ConfigureAwait(false);
				_connections.Add(connection);
			}
			catch (Exception ex)
			{
				// Failures are not rethrown; they become an error notification followed by a
				// disconnect.
				OnErrorOccured(ex);
			}
		}

		Task IArchiveDataProvider.DisconnectAsync()
		{
			Disconnect();

			return Task.CompletedTask;
		}

		IObservable<IConnectionError> IArchiveDataProvider.WhenErrorOccured()
		{
			return _subjectError.AsObservable();
		}

		IObservable<ArchiveValues> IArchiveDataProvider.WhenIntervalElapsed()
		{
			return _subjectEntry.AsObservable();
		}

		IArchiveDataProvider IArchiveDataProvider.Init(IDevice device)
		{
			_device = device;
			return this;
		}

		protected virtual async Task InitAsync(CancellationToken token)
		{
			// Channels and period lengths are read once per connect, and the timer callbacks close
			// over these values.
			var archive1Channels = await DataHandler.GetDataPointsAsync(Archive.Archive1).ConfigureAwait(false);
			var archive2Channels = await DataHandler.GetDataPointsAsync(Archive.Archive2).ConfigureAwait(false);

			var serviceParameter     = await Device.GetGatewayServiceAsync<IArchiveServiceParameter>();
			var archive1PeriodLength = await serviceParameter.GetPeriodLengthOrDefaultAsync(Archive.Archive1);
			var archive2PeriodLength = await serviceParameter.GetPeriodLengthOrDefaultAsync(Archive.Archive2);

			lock (_updateTimerLock)
			{
				_archive1UpdateTimer?.Dispose();
				// Due time zero fires the first archive at once, and a -1 ms period disables
				// repetition, so each tick re-arms the timer itself.
				_archive1UpdateTimer = new Timer(_ => UpdateArchive(Archive.Archive1, archive1Channels, archive1PeriodLength, _archive1UpdateTimer, token), null, TimeSpan.Zero, TimeSpan.FromMilliseconds(-1 ));

				_archive2UpdateTimer?.Dispose();
				_archive2UpdateTimer = new Timer(_ => UpdateArchive(Archive.Archive2, archive2Channels, archive2PeriodLength, _archive2UpdateTimer, token), null, TimeSpan.Zero, TimeSpan.FromMilliseconds(-1 ));
			}
		}

		/// <summary>
		/// Exceptions thrown by error observers are logged and swallowed, so the disconnect at the
		/// end still happens.
		/// </summary>
		protected void OnErrorOccured(Exception ex)
		{
			if (_subjectError != null && !_subjectError.IsDisposed)
			{
				if (_logger.IsErrorEnabled)
				{
					_logger.Error($"{nameof(OnErrorOccured)}, {_device.Name}: {ex}");
				}

				try
				{
					_subjectError.OnNext(new ConnectionError(_device, ex?.Message, _state));
				}
				catch (Exception inner)
				{
					_logger.Error($"Ignoring exception while handling error: {inner}");
				}
			}

			Disconnect();
		}

		protected void OnNext(Archive archive, IPollable[] channels, ChangedValues values, Instant timestamp)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug($"{_device.Name}: Archive={archive}, {timestamp}: archiving {channels.Length} values");
			}

			_subjectEntry.OnNext(new ArchiveValues(archive, timestamp, channels, values));
		}

		private void Disconnect()
		{
			// Cancelling the old source before replacing it stops pending callbacks bound to the
			// old token.
			_cts?.Cancel();
			_cts = new CancellationTokenSource();

			_connections?.Dispose();
			_connections = new CompositeDisposable();

			// Completing before replacing ends existing subscriptions; later subscribers receive
			// the fresh subjects.
			_subjectError?.OnCompleted();
			_subjectEntry?.OnCompleted();

			_subjectError = new Subject<IConnectionError>();
			_subjectEntry = new Subject<ArchiveValues>();
		}

		private void UpdateArchive(Archive archive, IPollable[] channels, TimeSpan periodLength, Timer archiveUpdateTimer, CancellationToken token)
		{
			try
			{
				// Checked before subscribing, so a tick that fires after a disconnect does
				// nothing.
				if (token.IsCancellationRequested)
				{
					return;
				}

				Device.Runtime
				      .WhenDataAvailable(channels, TimeSpan.Zero)
				      .Subscribe(c =>
				                 {
					                 try
					                 {
						                 if (token.IsCancellationRequested)
						                 {
							                 return;
						                 }

						                 var tsNow = _clock.GetCurrentInstant().ToUnixTimeSeconds();
						                 // Floors to the period start: with a 900 s period at 1000
						                 // s the entry is stamped 900. A period under one second
						                 // truncates to zero and the modulo throws, which ends in
						                 // OnErrorOccured.
						                 var timestamp = Instant.FromUnixTimeSeconds(tsNow - tsNow % (long)periodLength.TotalSeconds);

						                 OnNext(archive, channels, c, timestamp);

						                 var tsNextArchiveEvent = _clock.GetCurrentInstant().ToUnixTimeSeconds();
						                 // Computed after publishing: at 1000 s with 900 s
						                 // periods, 1000 % 900 = 100, so the timer fires in 800 s,
						                 // on the next boundary.
						                 var dueTime = periodLength - TimeSpan.FromSeconds(tsNextArchiveEvent % (long)periodLength.TotalSeconds);
						                 if (dueTime == TimeSpan.Zero)
						                 {
							                 dueTime = periodLength;
						                 }

						                 // Skipped after a disconnect, so a cancelled cycle's
						                 // timer is not re-armed.
						                 if (!token.IsCancellationRequested)
						                 {
							                 archiveUpdateTimer.Change(dueTime, TimeSpan.FromMilliseconds(-1));
						                 }
					                 }
					                 catch (Exception ex)
					                 {
						                 OnErrorOccured(ex);
					                 }
				                 },
				                 OnErrorOccured);
			}
			catch (Exception ex)
			{
				OnErrorOccured(ex);
			}
		}

		#endregion Methods
	}
}
