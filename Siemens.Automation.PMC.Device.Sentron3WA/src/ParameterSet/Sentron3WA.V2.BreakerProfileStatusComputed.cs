/*
 * Builds one BreakerProfileStatus value from several raw breaker readings whenever the
 * BreakerProfileStatus computed data point is evaluated. ExecuteAsync first reads the BSS status
 * structure and the two warning channels. It then calls GetReleaseReason for the last-trip code
 * and GetBreakerPosition for the mounting position. Only after checking the BSS structure for null
 * does it call GetBreakerStatus, because that helper dereferences the structure without a check.
 * The finished object is added to the editable values under the computed data point, and a
 * completed task is returned, so all the work runs synchronously.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet
{
    /// <summary>
    /// Binds the class to the BreakerProfileStatus channel key, so its result is stored under that
    /// name. The class holds no fields, so each call works only from the values passed in.
    /// </summary>
    [ComputedDataPoint(ChannelName.BreakerProfileStatus)]
    public class BreakerProfileStatusComputed : IComputedDataPointAction
    {
        /// <summary>
        /// Translates the raw last-trip code into a ReleaseReason by comparing it with the
        /// DDC_BreakerLastTrip numbers cast to uint.
        /// </summary>
        private ReleaseReason GetReleaseReason(IDataPointValues values)
        {
            var releaseEvent = values.GetUIntValue(ChannelName.Etu_BREAKER_LAST_TRIP);
            switch (releaseEvent)
            {
                // Matching is by number, not by member name. Code 0 (Undefined) yields None, while
                // code 6 (ExtTrip) below is the one that yields ReleaseReason.Undefined.
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Undefined:
                    return ReleaseReason.None;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTrip:
                    return ReleaseReason.Undefined;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Overload:
                    return ReleaseReason.Overload;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Short:
                    return ReleaseReason.Short;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_GroundFault:
                    return ReleaseReason.GroundFault;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Manual:
                    return ReleaseReason.Manual;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Other:
                    return ReleaseReason.Other;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_Ssp:
                    return ReleaseReason.Ssp;
                // NC (code 5) maps to the NEC member.
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_NC:
                    return ReleaseReason.NEC;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_RCD:
                    return ReleaseReason.RCD;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_RP:
                    return ReleaseReason.RP;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripCu:
                    return ReleaseReason.ExtTripCurrent;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripVu:
                    return ReleaseReason.ExtTripVoltage;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripOTC:
                    return ReleaseReason.ExtTripOTC;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripOTV:
                    return ReleaseReason.ExtTripOTV;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripUv:
                    return ReleaseReason.ExtTripUV;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripOv:
                    return ReleaseReason.ExtTripOV;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripFp:
                    return ReleaseReason.ExtTripFP;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripRp:
                    return ReleaseReason.ExtTripRP;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripUf:
                    return ReleaseReason.ExtTripFU;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripOf:
                    return ReleaseReason.ExtTripOF;
                case (uint)DDC_BreakerLastTrip.DDI_BreakerLastTrip_ExtTripPr:
                    return ReleaseReason.ExtTripPR;
                // Any code without a case, such as 3 or anything above 22, is reported as Other,
                // the same result as code 8.
                default:
                    return ReleaseReason.Other;
            }
        }

        /// <summary>
        /// Prefers the position read from the communication module. The BSS status is consulted
        /// only when that channel holds no value at all.
        /// </summary>
        private PositionOfCircuitBreaker GetBreakerPosition(IDataPointValues values, BssStatus status)
        {
            if (values.HasValue(ChannelName.ComRoleA_BREAKER_POSITION)) // Result of a query from the breaker
            {
                // The uint is cast straight to the enum, so a number outside 0 to 5 is not
                // rejected here; it simply matches no case.
                var position = (DDC_BREAKER_POSITION) values.GetUIntValue(ChannelName.ComRoleA_BREAKER_POSITION);
                // ABSENCE (3), INTERMEDIATE (4) and unknown numbers leave the switch without a
                // return and end as Unsupported. They never reach the BSS fallback, which sits in
                // the else branch.
                switch (position)
                {
                    case DDC_BREAKER_POSITION.DDI_BREAKER_POSITION_CONNECTED:
                    case DDC_BREAKER_POSITION.DDI_BREAKER_POSITION_FIX_MOUNTED:
                        return PositionOfCircuitBreaker.Connected;
                    case DDC_BREAKER_POSITION.DDI_BREAKER_POSITION_TEST:
                        return PositionOfCircuitBreaker.Test;
                    case DDC_BREAKER_POSITION.DDI_BREAKER_POSITION_DISCONNECTED:
                        return PositionOfCircuitBreaker.Disconnected;
                }
            }
            else if(status != null) // Fall back
            {
                // Connected is checked first, so a status with both flags set reads as Connected.
                // The BSS flags give no Disconnected result, so when neither flag is set the
                // outcome is Unsupported.
                if (status.Connected)
                    return PositionOfCircuitBreaker.Connected;
                if (status.Test)
                    return PositionOfCircuitBreaker.Test;
            }
            return PositionOfCircuitBreaker.Unsupported;
        }

        /// <summary>
        /// Requires a non-null status; ExecuteAsync calls it only after its own null check.
        /// </summary>
        private StateOfCircuitBreaker GetBreakerStatus(BssStatus status)
        {
            // Checked first, so when BreakerTripped and MainContactsAreOpen are both set, the
            // result is Tripped, not Off.
            if (status.BreakerTripped) // Something inside the breaker is tripped
                return StateOfCircuitBreaker.Tripped;
            if (status.MainContactsAreOpen) // The breaker released the contacts, but nothing is tripped inside
                return StateOfCircuitBreaker.Off;
            return StateOfCircuitBreaker.On;
        }

        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            BreakerProfileStatus status = new BreakerProfileStatus();
            var bssStatus = values.GetStructure<BssStatus>(ChannelName.Bss_BSS_STATUS);
            // Either reading above zero raises the warning. For example, warning flags 0 with
            // alarm state 2 still gives Warning = true; only both at 0 gives false.
            status.Warning = values.GetUIntValue(ChannelName.Etu_ETU_WARNING_FLAGS) > 0 ||
                             values.GetUIntValue(ChannelName.Etu_CIRCUIT_BREAKER_ALARM_STATE) > 0;
            status.ReleaseReason = GetReleaseReason(values);
            // Computed before the null check because the communication-module position does not
            // need the BSS structure.
            status.PositionOfCircuitBreaker = GetBreakerPosition(values, bssStatus);

            if (bssStatus == null)
            {
                // Overwrites the position just computed, so without a BSS structure the position
                // is Unsupported even when ComRoleA_BREAKER_POSITION held Connected.
                // ReadyToSwitchOn and SpringLoaded are not assigned on this path.
                status.PositionOfCircuitBreaker = PositionOfCircuitBreaker.Unsupported;
                status.StateOfCircuitBreaker = StateOfCircuitBreaker.Unknown;
                values.Add(computedDataPoint, status);
                return Task.CompletedTask;
            }

            // The ready and spring flags are copied straight from the BSS structure under their
            // profile names.
            status.StateOfCircuitBreaker = GetBreakerStatus(bssStatus);
            status.ReadyToSwitchOn = bssStatus.ReadyToClose;
            status.SpringLoaded = bssStatus.SpringCharged;

            values.Add(computedDataPoint, status);
            return Task.CompletedTask;
        }
    }

}
