/*
 * Derives a single trip reason from the unacknowledged trip flags of the trip unit in DS92. If
 * that structure is missing, nothing is added, so the computed point stays unset instead of
 * showing NoError.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("TripReason")]
    public class TripReasonComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerNotAcknowledgedTripStatus = values.GetStructure<BreakerNotAcknowledgedTripStatus>("DS92/DiagTripsTripUnit");

            if (breakerNotAcknowledgedTripStatus != null)
            {
                var releaseReason = GetValue(breakerNotAcknowledgedTripStatus);
                values.Add(computedDataPoint, releaseReason);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only one reason is reported, chosen by a fixed priority: instantaneous, short time,
        /// ground fault, neutral, overload, then advanced protection. For example, if both LTrip
        /// and STrip are set, the result is ShortTime, because STrip is checked first. NoError is
        /// returned only when no flag is set. A new flag must be placed in this chain at its
        /// intended priority.
        /// </summary>
        internal static ReleaseReason GetValue(BreakerNotAcknowledgedTripStatus notAcknowledgedTripStatus)
        {
            var releaseReason = ReleaseReason.NoError;

            if (notAcknowledgedTripStatus.ITrip)
                releaseReason = ReleaseReason.Instantaneous;
            else if (notAcknowledgedTripStatus.STrip)
                releaseReason = ReleaseReason.ShortTime;
            else if (notAcknowledgedTripStatus.GTrip)
                releaseReason = ReleaseReason.GroundFault;
            else if (notAcknowledgedTripStatus.NTrip)
                releaseReason = ReleaseReason.PhaseUnbalanceN;
            else if (notAcknowledgedTripStatus.LTrip)
                releaseReason = ReleaseReason.Overload;
            else if (notAcknowledgedTripStatus.AdvancedProtectionTrip)
                releaseReason = ReleaseReason.DifferentialProtection;

            return releaseReason;
        }


    }
}
