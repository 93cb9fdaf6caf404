/*
 * Exposes a received offer packet as basic device info. Addresses, order number and plant
 * identifier are read from the packet on each access; only the device type is resolved once, when
 * the object is created.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal sealed class OfferDeviceInfo : IBasicDeviceInfo
    {
        private readonly OfferPacket _offerPacket;
        private readonly TypeId _typeId;

        private OfferDeviceInfo(OfferPacket packet, TypeId typeId)
        {
            _offerPacket = packet;
            _typeId = typeId;
        }

        /// <summary>
        /// The type id is derived asynchronously from the offer's order id, which is why
        /// construction goes through this factory instead of the private constructor.
        /// </summary>
        internal static async Task<OfferDeviceInfo> CreateAsync(OfferPacket offerPacket)
        {
            var typeId = await TypeId.FromMlfbAsync(offerPacket.Payload.OrderId).ConfigureAwait(false);
            return new OfferDeviceInfo(offerPacket, typeId);
        }

        TypeId IBasicDeviceInfo.DeviceType => _typeId;

        IPAddress IBasicDeviceInfo.IpAddress => _offerPacket.Payload.HostIpv4Address;

        IPAddress IBasicDeviceInfo.Netmask => _offerPacket.Payload.HostIpv4Netmask;

        IPAddress IBasicDeviceInfo.Gateway => _offerPacket.Payload.DefaultGatewayIpv4Address;

        /// <summary>
        /// The device MAC is the header's recipient MAC, the field the service fills with the
        /// answering interface's address.
        /// </summary>
        MacAddress IBasicDeviceInfo.MacAddress => _offerPacket.Header.MacAddressOfRecipient;

        string IBasicDeviceInfo.PlantIdentifier => _offerPacket.Payload.Akz;

        string IBasicDeviceInfo.OrderNumber => _offerPacket.Payload.OrderId;
    }
}
