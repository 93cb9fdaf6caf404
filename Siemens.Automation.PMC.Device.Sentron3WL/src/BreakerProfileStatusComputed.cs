/*
 * Builds one BreakerProfileStatus for the BreakerProfileStatus computed data point from values
 * already read. It uses the DS92 diagnostic structures for setpoints, warnings and trips, the DS51
 * breaker position structure, and the ControlEnableDPWrite flag. When a structure is absent, its
 * step is skipped and the matching fields keep the values the new object starts with. Trip reason
 * and breaker state are delegated to TripReasonComputed and CircuitBreakerStateComputed, and the
 * finished object is added to values last.
 */
#region Using

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [ComputedDataPoint("BreakerProfileStatus")]
    public class BreakerProfileStatusComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var breakerProfileStatus = new Breaker.BreakerProfileStatus();

            var setpointState = values.GetStructure<BreakerSetpointStatus>("DS92/DiagSetPoints");
            if (setpointState != null)
                breakerProfileStatus.SetpointActivated = setpointState.AnySetpoint;

            var warningState = values.GetStructure<BreakerWarningStatus>("DS92/DiagWarningTripUnit");
            if (warningState != null)
            {
                breakerProfileStatus.Warning = warningState.AnyWarning;
                // True when either the phase overload flag or the N-conductor overload flag is
                // set.
                breakerProfileStatus.OverloadWarning = warningState.Overload || warningState.OverloadNConductor;
            }

            // Unlike the structure-based fields, this one is assigned on every run, with false
            // passed to GetBoolValue alongside the null.
            var writeProtectionActivated = values.GetBoolValue("ControlEnableDPWrite", null, false);
            breakerProfileStatus.WriteProtectionActivated = writeProtectionActivated;

            var tripState = values.GetStructure<BreakerNotAcknowledgedTripStatus>("DS92/DiagTripsTripUnit");
            if (tripState != null)
                breakerProfileStatus.ReleaseReason = TripReasonComputed.GetValue(tripState);


            var statusCBreaker = values.GetStructure<StatusCBreaker>("DS51/StatusPositionCBreaker_Dummy");
            if (statusCBreaker != null)
            {
                breakerProfileStatus.PositionOfCircuitBreaker = statusCBreaker.PositionOfCircuitBreaker;
                breakerProfileStatus.StateOfCircuitBreaker = CircuitBreakerStateComputed.GetValue(statusCBreaker);
            }

            // Kept outside the null check so that a missing DS51 structure explicitly sets false
            // through the null-conditional and ??.
            breakerProfileStatus.ReadyToSwitchOn = statusCBreaker?.BreakerIsReady ?? false;

            values.Add(computedDataPoint, breakerProfileStatus);

            return Task.CompletedTask;
        }
    }
}
