/*
 * Communication interface that does nothing: every id is Empty, the external identifier is 0, the
 * address string is empty, setters are ignored, and GetAsync returns one shared
 * CommunicationNullObject.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ComInterfaceNullObject : IComInterface
    {
        private readonly ICommunication _communication = new CommunicationNullObject();

        IDevice IComInterface.Device
        {
            set {}
        }
        
        /// <summary>
        /// A new DeviceAddress with an empty string is created on each read.
        /// </summary>
        IDeviceAddress IComInterface.DeviceAddress => new DeviceAddress("");

        DeviceInterfaceId IComInterface.DeviceInterfaceId => DeviceInterfaceId.Empty;

        PcInterfaceId IComInterface.PcInterfaceId
        {
            get => PcInterfaceId.Empty;
            set {}
        }

        ProtocolId IComInterface.ProtocolId => ProtocolId.Empty;

        int IComInterface.ExternalIdentifier
        {
            get => 0;
            set {}
        }

        /// <summary>
        /// Completed tasks are returned, so awaiting them never suspends.
        /// </summary>
        Task<ICommunication> IComInterface.GetAsync() => Task.FromResult(_communication);

        Task<string> IComInterface.ToAddressStringAsync(IDeviceAddress slaveDeviceAddress) => Task.FromResult("");
    }
}
