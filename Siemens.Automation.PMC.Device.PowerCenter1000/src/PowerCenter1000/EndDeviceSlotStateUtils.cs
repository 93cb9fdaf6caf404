/*
 * Converts the text form of an end device slot state into an EndDeviceSlotState and sorts those
 * states into three groups: ready to pair, paired and in use. FromText parses a state, and the
 * extension methods classify a state that has already been parsed.
 */
namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public static class EndDeviceSlotStateUtils
    {
        public static EndDeviceSlotState FromText(string text)
        {
            // Lower-casing makes the match ignore case, so "PairingTimedOut" and "pairingtimedout"
            // reach the same case; a null text throws here.
            text = text.ToLower();
            switch (text)
            {
                case "undefined":
                    return EndDeviceSlotState.Undefined;
                case "idle":
                    return EndDeviceSlotState.Idle;
                case "pairing":
                    return EndDeviceSlotState.Pairing;
                case "connecting":
                    return EndDeviceSlotState.Connecting;
                case "connected":
                    return EndDeviceSlotState.Connected;
                case "disconnected":
                    return EndDeviceSlotState.Disconnected;
                case "removing":
                    return EndDeviceSlotState.Removing;
                case "pairingtimedout":
                    return EndDeviceSlotState.PairingTimedOut;
                case "removingtimedout":
                    return EndDeviceSlotState.RemovingTimedOut;

            }
            // Text that matches no case falls back to Idle, so an unknown state reads as a free
            // slot to both IsReadyToPair and IsUsed.
            return EndDeviceSlotState.Idle;
        }

        public static bool IsReadyToPair(this EndDeviceSlotState endDeviceSlotState)
        {
            // Idle and Undefined both count as a free slot; this is the exact complement of
            // IsUsed.
            return endDeviceSlotState == EndDeviceSlotState.Idle || endDeviceSlotState == EndDeviceSlotState.Undefined;
        }

        public static bool IsPaired(this EndDeviceSlotState endDeviceSlotState)
        {
            // PairingTimedOut, RemovingTimedOut and Pairing do not count as paired.
            return endDeviceSlotState == EndDeviceSlotState.Connecting
                || endDeviceSlotState == EndDeviceSlotState.Connected
                || endDeviceSlotState == EndDeviceSlotState.Disconnected
                || endDeviceSlotState == EndDeviceSlotState.Removing;
        }

        public static bool IsUsed(this EndDeviceSlotState endDeviceSlotState)
        {
            // Every state other than Idle and Undefined counts as used, including Pairing and the
            // two timed-out states that IsPaired rejects.
            return endDeviceSlotState != EndDeviceSlotState.Idle && endDeviceSlotState != EndDeviceSlotState.Undefined;
        }
    }
}
