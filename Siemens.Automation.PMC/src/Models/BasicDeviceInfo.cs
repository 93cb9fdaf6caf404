/*
 * An immutable record of a device's network identity (type id, IP address, netmask, gateway and
 * MAC address) plus its plant identifier and order number. Callers read it through the
 * IBasicDeviceInfo interface.
 */
using System.Net;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Models
{
    public class BasicDeviceInfo : IBasicDeviceInfo
    {
        /// <summary>
        /// These fields are public and readonly, so code can read them directly, but their values
        /// are fixed once the constructor has run.
        /// </summary>
        public readonly TypeId _typeId;
        public readonly IPAddress _ipAddress;
        public readonly IPAddress _netMask;
        public readonly IPAddress _gateway;
        public readonly MacAddress _macAddress;
        public readonly string _plantIdentifier;
        public readonly string _orderNumber;

        public BasicDeviceInfo(TypeId typeId, IPAddress iPAddress, IPAddress netMask, IPAddress gateway, MacAddress macAddress, string plantIdentifier, string orderNumber)
        {
            _typeId = typeId;
            _ipAddress = iPAddress;
            _netMask = netMask;
            _gateway = gateway;
            _macAddress = macAddress;
            _plantIdentifier = plantIdentifier;
            _orderNumber = orderNumber;
        }

        /// <summary>
        /// These are explicit interface implementations, so they are visible only through an
        /// IBasicDeviceInfo reference. Each one returns its field unchanged.
        /// </summary>
        TypeId IBasicDeviceInfo.DeviceType => _typeId;
        IPAddress IBasicDeviceInfo.IpAddress => _ipAddress;
        IPAddress IBasicDeviceInfo.Netmask => _netMask;
        IPAddress IBasicDeviceInfo.Gateway => _gateway;
        MacAddress IBasicDeviceInfo.MacAddress => _macAddress;
        string IBasicDeviceInfo.PlantIdentifier => _plantIdentifier;
        string IBasicDeviceInfo.OrderNumber => _orderNumber;
    }
}
