/*
 * Decorates a communication interface with a different device address. Only DeviceAddress is
 * replaced; the device, interface and protocol ids, external identifier, communication and address
 * string are forwarded to the wrapped interface, including setters.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ComInterfaceDeviceAddressAdapter : IComInterface
    {
        private IComInterface BaseComInterface { get; }

        private IDeviceAddress DeviceAddress { get; }

        public ComInterfaceDeviceAddressAdapter(IComInterface comInterface, IDeviceAddress deviceAddress)
        {
            BaseComInterface = comInterface;
            DeviceAddress = deviceAddress;
        }

        IDevice IComInterface.Device
        {
            // The device assignment passes straight to the wrapped interface.
            set => BaseComInterface.Device = value;
        }

        IDeviceAddress IComInterface.DeviceAddress => DeviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => BaseComInterface.DeviceInterfaceId;

        PcInterfaceId IComInterface.PcInterfaceId
        {
            get => BaseComInterface.PcInterfaceId;
            set => BaseComInterface.PcInterfaceId = value;
        }

        ProtocolId IComInterface.ProtocolId => BaseComInterface.ProtocolId;

        int IComInterface.ExternalIdentifier
        {
            get => BaseComInterface.ExternalIdentifier;
            set => BaseComInterface.ExternalIdentifier = value;
        }

        Task<ICommunication> IComInterface.GetAsync() => BaseComInterface.GetAsync();

        /// <summary>
        /// The address string is computed by the wrapped interface; the replacement DeviceAddress
        /// is not passed to it.
        /// </summary>
        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress) => BaseComInterface.ToAddressStringAsync(slaveDeviceAddress);
    }
}
