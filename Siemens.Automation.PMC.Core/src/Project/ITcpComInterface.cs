/*
 * TCP com interface adding a host address and asynchronous reads of gateway port, gateway, subnet
 * mask and MAC address.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface ITcpComInterface: IComInterface
    {
        HostAddress HostAddress { get; }
        Task<TcpPort> GetGatewayPortAsync();
        Task<IPAddress> GetGatewayAsync();
        Task<IPAddress> GetSubnetMaskAsync();
        Task<MacAddress> GetMacAddressAsync();
    }
}
