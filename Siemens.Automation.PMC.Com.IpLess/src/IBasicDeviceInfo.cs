/*
 * A read-only view of what a device reports about itself: type, IP settings, MAC address, plant
 * identifier and order number.
 */
using System.Net;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public interface IBasicDeviceInfo
    {
        TypeId DeviceType { get; }
        IPAddress IpAddress { get; }
        IPAddress Netmask { get; }
        IPAddress Gateway { get; }
        MacAddress MacAddress { get; }
        string PlantIdentifier { get; }
        string OrderNumber { get; }
    }
}
