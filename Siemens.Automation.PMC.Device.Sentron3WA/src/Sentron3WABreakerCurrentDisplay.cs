/*
 * Turns ETU data points into the breaker current display. It tracks which parameter set (A or B)
 * is active, the last overload threshold read for each set, the maximum phase current and the
 * phase carrying it. State persists across CalculateValues calls, so a call that brings only some
 * values is combined with those already read. Current is set to (threshold, maximum current) when
 * both parse as numbers, and to (0, 0) otherwise.
 */
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class Sentron3WABreakerCurrentDisplay : BreakerCurrentDisplay
    {
        /// <summary>
        /// Stays NotSet until the first parameter set status value arrives.
        /// </summary>
        private ParameterSetOnDevice _activeParameterSet;
        private ChannelValue _actualOverloadThreshold;
        /// <summary>
        /// Keyed by the data point name of each set's threshold, and holds the last value read for
        /// that set.
        /// </summary>
        private readonly Dictionary<string, ChannelValue> _overloadThresholds = new Dictionary<string, ChannelValue>();
        private ChannelValue _actualMaximalCurrent;

        /// <summary>
        /// These are the data points that CalculateValues reads.
        /// </summary>
        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "Etu_PARASET_STATUS";
            yield return "Etu_LT_IR_A";
            yield return "Etu_LT_IR_B_Group_LT_IR_B";
            yield return "Etu_I_L123_MAX";
            yield return "Etu_I_NR_PHASE_MAX";
        }

        protected override string MaximalCurrentPropertyName => "Etu_I_L123_MAX";

        protected override void CalculateValues(ChangedValues values)
        {
            if (values.Values.HasValue("Etu_PARASET_STATUS"))
            {
                // A status byte of 0 selects set A. Any other value, for example 1, selects set B.
                this._activeParameterSet = values.Values.GetByteValue("Etu_PARASET_STATUS") == 0
                    ? ParameterSetOnDevice.A
                    : ParameterSetOnDevice.B;
            }

            if (values.Values.HasValue("Etu_LT_IR_A"))
            {
                this._overloadThresholds["Etu_LT_IR_A"] = values.Values.GetValue("Etu_LT_IR_A", this.CultureInfo);
            }

            if (values.Values.HasValue("Etu_LT_IR_B_Group_LT_IR_B"))
            {
                this._overloadThresholds["Etu_LT_IR_B_Group_LT_IR_B"] = values.Values.GetValue("Etu_LT_IR_B_Group_LT_IR_B", this.CultureInfo);
            }

            // Before any status has been read no threshold is chosen, and OverloadThreshold keeps
            // its earlier text.
            if (this._activeParameterSet != ParameterSetOnDevice.NotSet)
            {
                string checkOverloadThresholdName = this._activeParameterSet == ParameterSetOnDevice.A
                    ? "Etu_LT_IR_A"
                    : "Etu_LT_IR_B_Group_LT_IR_B";
                if (this._overloadThresholds.TryGetValue(checkOverloadThresholdName, out ChannelValue activeThreshold))
                {
                    // The last threshold read for each set is kept across calls, so it is still used
                    // after a set switch or in later calls that carry no new threshold.
                    this._actualOverloadThreshold = activeThreshold;
                    this.OverloadThreshold = this._actualOverloadThreshold.ToDisplayString();
                }
            }

            // The maximum current is kept across calls so the Current pair can still be computed
            // when a later call brings only a threshold.
            if (values.Values.HasValue("Etu_I_L123_MAX"))
            {
                this._actualMaximalCurrent = values.Values.GetValue("Etu_I_L123_MAX", this.CultureInfo);
                this.MaximalCurrent = this._actualMaximalCurrent.ToDisplayString();
            }

            if (values.Values.HasValue("Etu_I_NR_PHASE_MAX"))
            {
                this.PhaseOfMaximalCurrent = values.Values.GetValue("Etu_I_NR_PHASE_MAX", this.CultureInfo).ToDisplayString();
            }

            // Raw values are parsed with the invariant culture. A threshold of "1250" and a
            // maximum of "630.5" give Current = (1250, 630.5). If either value is missing or
            // unparseable, the pair falls back to (0, 0).
            if (this._actualOverloadThreshold != null && this._actualMaximalCurrent != null &&
                float.TryParse(this._actualOverloadThreshold.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out float overloadThreshold) &&
                float.TryParse(this._actualMaximalCurrent.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out float maxCurrent))
            {
                this.Current = (overloadThreshold, maxCurrent);
            }
            else
            { 
                this.Current = (0.0f, 0.0f);
            }
        }

        /// <summary>
        /// NotSet comes first, so it is the enum's default value and the field's initial state.
        /// </summary>
        private enum ParameterSetOnDevice
        {
            NotSet,
            A,
            B
        }
    }
}
