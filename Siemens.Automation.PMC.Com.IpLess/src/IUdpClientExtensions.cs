/*
 * Extension methods that send a datagram through an IUdpClient to either the IP-less client port
 * or the server port. Both methods use the same destination address.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public static class IUdpClientExtensions
    {
        /// <summary>
        /// Where both methods send: the address in the environment variable
        /// IPLESS_BROADCAST_ADDRESS (e.g. 127.0.0.1 for runs on the loopback), else the broadcast
        /// address.
        /// </summary>
        private static IPAddress Destination =>
            IPAddress.TryParse(Environment.GetEnvironmentVariable("IPLESS_BROADCAST_ADDRESS"), out var address) ? address : IPAddress.Broadcast;

        /// <summary>
        /// The destination is read from the environment again on each call, so a change to the
        /// variable applies to the next send.
        /// </summary>
        public static async Task SendIpLessToClientAsync(this IUdpClient udpClient, byte[] datagram, CancellationToken token)
        {
            await udpClient.SendAsync(
                Destination
                , UdpPort.IpLessClient
                , datagram,token);
        }


        /// <summary>
        /// Identical to the client send except that it targets UdpPort.IpLessServer.
        /// </summary>
        public static async Task SendIpLessToServerAsync(this IUdpClient udpClient, byte[] datagram, CancellationToken token)
        {
            await udpClient.SendAsync(
                Destination
                , UdpPort.IpLessServer
                , datagram, token);
        }
    }
}
