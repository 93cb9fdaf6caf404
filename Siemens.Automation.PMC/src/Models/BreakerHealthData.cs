/*
 * Holds breaker health figures for a cockpit view: a health indicator and a remaining-lifetime
 * category, with the day count split into years and months or into weeks. Each update method
 * stores its values and then raises OnBreakerHealthDataUpdated so subscribers can refresh.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.App.Common;

namespace Siemens.Automation.PMC.Models
{
    public class BreakerHealthData : ICockpitData
    {
        /// <summary>
        /// These approximations are used only to split a day count: a year counts as 365 days and a
        /// month as 30.
        /// </summary>
        private const int NUMBER_OF_DAYS_IN_YEAR = 365;
        private const int DAYS_IN_MONTH = 30;
        private const int DAYS_IN_A_WEEK = 7;

        public event EventHandler<EventArgs> OnBreakerHealthDataUpdated;

        public float HealthIndicator { get; private set; }
        public int Years { get; private set; }
        public int Months { get; private set; }
        public int Weeks { get; private set; }
        public RemainingLifetime RemainingLifetime { get; private set; }
        public bool IsSupported { get; set; }

        public Task InitDataAsync()
        {
            HealthIndicator = 0;
            Years = 0;
            Months = 0;
            Weeks = 0;
            return Task.CompletedTask;
        }

        public void UpdateHealthIndicator(float healthIndicator)
        {
            HealthIndicator = healthIndicator;
            OnBreakerHealthDataUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A lifetimeStatus below 1 uses the day count, a status of 1 selects MoreThan3Years, and
        /// any other status means no data. For example, 800 days gives 2 years and (800 - 730) / 30
        /// = 2 months, while 200 days gives 28 weeks. Only the fields of the chosen branch are
        /// written, so values from an earlier call can remain in the other fields.
        /// </summary>
        public void UpdateRemainingLifetime(int remainingLifetime, int lifetimeStatus)
        {
            if (lifetimeStatus < 1)
            {
                if (remainingLifetime > NUMBER_OF_DAYS_IN_YEAR)
                {
                    RemainingLifetime = RemainingLifetime.LessThan3MoreThan1Year;
                    Years = remainingLifetime / NUMBER_OF_DAYS_IN_YEAR;
                    Months = (remainingLifetime - (NUMBER_OF_DAYS_IN_YEAR * Years)) / DAYS_IN_MONTH;
                }
                else
                {
                    RemainingLifetime = RemainingLifetime.LessThan1Year;
                    Weeks = remainingLifetime / DAYS_IN_A_WEEK;
                }
            }
            else if (lifetimeStatus == 1)
            {
                RemainingLifetime = RemainingLifetime.MoreThan3Years;
            }
            else
            {
                RemainingLifetime = RemainingLifetime.DataNotAvailable;
            }
            OnBreakerHealthDataUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
