/*
 * Reads and writes the COM35 query-reply layout in place, using absolute positions in the whole
 * packet buffer from byte 8 onward. It holds an interface part and a host part, each with an order
 * ID, serial number, application version and bootloader version. Between them sit a port, a
 * protocol type and a status flag word, stored as big-endian 16-bit values at bytes 62, 64 and 66.
 * Through IQueryDataPacketPayload it exposes only the interface order ID and versions; the address
 * fields read as null and ignore writes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class QueryDataPacketPayloadCOM35 : IQueryDataPacketPayload
    {
        private readonly byte[] _bytes;


        public string InterfaceOrderID
        {
            get => GetString(8, 20);
            set => SetString(value, 8, 20);
        }


        public string InterfaceSerialNumber
        {
            get => GetString(28, 16);
            set => SetString(value, 28, 16);
        }


        /// <summary>
        /// The offsets 44 and 53, and 104 and 113, leave nine bytes for each VersionDesignator; the
        /// last one ends at byte 121 of the 122-byte buffer that QueryDataPacket allocates.
        /// </summary>
        public VersionDesignator InterfaceApplicationVersion
        {
            get => new VersionDesignator(_bytes, 44);
            set => value.CopyTo(_bytes, 44);
        }


        public VersionDesignator InterfaceBootloaderVersion
        {
            get => new VersionDesignator(_bytes, 53);
            set => value.CopyTo(_bytes, 53);
        }


        public ushort PrimaryApplicationProtocolPort
        {
            // Example: bytes 0x01 and 0xBB at positions 62 and 63 read as port 443.
            get => BigEndianConverter.ToUShort(_bytes, 62);
            set => BigEndianConverter.GetBytes(value).CopyTo(_bytes, 62);
        }


        public ProtocolType PrimaryApplicationProtocolType
        {
            get => (ProtocolType)BigEndianConverter.ToUShort(_bytes, 64);
            set => BigEndianConverter.GetBytes((ushort)value).CopyTo(_bytes, 64);
        }


        public DeviceConfigurationStatus DeviceConfigurationStatus
        {
            get => (DeviceConfigurationStatus)BigEndianConverter.ToUShort(_bytes, 66);
            set => BigEndianConverter.GetBytes((ushort)value).CopyTo(_bytes, 66);
        }


        public string HostOrderID
        {
            get => GetString(68, 20);
            set => SetString(value, 68, 20);
        }


        public string HostSerialNumber
        {
            get => GetString(88, 16);
            set => SetString(value, 88, 16);
        }


        public VersionDesignator HostApplicationVersion
        {
            get => new VersionDesignator(_bytes, 104);
            set => value.CopyTo(_bytes, 104);
        }


        public VersionDesignator HostBootloaderVersion
        {
            get => new VersionDesignator(_bytes, 113);
            set => value.CopyTo(_bytes, 113);
        }


        internal QueryDataPacketPayloadCOM35(byte[] bytes)
        {
            _bytes = bytes;
        }


        #region IQueryDataPacketPayload
        string IQueryDataPacketPayload.OrderId => InterfaceOrderID;


        IPAddress IQueryDataPacketPayload.IpAddress
        {
            get => null;
            set
            {
                // do nothing
            }
        }


        IPAddress IQueryDataPacketPayload.Netmask
        {
            get => null;
            set
            {
                // do nothing
            }
        }


        IPAddress IQueryDataPacketPayload.GatewayIpAddress => null;


        string IQueryDataPacketPayload.Akz => "";


        /// <summary>
        /// The interface versions are converted through their string form with DeviceVersion.Parse.
        /// </summary>
        DeviceVersion IQueryDataPacketPayload.FirmwareVersion => DeviceVersion.Parse(InterfaceApplicationVersion.ToString());


        DeviceVersion IQueryDataPacketPayload.BootloaderVersion => DeviceVersion.Parse(InterfaceBootloaderVersion.ToString());

        #endregion


        #region Helper
        private string GetString(int offset, int length)
            => VisibleAsciiCharsEncoding.GetTextString(_bytes, offset, length, ' ').Trim(' ');


        /// <summary>
        /// Pads with spaces to the field width, which GetString trims off again when reading.
        /// </summary>
        private void SetString(string s, int offset, int length)
            => Encoding
                .ASCII
                .GetBytes(s.PadRight(length, ' '))
                .CopyTo(_bytes, offset, length);

        #endregion

    }
}
