/*
 * A device's communication interface, with protocol, device and PC interface ids, an address and a
 * write-only Device. GetAsync yields the ICommunication. ToAddressStringAsync builds address text
 * and optionally takes a slave device address that defaults to null.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IComInterface
    {
        IDevice Device { set; }
        IDeviceAddress DeviceAddress { get; }
        DeviceInterfaceId DeviceInterfaceId { get; }
        PcInterfaceId PcInterfaceId { get; set; }
        ProtocolId ProtocolId { get; }
        int ExternalIdentifier { get; set; }

        Task<ICommunication> GetAsync();
        Task<string> ToAddressStringAsync(IDeviceAddress slaveDeviceAddress = null);
    }
}
