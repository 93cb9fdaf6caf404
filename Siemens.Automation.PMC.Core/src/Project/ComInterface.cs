/*
 * Snapshot of another communication interface. InitAsync copies its addresses, ids and external
 * identifier, and awaits its communication object and address string once. Afterwards the
 * interface methods return those stored results without calling the source again.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ComInterface : IComInterface
    {
        public string AddressString { get; set; }

        public ICommunication Communication { get; set; }

        public IDeviceAddress DeviceAddress { get; set; }

        public DeviceInterfaceId DeviceInterfaceId { get; set; }

        public PcInterfaceId PcInterfaceId { get; set; }

        public ProtocolId ProtocolId { get; set; }

        public int ExternalIdentifier { get; set; }

        public async Task<ComInterface> InitAsync(IComInterface com)
        {
            DeviceAddress = com.DeviceAddress;
            DeviceInterfaceId = com.DeviceInterfaceId;
            PcInterfaceId = com.PcInterfaceId;
            ProtocolId = com.ProtocolId;
            ExternalIdentifier = com.ExternalIdentifier;
            
            Communication = await com.GetAsync().ConfigureAwait(false);
            // The address string is taken with no slave address, and ToAddressStringAsync later
            // returns it whatever slave address is passed.
            AddressString = await com.ToAddressStringAsync(null).ConfigureAwait(false);

            // Returns this, so creation and initialisation can be awaited in one expression.
            return this;
        }

        IDevice IComInterface.Device
        {
            // Assigning a device has no effect on the snapshot.
            set {}
        }

        IDeviceAddress IComInterface.DeviceAddress => DeviceAddress;

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId;

        /// <summary>
        /// Unlike DeviceAddress and ProtocolId, the PC interface id and external identifier can
        /// also be set through the interface.
        /// </summary>
        PcInterfaceId IComInterface.PcInterfaceId
        {
            get => PcInterfaceId;
            set => PcInterfaceId = value;
        }

        ProtocolId IComInterface.ProtocolId => ProtocolId;

        int IComInterface.ExternalIdentifier
        {
            get => ExternalIdentifier;
            set => ExternalIdentifier = value;
        }

        Task<ICommunication> IComInterface.GetAsync() => Task.FromResult(Communication);

        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress) => Task.FromResult(AddressString);
    }
}
