/*
 * Builds and parses configdata packets that carry a MAC address and IPv4 settings behind an 8-byte
 * header: an opcode byte, a version byte and a six-byte MAC. The version byte picks one of two
 * layouts. Version 0x03 uses a 24-byte buffer read through ConfigdataPayloadCOM35; the other
 * versions use a 132-byte buffer read through ConfigdataPayload. Both payload views wrap the
 * packet's own byte array, so property writes change Bytes directly. GetOpcodeVersionFromQueryData
 * turns a received query data packet's version into the version to use here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class ConfigdataPacket : Packet
    {
        internal ConfigdataPacket(byte[] bytes)
            : base(bytes)
        {
            // The header is read first because its version byte decides which payload view to
            // create. Only one of Payload and PayloadCOM35 is set, and the other stays null.
            Header = new PacketHeader(Bytes);
            if (Header.OpcodeVersion != (byte)OpcodeVersion.COM35)
            {
                Payload = new ConfigdataPayload(Bytes);
            }
            else
            {
                PayloadCOM35 = new ConfigdataPayloadCOM35(Bytes);
            }
        }

        internal ConfigdataPacket(OpcodeVersion version, MacAddress macAddressOfRecipient, byte[] bytes, IPAddress ipAddress = null, IPAddress netmask = null, IPAddress gateway = null)
            : base(null)
        {
            // Bytes is null after base(null), so each case must allocate or adopt the buffer
            // before the header is written into it below.
            switch (version)
            {
                case OpcodeVersion.Undefined:
                case OpcodeVersion.PAC3200:
                case OpcodeVersion.COM800:
                    Init(bytes, macAddressOfRecipient, ipAddress, netmask, gateway);
                    break;

                case OpcodeVersion.COM35:
                    InitCOM35(ipAddress, netmask, gateway);
                    break;
            }

            // The header is written last, over bytes 0 to 7 of whichever buffer the chosen case
            // set up.
            Header = new PacketHeader(Bytes, OpcodeConfigdata, (byte)version, macAddressOfRecipient);
        }

        internal ConfigdataPayload Payload { get; private set; }

        internal ConfigdataPayloadCOM35 PayloadCOM35 { get; private set; }

        public static ConfigdataPacket.OpcodeVersion GetOpcodeVersionFromQueryData(QueryDataPacket queryDataPacket)
        {
            // For example, a query data version of OpCode_0x20 maps to 0x02 and OpCode_0x03 maps
            // to 0x03. Any value without a case maps to Undefined.
            switch ((QueryDataPacket.OpcodeVersion)queryDataPacket.Header.OpcodeVersion)
            {
                case QueryDataPacket.OpcodeVersion.Undefined:
                case QueryDataPacket.OpcodeVersion.OpCode_0x01:
                case QueryDataPacket.OpcodeVersion.OpCode_0x12:
                    return OpcodeVersion.PAC3200;

                case QueryDataPacket.OpcodeVersion.OpCode_0x20:
                    return OpcodeVersion.COM800;

                case QueryDataPacket.OpcodeVersion.OpCode_0x03:
                    return OpcodeVersion.COM35;

                default:
                    return OpcodeVersion.Undefined;
            }
        }

        /// <summary>
        /// Expects at least 8 bytes. It compares byte 0 with the configdata opcode, byte 1 with the
        /// version and bytes 2 to 7 with the MAC address.
        /// </summary>
        internal static bool IsValid(Span<byte> bytes, OpcodeVersion version, MacAddress macAddress)
        {
            return bytes[0] == OpcodeConfigdata &&
                   bytes[1] == (byte)version &&
                   macAddress == bytes.Slice(2, 6);
        }

        private void Init(byte[] bytesQueryData, MacAddress macAddressOfRecipient, IPAddress ipAddress, IPAddress netmask, IPAddress gateway)
        {
            // A null buffer becomes a zeroed 132-byte array; the setters for null addresses then
            // leave their four bytes at zero. A supplied buffer is used as is.
            Bytes = bytesQueryData ?? new byte[132];
            Payload = new ConfigdataPayload(Bytes)
            {
                MacAddress = macAddressOfRecipient,
                IpAddress = ipAddress,
                Netmask = netmask,
                GatewayIpAddress = gateway,
            };
        }

        private void InitCOM35(IPAddress ipAddress, IPAddress netmask, IPAddress gateway)
        {
            // Always allocates a fresh 24-byte buffer; the three address fields fill bytes 8 to
            // 19.
            Bytes = new byte[24];
            PayloadCOM35 = new ConfigdataPayloadCOM35(Bytes)
            {
                IPv4HostAddress = ipAddress,
                IPv4Netmask = netmask,
                IPv4DefaultGateway = gateway,
            };
        }

        internal class ConfigdataPayload
        {
            private const int _specOffset = 9;
            private const int _headerOffset = 8;
            /// <summary>
            /// _offset turns the one-based positions built from _specOffset into zero-based
            /// indexes. The IP address sits at 9 + 12 - 1 = 20, the netmask at 24 and the gateway
            /// at 28, each four bytes long.
            /// </summary>
            private const int _offset = -1;
            private readonly byte[] _bytes;

            internal ConfigdataPayload(byte[] bytes)
            {
                _bytes = bytes;
            }

            internal MacAddress MacAddress
            {
                get
                {
                    // The recipient MAC address sits at bytes 14 to 19, directly before the IP
                    // address at 20.
                    return new MacAddress(_bytes, 14, 6);
                }

                set
                {
                    value.CopyTo(_bytes, 14);
                }
            }

            public IPAddress IpAddress
            {
                get
                {
                    return GetIpAddress(_specOffset + 12);
                }

                set
                {
                    SetIpAddress(value, _specOffset + 12);
                }
            }

            internal IPAddress Netmask
            {
                get
                {
                    return GetIpAddress(_specOffset + 16);
                }

                set
                {
                    SetIpAddress(value, _specOffset + 16);
                }
            }

            internal IPAddress GatewayIpAddress
            {
                get
                {
                    return GetIpAddress(_specOffset + 20);
                }

                set
                {
                    SetIpAddress(value, _specOffset + 20);
                }
            }

            private IPAddress GetIpAddress(int specTotalByteCountStart)
            {
                // Reads four bytes from index _offset + specTotalByteCountStart, for example bytes
                // 20 to 23 for IpAddress.
                return new IPAddress(_bytes.Skip(_offset + specTotalByteCountStart).Take(4).ToArray());
            }

            private void SetIpAddress(IPAddress ipAddress, int specIndex)
            {
                // A null address leaves the buffer unchanged. Otherwise it copies as many bytes as
                // GetAddressBytes returns, which is four for an IPv4 address.
                ipAddress?.GetAddressBytes().CopyTo(_bytes, _offset + specIndex);
            }
        }

        internal class ConfigdataPayloadCOM35
        {
            private readonly byte[] _bytes;

            internal ConfigdataPayloadCOM35(byte[] bytes)
            {
                _bytes = bytes;
            }

            public IPAddress IPv4HostAddress
            {
                get
                {
                    // The host address is at bytes 8 to 11, the netmask at 12 to 15 and the
                    // gateway at 16 to 19. Setting any of them to null keeps the existing bytes.
                    return new IPAddress(_bytes.Skip(8).Take(4).ToArray());
                }

                set
                {
                    value?.GetAddressBytes().CopyTo(_bytes, 8);
                }
            }

            internal IPAddress IPv4Netmask
            {
                get
                {
                    return new IPAddress(_bytes.Skip(12).Take(4).ToArray());
                }

                set
                {
                    value?.GetAddressBytes().CopyTo(_bytes, 12);
                }
            }

            internal IPAddress IPv4DefaultGateway
            {
                get
                {
                    return new IPAddress(_bytes.Skip(16).Take(4).ToArray());
                }

                set
                {
                    value?.GetAddressBytes().CopyTo(_bytes, 16);
                }
            }

            internal uint Reserved
            {
                get
                {
                    return BigEndianConverter.ToUInt(_bytes, 16, 4);
                }
            }
        }

        /// <summary>
        /// These byte values are written into header byte 1 and compared there by IsValid.
        /// </summary>
        internal enum OpcodeVersion : byte
        {
            Undefined = 0x00,

            PAC3200 = 0x01,

            COM800 = 0x02,

            COM35 = 0x03,
        }
    }
}
