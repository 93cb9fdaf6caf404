namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    /// <summary>
    /// Result Code for a pairing process, [REF-ZBGTPGN-3280]
    /// Pairing Info Result Indication.
    /// </summary>
    public enum ZigbeePairingResult
    {
        /// <summary>
        /// Pairing info is sent to the PowerCenter1000. An response will be excepted.
        /// </summary>
        PairingInfoIsSent = 0,

        /// <summary>
        /// The slot where the pairing info should be written to  is already used.
        /// The pairing info was rejected by gateway, because device at this slot is already paired
        /// </summary>
        SlotIsAlreadyUsed = 1,

        /// <summary>
        /// The PowerCenter1000 has received the pairing request,
        /// but rejects the pairing process due to the reasons defined in Section 6.1.3.2 PAIRING DATA or other temporary conditions.
        /// </summary>
        PowerCenter1000RejectedPairingInfo = 2,

        /// <summary>
        /// No Free Slot is available in the PowerCenter 1000 for new devices.
        /// </summary>
        NoFreeSlot = 3,
    }
}
