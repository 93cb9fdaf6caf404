/*
 * Adapts a parsed query reply to IDetailedDeviceInfo, reading each field from the packet's payload
 * on access. Construction goes through CreateAsync, which resolves the device type from the order
 * ID once. The other properties pass through to whichever payload layout the packet holds, so a
 * COM35 reply gives null addresses, an empty plant identifier and a role taken from its status
 * flags.
 */
using System.Net;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class QueryDataDeviceInfo : IDetailedDeviceInfo
    {
        private readonly QueryDataPacket _queryDataPacket;
        private readonly TypeId _typeId;


        private QueryDataDeviceInfo(QueryDataPacket queryDataPacket, TypeId typeId)
        {
            _queryDataPacket = queryDataPacket;
            _typeId = typeId;
        }


        #region Factory

        /// <summary>
        /// Payload is null when the reply's opcode version matched no known layout; the order ID
        /// passed on is then null.
        /// </summary>
        internal static async Task<QueryDataDeviceInfo> CreateAsync(QueryDataPacket queryDataPacket)
        {
            var typeId = await (TypeId.FromMlfbAsync(queryDataPacket.Payload?.OrderId)).ConfigureAwait(false);

            return new QueryDataDeviceInfo(queryDataPacket, typeId);
        }

        #endregion


        #region IDeviceInfo

        TypeId IBasicDeviceInfo.DeviceType => _typeId;


        IPAddress IBasicDeviceInfo.IpAddress => _queryDataPacket.Payload?.IpAddress;


        IPAddress IBasicDeviceInfo.Netmask => _queryDataPacket.Payload?.Netmask;


        IPAddress IBasicDeviceInfo.Gateway => _queryDataPacket.Payload?.GatewayIpAddress;


        /// <summary>
        /// Taken from header bytes 2 to 7 of the reply, not from the payload.
        /// </summary>
        MacAddress IBasicDeviceInfo.MacAddress => _queryDataPacket.Header.MacAddressOfRecipient;


        string IBasicDeviceInfo.PlantIdentifier => _queryDataPacket.Payload?.Akz;


        string IBasicDeviceInfo.OrderNumber => _queryDataPacket.Payload?.OrderId;


        DeviceVersion IDetailedDeviceInfo.FirmwareVersion => _queryDataPacket.Payload?.FirmwareVersion;


        DeviceVersion IDetailedDeviceInfo.BootloaderVersion => _queryDataPacket.Payload?.BootloaderVersion;


        ActiveRole IDetailedDeviceInfo.ActiveRole
        {
            get
            {
                // Only the COM35 layout carries the status word; other layouts fall through to
                // Undefined. Example: status 0x0030 has both role bits and gives Inconsistent,
                // 0x0010 gives RoleA, and 0x0000 gives Undefined.
                if (_queryDataPacket.Payload is QueryDataPacketPayloadCOM35 payload)
                {
                    if (payload.DeviceConfigurationStatus.IsSet(DeviceConfigurationStatus.RoleAActive)
                     && payload.DeviceConfigurationStatus.IsSet(DeviceConfigurationStatus.RoleBActive))
                        return ActiveRole.Inconsistent;
                    if (payload.DeviceConfigurationStatus.IsSet(DeviceConfigurationStatus.RoleAActive))
                        return ActiveRole.RoleA;
                    if (payload.DeviceConfigurationStatus.IsSet(DeviceConfigurationStatus.RoleBActive))
                        return ActiveRole.RoleB;
                }
                return ActiveRole.Undefined;
            }
        }

        #endregion
    }
}
