using System;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    /// <summary>
    /// DeviceAction <see cref="PowerCenter1000DeviceAction"/>.
    /// </summary>
    public interface IEndDeviceDiscoverInit : IDeviceActionInit
    {
        /// <summary>
        /// Set project to add or update scanned device to.
        /// </summary>
        /// <param name="tempDevice">The device to work on.</param>
        void SetTemporaryDevice(ITemporaryDevice tempDevice);

        /// <summary>
        /// Returns <see cref="DiscoveredEndDevice"/> device if a new device has been found.
        /// </summary>
        IObservable<DiscoveredEndDevice> WhenDeviceFound { get; }
    }
}
