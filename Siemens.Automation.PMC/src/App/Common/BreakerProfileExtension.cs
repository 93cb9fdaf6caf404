/*
 * Builds a short identifier for a breaker status from three parts: a draw-out digit (1 when
 * present, else 0), the numeric position, and the numeric state, with the state replaced by an
 * underscore when the position byte is outside 0 to 3.
 */
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.App.Common
{
    public static class BreakerProfileExtension
    {
        public static string GetPositionStateIdentifier(this BreakerProfileStatus breakerProfileStatus, bool isDrawOutPresent)
        {
            if (breakerProfileStatus == null) return "__";

            // A null status, or position 3 with draw-out present, gives "__". Example: no
            // draw-out, position 3, state 1 gives "031".
            if (isDrawOutPresent && (byte)breakerProfileStatus.PositionOfCircuitBreaker == 3) return "__";

            var drawOut = isDrawOutPresent ? "1" : "0";
            var recoveryWaitingTime = ((int)breakerProfileStatus.PositionOfCircuitBreaker).ToString();
            var closedTripped = (((byte)breakerProfileStatus.PositionOfCircuitBreaker == 1)
                                 || ((byte)breakerProfileStatus.PositionOfCircuitBreaker == 3)
                                 || ((byte)breakerProfileStatus.PositionOfCircuitBreaker == 2)
                                 || ((byte)breakerProfileStatus.PositionOfCircuitBreaker == 0)) ?
                ((int)breakerProfileStatus.StateOfCircuitBreaker).ToString() :
                "_";

            return drawOut + recoveryWaitingTime + closedTripped;
        }
    }
}
