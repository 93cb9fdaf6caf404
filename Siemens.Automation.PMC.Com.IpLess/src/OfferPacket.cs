/*
 * Lays out an offer packet over a 72-byte buffer: an 8-byte header followed by a 64-byte payload.
 * The payload properties read and write fixed fields directly in the shared array, so setting a
 * property changes what ToBytes returns.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class OfferPacket : Packet
    {
        /// <summary>
        /// The new buffer starts zeroed except for the opcode and version bytes set below.
        /// </summary>
        public OfferPacket() : this(new byte[72])
        {
            Bytes[0] = OpcodeOffer;
            Bytes[1] = 1; // Version
        }

        public OfferPacket(byte[] bytes) : base(bytes)
        {
            Header = new PacketHeader(bytes);
            // Payload offsets are relative to byte 8. The three addresses occupy bytes 8 to 19,
            // the 20-character order id bytes 20 to 39, and the 32-character Akz bytes 40 to 71,
            // which fills the buffer exactly.
            Payload = new OfferPayload(bytes, 8);
        }

        internal OfferPayload Payload { get; }

        internal class OfferPayload
        {
            private readonly byte[] _bytes;
            private readonly int _offset;

            internal OfferPayload(byte[] bytes, int offset)
            {
                _bytes = bytes;
                _offset = offset;
            }

            internal IPAddress HostIpv4Address
            {
                get => GetIpAddress(0);
                set => SetIpAddress(value, 0);
            }

            internal IPAddress HostIpv4Netmask
            {
                get => GetIpAddress(4);
                set => SetIpAddress(value, 4);
            }

            internal IPAddress DefaultGatewayIpv4Address
            {
                get => GetIpAddress(8);
                set => SetIpAddress(value, 8);
            }

            internal string OrderId
            {
                get => GetString(12, 20);
                set => SetString(value, 12, 20);
            }

            internal string Akz
            {
                get => GetString(32, 32);
                set => SetString(value, 32, 32);
            }

            /// <summary>
            /// Reads four bytes, so the result is always an IPv4 address.
            /// </summary>
            private IPAddress GetIpAddress(int offset)
            {
                return new IPAddress(_bytes.Skip(_offset + offset).Take(4).ToArray());
            }

            private string GetString(int offset, int length)
            {
                return VisibleAsciiCharsEncoding.GetTextString(_bytes, _offset + offset, length, ' ').Trim(' ');
            }

            private void SetIpAddress(IPAddress ipAddress, int offset)
            {
                ipAddress.GetAddressBytes().CopyTo(_bytes, _offset + offset);
            }

            /// <summary>
            /// Trims the text, pads it with spaces and copies exactly length bytes, so longer text
            /// is cut off. For example, "ABC" in the 20-byte order id field becomes ABC followed by
            /// 17 spaces, which GetString trims again.
            /// </summary>
            private void SetString(string s, int offset, int length)
            {
                Encoding.ASCII.GetBytes(s.Trim().PadRight(length, ' ')).AsSpan(0, length).CopyTo(_bytes.AsSpan(_offset + offset, length));
            }
        }
    }
}
