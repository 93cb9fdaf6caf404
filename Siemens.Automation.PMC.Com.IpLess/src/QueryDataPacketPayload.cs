/*
 * Reads and writes the fields of the non-COM35 query-reply layout in place in the packet buffer.
 * Each field is addressed by a specification index and mapped to a buffer position as _offset +
 * index - SpecOffset; with the offset of 8 that QueryDataPacket passes, index 9 lands on byte 8,
 * the first byte after the header. Strings are fixed-width ASCII and IP addresses are four raw
 * bytes. Where the firmware and bootloader versions sit, and how they are encoded, depends on the
 * opcode version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class QueryDataPacketPayload : IQueryDataPacketPayload
    {
        /// <summary>
        /// Example with _offset 8: IpAddress at index 21 maps to bytes 20 to 23, OrderId at 77 to
        /// bytes 76 to 95, and Akz at 97 to bytes 96 to 127.
        /// </summary>
        private const int SpecOffset = 9;
        private readonly byte[] _bytes;
        private readonly int _offset;
        private readonly byte _opcodeVersion;


        internal MacAddress MacAddress
        {
            get => new MacAddress(_bytes, _offset + 15 - SpecOffset, 6);
            set => value.CopyTo(_bytes, _offset + 15 - SpecOffset);
        }


        public IPAddress IpAddress
        {
            get => GetIpAddress(21);
            set => SetIpAddress(value, 21);
        }


        internal IPAddress Netmask
        {
            get => GetIpAddress(25);
            set => SetIpAddress(value, 25);
        }


        internal IPAddress GatewayIpAddress
        {
            get => GetIpAddress(29);
            set => SetIpAddress(value, 29);
        }


        internal string OrderId
        {
            get => GetString(77, 20);
            set => SetString(value, 77, 20);
        }


        internal string Akz
        {
            get => GetString(97, 32);
            set => SetString(value, 97, 32);
        }


        internal DeviceVersion BootloaderVersion
        {
            get
            {
                // Versions 0x01 and 0x12 read the PMC format at index 137 (byte 136 with offset
                // 8), and 0x20 reads the sales format at index 133; any other version gives null.
                switch (_opcodeVersion)
                {
                    case 0x01:
                    case 0x12:
                        return DeviceVersion.FromPmcVersion(_bytes.Skip(_offset + 137 - SpecOffset));
                    case 0x20:
                        return DeviceVersion.FromSalesVersion(_bytes.Skip(_offset + 133 - SpecOffset));

                }
                return null;
            }
        }


        internal DeviceVersion FirmwareVersion
        {
            get
            {
                // In both formats the firmware sits four indices after the bootloader: 141 for
                // 0x01 and 0x12, 137 for 0x20.
                switch (_opcodeVersion)
                {
                    case 0x01:
                    case 0x12:
                        return DeviceVersion.FromPmcVersion(_bytes.Skip(_offset + 141 - SpecOffset));
                    case 0x20:
                        return DeviceVersion.FromSalesVersion(_bytes.Skip(_offset + 137 - SpecOffset));

                }
                return null;
            }
        }


        internal QueryDataPacketPayload(byte[] bytes, int offset, byte opcodeVersion)
        {
            _bytes = bytes;
            _offset = offset;
            _opcodeVersion = opcodeVersion;
        }


        #region IQueryDataPacketPayload
        string IQueryDataPacketPayload.OrderId => OrderId;


        IPAddress IQueryDataPacketPayload.IpAddress
        {
            get => IpAddress;
            set => IpAddress = value;
        }


        IPAddress IQueryDataPacketPayload.Netmask
        {
            get => Netmask;
            set => Netmask = value;
        }


        IPAddress IQueryDataPacketPayload.GatewayIpAddress => GatewayIpAddress;


        string IQueryDataPacketPayload.Akz => Akz;


        DeviceVersion IQueryDataPacketPayload.FirmwareVersion => FirmwareVersion;


        DeviceVersion IQueryDataPacketPayload.BootloaderVersion => BootloaderVersion;
        #endregion


        #region Helper
        /// <summary>
        /// The four bytes are taken in network order and form an IPv4 address.
        /// </summary>
        private IPAddress GetIpAddress(int specIndex) 
            => new IPAddress(_bytes.Skip(_offset + specIndex - SpecOffset).Take(4).ToArray());


        /// <summary>
        /// Expects an IPv4 address, whose GetAddressBytes gives exactly the four bytes the field
        /// holds.
        /// </summary>
        private void SetIpAddress(IPAddress ipAddress, int specIndex) 
            => ipAddress.GetAddressBytes().CopyTo(_bytes, _offset + specIndex - SpecOffset);


        /// <summary>
        /// Reads length bytes as visible ASCII, then trims spaces from both ends.
        /// </summary>
        private string GetString(int specIndex, int length) 
            => VisibleAsciiCharsEncoding.GetTextString(_bytes, _offset + specIndex - SpecOffset, length, ' ').Trim(' ');


        /// <summary>
        /// Pads with NUL characters up to length and cuts longer text to length, so exactly length
        /// bytes are written; for example, "AB" at width 4 writes 'A', 'B', 0, 0.
        /// </summary>
        private void SetString(string s, int specIndex, int length)
        {
            Encoding.ASCII
                .GetBytes(s.PadRight(length, '\x00').Substring(0, length))
                .CopyTo(_bytes, _offset + specIndex - SpecOffset);
        }


        #endregion

    }
}
