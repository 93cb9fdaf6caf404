/*
 * Computes the breaker current display for a 3WL. It tracks which parameter set, A or B, is active
 * and each set's overload threshold. It then pairs the active threshold with the maximal current.
 * Values arrive incrementally through CalculateValues, so state from earlier calls is kept in
 * fields and combined with each new change set.
 */
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class Sentron3WLBreakerCurrentDisplay : BreakerCurrentDisplay
    {
        /// <summary>
        /// NotSet until the switch value has been seen; no threshold is chosen before then.
        /// </summary>
        private enum ParameterSetOnDevice
        {
            NotSet = 0,
            A = 1,
            B = 2
        }

        private ParameterSetOnDevice _activeParameterSet;
        private ChannelValue _actualOverloadThreshold;
        /// <summary>
        /// Caches both thresholds by data point name, so a later switch can use a set whose value
        /// arrived earlier.
        /// </summary>
        private readonly Dictionary<string, ChannelValue> _overloadThresholds = new Dictionary<string, ChannelValue>();
        private ChannelValue _actualMaximalCurrent;

        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "DS51/ControlSwitchParaSet";
            yield return "DS51/ParaIrA";
            yield return "DS51/ParaIrB";
            yield return "DS51/MeterCurrentMaxAll";
            yield return "DS51/MeterPhaseMaxCurrent";
        }

        protected override string MaximalCurrentPropertyName => "DS51/MeterCurrentMaxAll";

        protected override void CalculateValues(ChangedValues values)
        {
            if (values.Values.HasValue("DS51/ControlSwitchParaSet"))
            {
                // A switch byte of 0x00 selects set A; any other value selects B.
                _activeParameterSet = values.Values.GetByteValue("DS51/ControlSwitchParaSet") == (byte) 0x00
                    ? ParameterSetOnDevice.A
                    : ParameterSetOnDevice.B;
            }

            foreach (var name in new[] { "DS51/ParaIrA", "DS51/ParaIrB" })
            {
                if (values.Values.HasValue(name))
                {
                    _overloadThresholds[name] = values.Values.GetValue(name, CultureInfo);
                }
            }

            if (_activeParameterSet != ParameterSetOnDevice.NotSet)
            {
                var parameterSetToUse = _activeParameterSet == ParameterSetOnDevice.A ? "DS51/ParaIrA" : "DS51/ParaIrB";
                if (_overloadThresholds.TryGetValue(parameterSetToUse, out var threshold))
                {
                    _actualOverloadThreshold = threshold;
                    // The threshold text is shown as soon as it is known, even before a current is
                    // available.
                    OverloadThreshold = _actualOverloadThreshold.ToDisplayString(); // show at least parameter with unit when initializing
                }
            }

            if (values.Values.HasValue("DS51/MeterCurrentMaxAll"))
            {
                _actualMaximalCurrent = values.Values.GetValue("DS51/MeterCurrentMaxAll", CultureInfo);
                MaximalCurrent = _actualMaximalCurrent.ToDisplayString();
            }

            // The phase is refreshed under the same check as the maximal current, so both change
            // together.
            if (values.Values.HasValue("DS51/MeterCurrentMaxAll"))
            {
                PhaseOfMaximalCurrent = values.Values.GetValue("DS51/MeterPhaseMaxCurrent", CultureInfo).ToDisplayString();
            }

            // Both raw values are parsed with the invariant culture and thousands separators
            // allowed. For example, raw texts 1,250 and 980.5 give Current = (1250, 980.5). A
            // missing value or unparsable text resets Current to (0, 0).
            if (_actualOverloadThreshold != null
                && _actualMaximalCurrent != null
                && float.TryParse(_actualOverloadThreshold.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var overloadThreshold)
                && float.TryParse(_actualMaximalCurrent.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var maximalCurrent))
            {
                Current = (overloadThreshold, maximalCurrent);
            }
            else
            {
                Current = (0, 0);
            }
        }
    }
}
