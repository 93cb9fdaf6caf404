/*
 * Holds a TCP interface's host address, gateway, gateway port, subnet mask and MAC address as
 * settable properties and serves them through ITcpComInterface; the async getters wrap the current
 * values in completed tasks, so nothing is fetched or awaited.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{
    public class TcpComInterface : ComInterface, ITcpComInterface
    {
        public HostAddress HostAddress { get; set; }
        
        public TcpPort GatewayPort { get; set; }

        public IPAddress Gateway { get; set; }

        public IPAddress SubnetMask { get; set; }

        public MacAddress MacAddress { get; set; }

        HostAddress ITcpComInterface.HostAddress => HostAddress;

        Task<TcpPort> ITcpComInterface.GetGatewayPortAsync() => Task.FromResult(GatewayPort);

        Task<IPAddress> ITcpComInterface.GetGatewayAsync() => Task.FromResult(Gateway);

        Task<IPAddress> ITcpComInterface.GetSubnetMaskAsync() => Task.FromResult(SubnetMask);

        Task<MacAddress> ITcpComInterface.GetMacAddressAsync() => Task.FromResult(MacAddress);
    }
}
