/*
 * Byte and bit codes for the IP-less protocol. They cover the reason a device gives for a negative
 * reply, the acknowledge byte, the status flag word in a COM35 query reply, the reported protocol
 * type, and the role derived from that flag word.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.IpLess
{
    public enum NackReason : byte
    {
        GeneralFault = 0x00,
        HardwareWriteProtectionActive = 0x01,
        ActiveProfinetCommunication = 0x02,
        IPv4AddressSetByDHCP = 0x03,
        InsufficientAccessRights = 0x04,
        /// <summary>
        /// Other and DhcpAssignment are aliases with the same values as GeneralFault and
        /// IPv4AddressSetByDHCP, so they compare equal to them.
        /// </summary>
        Other = GeneralFault,
        DhcpAssignment = IPv4AddressSetByDHCP
    }


    internal enum AckNack : byte
    {
        Undefined = 0x00,
        Ack = 0x41,
        Nack = 0x4e
    }


    /// <summary>
    /// Each member except Default is a single bit, so several can be set together;
    /// QueryDataDeviceInfo tests RoleAActive and RoleBActive separately.
    /// </summary>
    [Flags]
    internal enum DeviceConfigurationStatus : ushort
    {
        Default = 0b_0000_0000_0000_0000,
        GeneralWriteProtectionActive = 0b_0000_0000_0000_0001,
        HardwareWriteProtectionActive = 0b_0000_0000_0000_0010,
        ActiveProfinetCommunication = 0b_0000_0000_0000_0100,
        IPv4AddressSetByDHCP = 0b_0000_0000_0000_1000,
        RoleAActive = 0b_0000_0000_0001_0000,
        RoleBActive = 0b_0000_0000_0010_0000
    }


    /// <summary>
    /// The primary application protocol a device reports (u16 at byte 64 of the COM35 layout).
    /// </summary>
    public enum ProtocolType : ushort
    {
        Http = 0x00
    }


    public enum ActiveRole
    {
        Undefined = 0b_0000_0000,
        RoleA = 0b_0000_0001,
        RoleB = 0b_0000_0010,
        /// <summary>
        /// Inconsistent holds both the RoleA and the RoleB bit.
        /// </summary>
        Inconsistent = 0b_0000_0011
    }
}
