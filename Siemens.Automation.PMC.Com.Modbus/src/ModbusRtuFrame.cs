/*
 * Builds a Modbus RTU frame by putting the slave address in front of the request PDU and a CRC16
 * after it. The static Trim method does the reverse and strips the address and CRC from a received
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusRtuFrame
    {
        public byte[] Frame { get; }

        public ModbusRtuFrame(byte modbusAddress, IModbusRequest request)
        {
            // For example, a 5-byte request frame gives 1 + 5 + 2 = 8 bytes.
            var bytes = new byte[1 /* ADR */ + request.Frame.Length + 2 /* CRC16 */];

            bytes[0] = modbusAddress;
            Array.Copy(request.Frame, 0, bytes, 1, request.Frame.Length);

            // The CRC covers the address byte and the PDU, which is the first 6 bytes in the
            // 8-byte example.
            var crc = Crc16.Calculate(bytes, 0, 1 + request.Frame.Length);
            bytes[bytes.Length - 2] = crc[0];
            bytes[bytes.Length - 1] = crc[1];

            Frame = bytes;
        }

        public static IEnumerable<byte> Trim(byte[] bytes)
        {
            // Drops the first byte and the last two, so an 8-byte frame gives 5 PDU bytes.
            return bytes.Skip(1).Take(bytes.Length - 1 - 2);
        }
    }
}
