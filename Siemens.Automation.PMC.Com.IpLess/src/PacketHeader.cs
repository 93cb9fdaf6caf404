/*
 * A typed view of the first eight bytes of an IP-less packet: byte 0 is the opcode, byte 1 the
 * opcode version, and bytes 2 to 7 the recipient's MAC address.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.IpLess
{
    internal class PacketHeader
    {
        /// <summary>
        /// This is the caller's array itself, so every setter writes straight into the packet
        /// buffer; the array must hold at least eight bytes.
        /// </summary>
        private readonly byte[] _bytes;


        internal byte Opcode
        {
            get => _bytes[0];
            set => _bytes[0] = value;
        }


        internal byte OpcodeVersion
        {
            get => _bytes[1];
            set => _bytes[1] = value;
        }


        internal MacAddress MacAddressOfRecipient
        {
            get => new MacAddress(_bytes, 2, 6);
            set => value.CopyTo(_bytes,2);
        }


        internal PacketHeader(byte[] bytes
            , byte opcode, byte opcodeVersion, MacAddress macAddressOfRecipient)
        {
            _bytes = bytes;

            Opcode = opcode;
            OpcodeVersion = opcodeVersion;
            MacAddressOfRecipient = macAddressOfRecipient;
        }


        /// <summary>
        /// Wraps received bytes without changing them.
        /// </summary>
        internal PacketHeader(byte[] bytes)
        {
            _bytes = bytes;
        }


    }
}
