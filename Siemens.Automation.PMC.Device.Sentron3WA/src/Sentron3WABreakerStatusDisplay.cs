/*
 * Fills the generic breaker status display from 3WA data points: the profile status structure,
 * whether the breaker is a draw-out unit, and the last trip reason. Each Get method updates its
 * property only when its data point is in the changed set. Otherwise the earlier value stays in
 * place.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet;
namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class Sentron3WABreakerStatusDisplay : BreakerStatusDisplay
    {
        /// <summary>
        /// Reading Sentron3WA.TypeId registers the type on first access.
        /// </summary>
        protected override TypeId TypeId
        {
            get
            {
                return Sentron3WA.TypeId;
            }
        }

        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            yield return "BreakerProfileStatus";
            yield return "Etu_BREAKER_LAST_TRIP";
            yield return "ComRoleA_BREAKER_POSITION";
        }

        protected override void GetBreakerProfileStatus(ChangedValues values)
        {
            if (values.Values.HasValue("BreakerProfileStatus"))
            {
                this.BreakerProfileStatus = values.Values.GetStructure<BreakerProfileStatus>("BreakerProfileStatus");
            }
        }

        protected override void GetIsDrawOutPresent(ChangedValues values)
        {
            if (values.Values.HasValue("ComRoleA_BREAKER_POSITION"))
            {
                // The unsigned value is cast straight to the enum. Any value other than
                // fix-mounted, including values the enum does not define, counts as a draw-out
                // unit.
                var breakerPosition =(DDC_BREAKER_POSITION) values.Values.GetUIntValue("ComRoleA_BREAKER_POSITION");
                this.IsDrawOutPresent = breakerPosition!= DDC_BREAKER_POSITION.DDI_BREAKER_POSITION_FIX_MOUNTED;
            }
        }

        protected override void GetReleaseReasonText(ChangedValues values)
        {
            if (values.Values.HasValue("Etu_BREAKER_LAST_TRIP"))
            {
                // This is the text kept for code 0.
                string releaseReason = "Not tripped";

                // Codes 1 to 5 map to named protection functions and 0 keeps "Not tripped". Any
                // other code, for example 7, gives "Extended".
                switch (values.Values.GetUIntValue("Etu_BREAKER_LAST_TRIP"))
                {
                    case 1:
                        releaseReason = "Overload protection (LT)";
                        break;

                    case 2:
                        releaseReason = "Short time delayed short circuit protection (ST)";
                        break;

                    case 3:
                        releaseReason = "Instantaneous (INST)";
                        break;

                    case 4:
                        releaseReason = "Ground fault protection (GF)";
                        break;

                    case 5:
                        releaseReason = "Overload protection (N)";
                        break;

                    case 0:
                        break;

                    default:
                        releaseReason = "Extended";
                        break;
                }

                // The lambda ignores the requested culture, so every culture gets the same English
                // text.
                this.ReleaseReasonText =
                    new CultureInfoString(culture => releaseReason);
            }
        }
    }
}
