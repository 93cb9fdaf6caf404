/*
 * Feeds the breaker current display for a 3VA. It names the three data points to watch and, on
 * each change, updates the overload threshold, maximal current and phase texts. When both the
 * threshold and the maximal current are present in the same change, it also sets Current to their
 * float pair.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class Sentron3VABreakerCurrentDisplay : BreakerCurrentDisplay
	{
		protected override string MaximalCurrentPropertyName => "I_L123_MAX";

		/// <summary>
		/// CalculateValues reads exactly these three names.
		/// </summary>
		protected override IEnumerable<string> GetDataPointsNamesToRegister()
		{
			yield return "LT_IR_A_PowerConfig";
			yield return "I_L123_MAX";
			yield return "I_NR_PHASE_MAX";
		}

		protected override void CalculateValues(ChangedValues values)
		{
			// Each text is updated only when its value is in this change; the others keep their
			// earlier text.
			if (values.Values.HasValue("LT_IR_A_PowerConfig"))
			{
				OverloadThreshold = values.Values.GetLocalValue("LT_IR_A_PowerConfig").ToDisplayString();
			}
			if (values.Values.HasValue("I_L123_MAX"))
			{
				MaximalCurrent = values.Values.GetLocalValue("I_L123_MAX").ToDisplayString();
			}
			if (values.Values.HasValue("I_NR_PHASE_MAX"))
			{
				PhaseOfMaximalCurrent = values.Values.GetLocalValue("I_NR_PHASE_MAX").ToDisplayString();
			}
			// Current needs both values in one change. For example, a change carrying only
			// I_L123_MAX updates MaximalCurrent but leaves Current as it was.
			if (values.Values.HasValue("LT_IR_A_PowerConfig") && values.Values.HasValue("I_L123_MAX"))
			{
				base.Current = (values.Values.GetFloatValue("LT_IR_A_PowerConfig"), values.Values.GetFloatValue("I_L123_MAX"));
			}
		}
	}
}
