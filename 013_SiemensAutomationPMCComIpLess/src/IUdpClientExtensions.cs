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
        /// Broadcasts to the client port, because devices without an IP address cannot be reached
        /// by unicast.
        /// </summary>
        public static async Task SendIpLessToClientAsync(this IUdpClient udpClient, byte[] datagram, CancellationToken token)
        {
            await udpClient.SendAsync(
                IPAddress.Broadcast
                , UdpPort.IpLessClient
                , datagram,token);
        }


        /// <summary>
        /// Broadcasts to the server port.
        /// </summary>
        public static async Task SendIpLessToServerAsync(this IUdpClient udpClient, byte[] datagram, CancellationToken token)
        {
            await udpClient.SendAsync(
                IPAddress.Broadcast
                , UdpPort.IpLessServer
                , datagram, token);
        }
    }
}
