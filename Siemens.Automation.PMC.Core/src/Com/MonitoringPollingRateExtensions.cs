/*
 * Converts a MonitoringPollingRate to its polling interval: Quick is one second, Slow ten seconds,
 * and any other value throws ArgumentOutOfRangeException.
 */
namespace Siemens.Automation.PMC.Core.Com
{
    using System;

    public static class MonitoringPollingRateExtensions
    {
        public static TimeSpan ToTimeSpan(this MonitoringPollingRate rate)
        {
            switch (rate)
            {
                case MonitoringPollingRate.Quick:
                    return TimeSpan.FromSeconds(1);
                case MonitoringPollingRate.Slow:
                    return TimeSpan.FromSeconds(10);
                default:
                    throw new ArgumentOutOfRangeException(nameof(rate), rate, null);
            }
        }
    }
}
