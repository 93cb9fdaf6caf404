using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    /// <summary>
    /// DeviceAction <see cref="AddEndDevice"/>.
    /// </summary>
    public interface IAddEndDeviceInit : IDeviceActionInit
    {
        /// <summary>
        /// Set device list to add to slots in PowerCenter 1000 ZigbeeGateway slot table.
        /// </summary>
        /// <param name="pairingDeviceInformation">List of <see cref="DiscoveredEndDevice"/> with PairingRequest data.</param>
        void SetDeviceList(IEnumerable<(DiscoveredEndDevice endDevice, byte[] pairingRequest)> pairingDeviceInformation);

        /// <summary>
        /// Set project to add or update scanned device to.
        /// </summary>
        /// <param name="tempDevice">The device to work on.</param>
        void SetTemporaryEndDevice(ITemporaryDevice tempDevice);

        /// <summary>
        /// Returns <see cref="(DiscoveredEndDevice, ZigbeePairingResult)"/> if Pairing is in progress.
        /// </summary>
        IObservable<(DiscoveredEndDevice endDevice, ZigbeePairingResult result)> PairingProgress { get; }
    }
}
