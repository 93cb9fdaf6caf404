/*
 * A query request: a bare eight-byte header with the query opcode, version 0x01 and the
 * recipient's MAC address.
 */
using System;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class QueryPacket : Packet
    {
        #region Constructor
        internal QueryPacket(MacAddress macAddressOfRecipient) : base(new byte[8])
        {
            Header = new PacketHeader(Bytes, OpcodeQuery, 0x01, macAddressOfRecipient);
        }
        #endregion


        #region Factory
        /// <summary>
        /// Recognises such a request: exactly eight bytes, a matching opcode and version, and bytes
        /// 2 to 7 equal to the given MAC address.
        /// </summary>
        internal static bool IsValid(Span<byte> bytes, MacAddress macAddress)   
            => bytes.Length == 8
                && bytes[0] == OpcodeQuery
                && bytes[1] == 0x01
                && macAddress == bytes.Slice(2, 6);


        #endregion
    }
}
