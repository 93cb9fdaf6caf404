/*
 * A common view over the two query-reply payload layouts; the COM35 layout returns null for the
 * address fields and ignores writes to them.
 */
using System.Net;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IQueryDataPacketPayload
    {
        string OrderId { get; }
        IPAddress IpAddress { get; set;  }
        IPAddress Netmask { get; set;  }
        IPAddress GatewayIpAddress { get; }
        string Akz { get; }
        DeviceVersion FirmwareVersion { get; }
        DeviceVersion BootloaderVersion { get; }
    }
}
