/*
 * Contract for a UDP endpoint that receives one datagram together with the network interface it
 * arrived on, and sends from a given source endpoint to a destination endpoint.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IUdpListener : IDisposable
    {
        Task<(byte[], INetworkInterface)> ReceiveMessageFromAsync(IPAddress fromAddress, UdpPort fromPort, CancellationToken token);
        Task SendAsync(IPAddress sourceAddress, UdpPort sourcePort, byte[] datagram, IPAddress destinationAddress, UdpPort destinationPort, CancellationToken token);
    }
}
