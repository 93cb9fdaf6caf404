using System;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    /// <summary>
    /// Init interface for a <see cref="RemoveEndDevice"/> device action.
    /// </summary>
    public interface IRemoveEndDeviceInit : IDeviceActionInit
    {
        /// <summary>
        /// Action to execute:
        /// <see cref="PairingCommands"/>
        /// </summary>
        PairingCommands Command { set; }

        /// <summary>
        /// The modbus address of the PowerCenter1000 Zigbee Endevice whose slot shall be removed from the ZigbeeGateway slot table.
        /// This address relates to the address of endevice.
        /// Not to the physical slot number.
        /// </summary>
        byte ModbusAddress { set; }
    }

    /// <summary>
    /// Pairing Commands written to PowerCenter1000, defined in communication document.
    /// </summary>
    public enum PairingCommands
    {
        /// <summary>
        /// No action to execute for the PowerCenter1000, e.g. removing of a device failed because slot index is not valid.
        /// This command will be also written to the device by the connection manager to terminate a running pairing request.
        /// </summary>
        NoAction = 0,

        /// <summary>
        /// Request ZigbeeGateway device to send pairing request.
        /// </summary>
        StartPairing = 1,

        /// <summary>
        /// Request ZigbeeGateway device to stop sending a pairing request.
        /// </summary>
        StopPairing = 2,

        /// <summary>
        /// Remove paired device from ZigbeeGateway.
        /// </summary>
        RemoveDevice = 3
    }
}
