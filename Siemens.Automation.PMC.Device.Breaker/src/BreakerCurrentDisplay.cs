/*
 * Base for a breaker's current displays. RegisterAsync subscribes the supplied callback to polled
 * data points whose names the subclass provides, then reads the localized text of the
 * maximal-current parameter. Each update passed to UpdateChangedValues goes to the subclass's
 * CalculateValues, which fills the protected fields that the interface properties return. The
 * subclass decides which points to watch and how raw values become threshold, current and phase
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Breaker
{
    public abstract class BreakerCurrentDisplay : IBreakerCurrentDisplay
    {
        /// <summary>
        /// Subclasses fill these in CalculateValues, and the interface properties read them
        /// directly, so the strings stay null until the first update.
        /// </summary>
        protected string OverloadThreshold;
        protected string MaximalCurrent;
        protected string MaximalCurrentText;
        protected string PhaseOfMaximalCurrent;
        protected (float IpuDisplay, float InDisplay) Current;
        protected CultureInfo CultureInfo;

        /// <summary>
        /// Holds the subscriptions from the latest RegisterAsync call. A new call disposes them
        /// before creating fresh ones, so only one registration stays active.
        /// </summary>
        private CompositeDisposable _disposables;

        protected abstract string MaximalCurrentPropertyName { get; }

        protected abstract IEnumerable<string> GetDataPointsNamesToRegister();
        protected abstract void CalculateValues(ChangedValues values);

        async Task<IDisposable> IBreakerCurrentDisplay.RegisterAsync(Action<ChangedValues> updateCurrentDisplay, IDevice device, CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            var dataPoints = await device.GetDataPointsAsync().ConfigureAwait(false);
            const int maximumPollingTimeout = 1;
            // register callbacks
            foreach (var polledValue in GetDataPointsNamesToRegister().Select(x => dataPoints.Get<IPollable>(x)).ToArray())
            {
                // Each data point gets its own subscription with a one-second timeout. The ToArray
                // above resolves every name before the first subscription is made.
                _disposables.Add(
                    device.Runtime.WhenDataAvailable(new[] { polledValue }, TimeSpan.FromSeconds(maximumPollingTimeout))
                        .Subscribe(
                            updateCurrentDisplay,
                            ex => { //  as long there is nothing useful that the user of this function, the best choice is to ignore the exception
                            }));
            }

            var current = dataPoints.Get<IParameterSetItem>(MaximalCurrentPropertyName);
            MaximalCurrentText = current.GetText(cultureInfo);
            return _disposables;
        }

        void IBreakerCurrentDisplay.UpdateChangedValues(ChangedValues values)
        {
            CalculateValues(values);
        }

        string IBreakerCurrentDisplay.CurrentThreshold => OverloadThreshold;
        string IBreakerCurrentDisplay.ActualCurrent => MaximalCurrent;
        string IBreakerCurrentDisplay.DisplayText => MaximalCurrentText;
        string IBreakerCurrentDisplay.PhaseOfMaximalCurrent => PhaseOfMaximalCurrent;
        (float IpuDisplay, float InDisplay) IBreakerCurrentDisplay.Current => Current;
    }
}
