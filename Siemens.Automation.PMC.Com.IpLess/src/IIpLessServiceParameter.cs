/*
 * Supplies what a connect needs: the MAC addresses to handle, a callback that changes a device's
 * IP settings and returns a nullable NackReason, and async getters for identity data, the firmware
 * version, and each device's primary protocol and port.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IIpLessServiceParameter
    {
        IEnumerable<MacAddress> MacAddresses { get; }


        Task<NackReason?> ChangeConnectionAsync(MacAddress macAddress, IPAddress ipAddress, IPAddress netmask, IPAddress gateway);


        Task<string> GetOrderNumberAsync();


        Task<string> GetPlantIdentifierAsync();


        Task<string> GetSerialNumberAsync();


        Task<VersionDesignator> GetApplicationFirmwareAsync();


        Task<TcpPort> GetPrimaryApplicationProtocolPortAsync(MacAddress macAddress);


        Task<ProtocolType> GetPrimaryApplicationProtocolTypeAsync(MacAddress macAddress);


        Task IdentifyAsync();
    }
}
