namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    /// <summary>
    /// Zigbee - EndDevice slot state - PAIRING SERVICE CLIENT -> Submits paring or removing requests to the PAIRING SERVICE SERVER.
    /// </summary>
    public enum EndDeviceSlotState
    {
        /// <summary>
        /// Request:PAIRING INFO IS NOT SENT
        /// Initial state when no pairing- or removing request is done.
        /// </summary>
        Idle = 0,

        /// <summary>
        /// Request:PAIRING INFO IS SENT
        /// Set when a request for pairing is sent (transitions from present state, unpaired end device, to the Pairing state).
        /// </summary>
        Pairing = 1,

        /// <summary>
        /// Response:PAIRING RESPONSE
        /// Set when the response for a pairing request is received (transitions from Pairing, to the Connecting state).
        /// </summary>
        Connecting = 2,

        /// <summary>
        /// Reserved
        /// </summary>
        Connected = 3,

        /// <summary>
        /// The end device is disconnected.
        /// </summary>
        Disconnected = 4,

        /// <summary>
        /// Request:REMOVE STALE DEVICE.
        /// Set when a request for removal of an existing end device is sent
        /// (transitions from present state, the device already is connected, to the Removing stale state).
        /// </summary>
        Removing = 5,

        /// <summary>
        /// Reserved
        /// </summary>
        PairingTimedOut = 6,

        /// <summary>
        /// Reserved
        /// </summary>
        RemovingTimedOut = 7,

        /// <summary>
        /// State is undefined. Internal used (e.g. to indicate read try on disposing)
        /// </summary>
        Undefined = byte.MaxValue
    }
}
