/*
 * Copies trip and warning summaries from trip-unit diagnostic structures onto an existing
 * BreakerStatus; each overload sets one flag and leaves it untouched when its structure is null.
 */
#region Using

using Siemens.Automation.PMC.Core.Com;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public static class BreakerStatusExtensions
    {
        public static void UpdateBreakerStatus(this BreakerStatus originalStatus, BreakerNotAcknowledgedTripStatus breakerTripStatus)
        {
            if (breakerTripStatus != null)
                originalStatus.TrippedMessage = breakerTripStatus.AnyTrip;
        }

        public static void UpdateBreakerStatus(this BreakerStatus originalStatus, BreakerWarningStatus breakerWarningStatus)
        {
            if (breakerWarningStatus != null)
                originalStatus.Warning = breakerWarningStatus.AnyWarning;
        }
    }
}
