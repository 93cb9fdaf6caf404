/*
 * Polls a breaker's health datapoints and writes each result into a shared BreakerHealthData,
 * raising OnRefreshed after each update. StartPollingAsync keeps only the visible ones of three
 * datapoints and marks the data unsupported if none remain. Otherwise it subscribes to the
 * runtime's WhenDataAvailable stream at a one-second interval. A CommunicationException during
 * setup, or an error from the stream, goes to OnErrorOccured, which marks the handler inactive,
 * disposes the subscription and raises OnConnectionLost.
 */
namespace Siemens.Automation.PMC.ConnectionHandlers
{
    using Siemens.Automation.PMC.App.Common;
    using Siemens.Automation.PMC.Core;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.Project;
    using Siemens.Automation.PMC.Models;
    using System;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

#pragma warning disable S3881 // "IDisposable" should be implemented correctly
    public sealed class BreakerHealthConnectionHandler : IConnectionHandler, IDisposable
#pragma warning restore S3881 // "IDisposable" should be implemented correctly
    {
        #region Variables

        private readonly IDevice _device;
        private readonly BreakerHealthData _breakerHealthData;
        private bool _disposed;
        /// <summary>
        /// Set true when polling starts and false only on error, so it stays true even when no
        /// datapoint is visible and polling returns early.
        /// </summary>
        private bool _isActive;

        bool IConnectionHandler.IsActive => _isActive;

        /// <summary>
        /// Owns the data subscription and is set to null once disposed.
        /// </summary>
        private CompositeDisposable _disposables = new();

        #endregion Variables

        #region Events

        public event EventHandler<EventArgs> OnRefreshed;
        public event EventHandler<EventArgs> OnConnectionLost;

        #endregion Events

        #region Constructors

        public BreakerHealthConnectionHandler(IDevice device, BreakerHealthData breakerHealthData)
        {
            _device = device;
            _breakerHealthData = breakerHealthData;
        }

        #endregion Constructors

        #region Methods

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public async Task StartPollingAsync()
        {
            try
            {
                _isActive = true;
                var channels = await _device.GetChannelsAsync();
                // Each datapoint is looked up on its own and is null when it is not visible.
                async Task<IPollable> GetVisibleDatapointAsync(string name)
                {
                    var datapoint = channels.Get<IPollable>(name);
                    return await datapoint.IsVisibleAsync().ConfigureAwait(false) ? datapoint : null;
                }
                IPollable healthIndicatorDatapoint = await GetVisibleDatapointAsync("BREAKER_HEALTH_INDICATOR").ConfigureAwait(false);
                IPollable remainingTimeValueDatapoint = await GetVisibleDatapointAsync("BREAKER_REMAINING_LIFETIME/REMAINING_TIME_Value").ConfigureAwait(false);
                IPollable remainingTimeStatusDatapoint = await GetVisibleDatapointAsync("BREAKER_REMAINING_LIFETIME/REMAINING_TIME_Status").ConfigureAwait(false);
                // Datapoints that are not visible are dropped, so only visible ones are polled.
                // For example, if only the health indicator is visible, the array holds one entry.
                IPollable[] contactHealthDatapoints = new[] { healthIndicatorDatapoint, remainingTimeValueDatapoint, remainingTimeStatusDatapoint }
                    .Where(x => x is not null)
                    .ToArray();
                if (contactHealthDatapoints.Length == 0)
                {
                    _breakerHealthData.IsSupported = false;
                    return;
                }
                _breakerHealthData.IsSupported = true;
                // The subscription is kept in _disposables so that Dispose stops polling.
                _disposables.Add(_device.Runtime
                        .WhenDataAvailable(contactHealthDatapoints, TimeSpan.FromSeconds(1))
                        .Subscribe(values =>
                        {
                            try
                            {
                                // Entries are read through their own datapoint, which is null when
                                // that datapoint is not visible.
                                if (healthIndicatorDatapoint is not null && values.Values.HasValue(healthIndicatorDatapoint))
                                {
                                    var healthIndicator = values.Values.GetFloatValue(healthIndicatorDatapoint, float.NaN);
                                    // Accepts 0 to 100 inclusive. A value out of range throws, is
                                    // caught below, and skips both the update and OnRefreshed for
                                    // that sample.
                                    if (healthIndicator < 0 || healthIndicator > 100)
                                        throw new NotSupportedException("Value not in range");
                                    _breakerHealthData.UpdateHealthIndicator(healthIndicator);
                                }
                                // Remaining lifetime is updated only when the value and status
                                // datapoints are both visible and both present. The unsigned
                                // readings are cast to int, so 3000u becomes 3000.
                                if (remainingTimeValueDatapoint is not null && remainingTimeStatusDatapoint is not null
                                    && values.Values.HasValue(remainingTimeValueDatapoint) && values.Values.HasValue(remainingTimeStatusDatapoint))
                                {
                                    var remainingTime = (int)values.Values.GetUIntValue(remainingTimeValueDatapoint, 0u);
                                    var remainingTimeStatus = (int)values.Values.GetUIntValue(remainingTimeStatusDatapoint, 0u);
                                    _breakerHealthData.UpdateRemainingLifetime(remainingTime, remainingTimeStatus);
                                }
                                // Raised after every sample that had no range error, even if
                                // neither update applied.
                                OnRefreshed?.Invoke(this, new EventArgs());
                            }
                            catch (NotSupportedException e)
                            {
                                // Only range errors land here, and after logging the subscription
                                // keeps running.
                                Console.WriteLine(e.Message);
                            }
                        },
                        ex => OnErrorOccured()));
            }
            catch (CommunicationException)
            {
                // Only CommunicationException is handled during setup, and any other exception
                // reaches the caller.
                OnErrorOccured();
            }
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing, so an error after an explicit Dispose changes no more
            // state.
            if (_disposed)
                return;
            if (disposing)
            {
                if (_disposables is not null && !_disposables.IsDisposed)
                {
                    _disposables.Dispose();
                    _disposables = null;
                }
            }
            _disposed = true;
        }

        private void OnErrorOccured()
        {
            _isActive = false;
            // The subscription is disposed before OnConnectionLost is raised, so handlers see
            // polling already ended.
            Dispose();
            OnConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        #endregion Methods
    }
}
