/*
 * Turns a breaker's profile status into UI values: a state-picture drawable id, a warning or error
 * status icon id, and a short localized state text. State pictures are found by reflection on
 * Resource.Drawable, using the field name breaker_state_ plus a three-character position/state
 * identifier. When that field is missing, a buried icon is used instead, chosen by whether the
 * breaker sits in a frame. GetStatusDrawableId_ builds the identifier with the private helper
 * here, while GetStatusShortText and GetStatusDrawableId call the GetPositionStateIdentifier
 * extension.
 */
using Android.Graphics;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Device.Breaker;
using SentronA.Models;

namespace SentronA
{
    public static class BreakerProfileStatusExtensions
    {
        public static int GetStatusDrawableId_(this BreakerProfileStatus breakerStates, bool breakerIsInFrame)
        {
            string positionStateIdentifier = GetPositionStateIdentifier_(breakerStates, breakerIsInFrame);
            // A missing field makes GetField return null rather than throw, so any identifier
            // without a drawable falls through to the buried icon.
            var fieldInfo = typeof(Resource.Drawable).GetField($"breaker_state_{positionStateIdentifier}");

            // Example: no matching field with breakerIsInFrame true gives buried_icon_1, and with
            // false gives buried_icon_0.
            return fieldInfo != null ? (int)fieldInfo.GetValue(null) : (breakerIsInFrame ? Resource.Drawable.buried_icon_1 : Resource.Drawable.buried_icon_0);
        }

        private static string GetPositionStateIdentifier_(BreakerProfileStatus breakerStates, bool breakerIsInFrame)
        {
            // Checks run in priority order. A transitional state, or a framed breaker not in
            // EndPosition1, gives the neutral identifier before any trip reason is considered. For
            // example, a framed breaker that tripped on short circuit but is not in EndPosition1
            // yields "1__".
            if (breakerStates.StateOfCircuitBreaker == StateOfCircuitBreaker.Transitional || (breakerIsInFrame && breakerStates.PositionOfCircuitBreaker != PositionOfCircuitBreaker.EndPosition1))
            {
                return breakerIsInFrame ? "1__" : "0__";
            }

            // A release reason or a close-after-error state outranks the trip states below. A
            // breaker with a release reason that is also TrippedOverloadLongtime therefore maps to
            // 113/013, not 112/012.
            if (breakerStates.ReleaseReason != ReleaseReason.None || breakerStates.StateOfCircuitBreaker == StateOfCircuitBreaker.CloseAfterError)
            {
                return breakerIsInFrame ? "113" : "013";
            }
            if (breakerStates.StateOfCircuitBreaker == StateOfCircuitBreaker.TrippedOverloadLongtime)
            {
                return breakerIsInFrame ? "112" : "012";
            }
            if (breakerStates.StateOfCircuitBreaker == StateOfCircuitBreaker.TrippedShortCircuitShorttime)
            {
                return breakerIsInFrame ? "111" : "011";
            }
            // Any other state gets the same neutral identifier as the transitional case.
            return breakerIsInFrame ? "1__" : "0__";
        }

        public static int GetWarningLevelId(this BreakerProfileStatus profileStatus)
        {
            // The empty icon is the starting value and also the result for a null status.
            int warningIconId = Resource.Drawable.empty_status_icon;
            if (profileStatus != null)
            {
                if (profileStatus.OverloadWarning || profileStatus.Warning || profileStatus.SetpointActivated)
                    warningIconId = Resource.Drawable.warning_status_icon;

                // Checked after the warning test, so the error icon wins when both conditions
                // hold.
                if (profileStatus.ReleaseReason != ReleaseReason.None)
                    warningIconId = Resource.Drawable.error_status_icon;
            }

            return warningIconId;
        }

        public static string GetStatusShortText(this BreakerProfileStatus breakerProfileStatus, IBreakerStatusProvider statusProvider)
        {
            // The identifier is requested for the not-in-frame case, while the cases list both the
            // 0- and 1-prefixed forms side by side.
            switch (breakerProfileStatus.GetPositionStateIdentifier(false))
            {
                case "00_":
                case "10_":
                    return statusProvider.GetStatus(Resource.String.breaker_state_undefined);

                case "010":
                case "110":
                    return statusProvider.GetStatus(Resource.String.breaker_state_closed);

                case "011":
                case "111":
                case "031":
                case "131":
                    return statusProvider.GetStatus(Resource.String.breaker_state_open_shortcircuit);

                case "012":
                case "112":
                case "032":
                case "132":
                    return statusProvider.GetStatus(Resource.String.breaker_state_open_overload);

                case "013":
                case "113":
                case "033":
                case "133":
                    return statusProvider.GetStatus(Resource.String.breaker_state_open_stalled);

                case "02_":
                case "12_":
                    return statusProvider.GetStatus(Resource.String.breaker_state_multi);

                case "030":
                case "130":
                    return statusProvider.GetStatus(Resource.String.breaker_state_open);
            }
            // Identifiers that match no case get this fixed, unlocalized English text.
            return "Unknown state";
        }

        public static int GetStatusDrawableId(this BreakerProfileStatus breakerProfileStatus, bool isDrawOutPresent)
        {
            // A null status skips the reflection lookup and goes straight to the buried-icon
            // fallback.
            if (breakerProfileStatus != null)
            {
                string id = breakerProfileStatus.GetPositionStateIdentifier(isDrawOutPresent);
                var resource = typeof(Resource.Drawable)
                  .GetField($"breaker_state_{id}");
                if (resource != null)
                {
                    return (int)resource.GetValue(null);
                }
            }
            return isDrawOutPresent ? Resource.Drawable.buried_icon_1 : Resource.Drawable.buried_icon_0;
        }
    }
}
