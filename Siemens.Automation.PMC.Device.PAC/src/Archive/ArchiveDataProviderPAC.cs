/*
 * Schedules repeated reads of two device archives and passes each batch of archive values on with
 * the timestamp of its last aggregation. InitAsync falls back to the base setup when the stage-1
 * period property is not visible. Otherwise it builds one set of pollables per archive and creates
 * a timer for each that fires once, right away. Each firing subscribes to the data of that set and
 * hands the values to UpdateValuesAsync. UpdateValuesAsync works out when the next aggregation is
 * due and re-arms the same timer for then, so polling goes on until the token is cancelled.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using NodaTime.Text;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC.Archive
{
    /// <summary>
    /// Derived classes pass in the property and channel names used for the period lengths, the
    /// last-aggregation timestamps and the device time.
    /// </summary>
    public abstract class ArchiveDataProviderPAC : ArchiveDataProviderBase
    {
        private readonly ILog _logger;
        /// <summary>
        /// Name of the stage-1 period property, which InitAsync also uses to decide whether archive
        /// polling is set up at all.
        /// </summary>
        private readonly string _aggregationStage1PeriodLength;
        private readonly string _aggregationStage2PeriodLength;
        private readonly string _aggregationStage1ActualTsPeriod;
        private readonly string _aggregationStage2ActualTsPeriod;
        private readonly string _dateTime;

        protected ArchiveDataProviderPAC(
            ILog logger,
            IClock clock,
            string aggregationStage1PeriodLength,
            string aggregationStage2PeriodLength,
            string aggregationStage1ActualTsPeriod,
            string aggregationStage2ActualTsPeriod,
            string dateTime) : base(clock)
        {
            _logger = logger;
            _aggregationStage1PeriodLength = aggregationStage1PeriodLength;
            _aggregationStage2PeriodLength = aggregationStage2PeriodLength;
            _aggregationStage1ActualTsPeriod = aggregationStage1ActualTsPeriod;
            _aggregationStage2ActualTsPeriod = aggregationStage2ActualTsPeriod;
            _dateTime = dateTime;
        }

        /// <summary>
        /// Replaces any timers from an earlier call, so calling this again restarts polling with
        /// fresh pollables.
        /// </summary>
        protected override async Task InitAsync(CancellationToken token)
        {
            var properties = await Device.GetPropertiesAsync().ConfigureAwait(false);
            // When the stage-1 period property is hidden, the base initialization runs instead and
            // no timers are created.
            if (!await properties.Get<IParameterSetItem>(_aggregationStage1PeriodLength).IsVisibleAsync().ConfigureAwait(false))
            {
                await base.InitAsync(token).ConfigureAwait(false);
                return;
            }

            var channels = await Device.GetChannelsAsync().ConfigureAwait(false);

            var archive1IntervalProperty = properties.Get<IPollable>(_aggregationStage1PeriodLength);
            var archive2IntervalProperty = properties.Get<IPollable>(_aggregationStage2PeriodLength);

            var archive1TimestampChannel = channels.Get<IPollable>(_aggregationStage1ActualTsPeriod);
            var archive2TimestampChannel = channels.Get<IPollable>(_aggregationStage2ActualTsPeriod);
            var systemTimeChannel = channels.Get<IPollable>(_dateTime);

            var archive1Channels = await DataHandler.GetDataPointsAsync(Core.Archive.Archive.Archive1, true).ConfigureAwait(false);
            var archive2Channels = await DataHandler.GetDataPointsAsync(Core.Archive.Archive.Archive2, true).ConfigureAwait(false);

            // Each array holds the period property, the archive's timestamp channel and the system
            // time channel, then the archive data points. The system time channel is shared by
            // both archives.
            var archive1Pollables = new[] { archive1IntervalProperty, archive1TimestampChannel, systemTimeChannel }.Concat(archive1Channels).ToArray();
            var archive2Pollables = new[] { archive2IntervalProperty, archive2TimestampChannel, systemTimeChannel }.Concat(archive2Channels).ToArray();

            // The lock keeps timer replacement atomic, and disposing the old timer first stops a
            // second polling loop from running alongside the new one.
            lock (_updateTimerLock)
            {
                _archive1UpdateTimer?.Dispose();
                // A due time of zero with a period of -1 ms fires the callback once at once and
                // never again on its own. Later firings come only from the Change call in
                // UpdateValuesAsync.
                _archive1UpdateTimer = new Timer(_ =>
                {
                    Device.Runtime.WhenDataAvailable(archive1Pollables, TimeSpan.Zero)
                        .Subscribe(async values =>
                        {
                            await UpdateValuesAsync(Core.Archive.Archive.Archive1, systemTimeChannel, archive1TimestampChannel,
                                archive1IntervalProperty, archive1Channels, values, _archive1UpdateTimer, token);
                        },
                        OnErrorOccured);
                }, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(-1));

                _archive2UpdateTimer?.Dispose();
                _archive2UpdateTimer = new Timer(_ =>
                {
                    Device.Runtime.WhenDataAvailable(archive2Pollables, TimeSpan.Zero)
                        .Subscribe(async values =>
                        {
                            await UpdateValuesAsync(Core.Archive.Archive.Archive2, systemTimeChannel, archive2TimestampChannel,
                                archive2IntervalProperty, archive2Channels, values, _archive2UpdateTimer, token);
                        },
                        OnErrorOccured);
                }, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(-1));
            }
        }

        /// <summary>
        /// Reads device time, last-aggregation timestamp and period from one batch of values. It
        /// forwards the archive values when all three are valid and re-arms the timer for the next
        /// expected aggregation.
        /// </summary>
        private async Task UpdateValuesAsync(Core.Archive.Archive archive, IPollable systemTimeChannel, IPollable timestampChannel,
            IPollable intervalProperty, IPollable[] archiveChannels,
            ChangedValues values, Timer archiveUpdateTimer, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;

                // Default delay, kept when the values are invalid so the read is retried after 10
                // s.
                Duration nextPollingTime = Duration.FromSeconds(10);

                ChannelValue systemTimeValue = values.Values.GetValue(systemTimeChannel, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                ChannelValue timestampValue = values.Values.GetValue(timestampChannel, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                // uint.MaxValue marks a missing or unreadable period and sends control to the
                // retry branch.
                uint interval = values.Values.GetUIntValue(intervalProperty, uint.MaxValue);

                if (systemTimeValue.Quality == ValueQuality.Good
                 && timestampValue.Quality == ValueQuality.Good
                 && interval != uint.MaxValue)
                {
                    Instant instant = InstantPattern.General.Parse(systemTimeValue.RawValue).Value;
                    Instant timestamp = InstantPattern.General.Parse(timestampValue.RawValue).Value;
                    Instant nextInstant = timestamp + Duration.FromSeconds(interval);
                    // The extra second lets the device finish the aggregation first. For example,
                    // device time 12:00:30, timestamp 12:00:00 and period 60 give a next
                    // aggregation at 12:01:00 and a delay of 30 + 1 = 31 s.
                    nextPollingTime = nextInstant - instant + Duration.FromSeconds(1);

                    // A timestamp older than one period gives a negative delay. For example,
                    // timestamp 11:58:00, period 60 and device time 12:00:30 give -150 + 1 = -149
                    // s, which is raised to 1 s.
                    if (nextPollingTime.TotalSeconds < 1)
                    {
                        if (_logger.IsWarnEnabled)
                        {
                            _logger.Warn($"Next polling time is < 1 ({nextPollingTime.TotalSeconds}s)"
                                       + $" - setting to 1s (from {systemTimeValue.RawValue} / {timestampValue.RawValue})");
                        }

                        nextPollingTime = Duration.FromSeconds(1);
                    }

                    if (_logger.IsDebugEnabled)
                    {
                        _logger.Debug($"{Device}: Received {values.Channels.Count} archive {archive} values for interval {interval}s"
                                    + $" at {systemTimeValue.RawValue} / {timestampValue.RawValue}, next polling time is in {nextPollingTime.TotalSeconds}s");
                    }

                    // The archive timestamp, not the device time, is passed as the time of these
                    // values.
                    OnNext(archive, archiveChannels, values, timestamp);

                    // Persist interval changes
                    await Using.Async(Device.Changes().Begin(), () =>
                    {
                        (intervalProperty as IProperty)?.Value.SetValue(interval, false);
                    }).ConfigureAwait(false);
                }
                else
                {
                    if (_logger.IsWarnEnabled)
                    {
                        _logger.Warn($"Invalid archive values, retrying in {nextPollingTime.TotalSeconds}s");
                    }
                }

                // After cancellation the timer is not re-armed, so no further reads are scheduled
                // for this archive.
                if (!token.IsCancellationRequested)
                {
                    // Query archive only every X seconds
                    archiveUpdateTimer.Change(nextPollingTime.ToTimeSpan(), TimeSpan.FromMilliseconds(-1));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, OnNext or the property write go to the same handler
                // that the subscriptions use for errors.
                OnErrorOccured(ex);
            }
        }
    }
}
