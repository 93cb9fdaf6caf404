// Stand-in for the field devices the app talks to: a PAC4200 RS485 gateway port (17002/17003) in
// the "serial gateway" mode, where the app sends bare Modbus RTU frames over TCP
// (Siemens.Automation.PMC.Com.Modbus, CommunicationModbusTcpRtu): unit(1) PDU CRC-16/MODBUS(2, low byte first), one frame
// per socket write and one reply frame of the same layout. The units behind the port are the
// serial devices, served from the device file like any other unit ("modbusRtuTcp" endpoints).
// A frame with a wrong CRC gets no reply, as on a serial line.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Devices;

public sealed class ModbusRtuTcpServer(EndpointSpec spec) : TcpEndpoint("modbus-rtu-tcp", spec)
{
    protected override async Task ServeAsync(Socket socket, CancellationToken token)
    {
        var buffer = new byte[256];
        for (int n; (n = await socket.ReceiveAsync(buffer, SocketFlags.None, token)) > 0;)
        {
            var request = buffer[..n];
            if (n < 4 || Td400Relay.Crc16Modbus(request, n - 2) != (request[^2] | request[^1] << 8))
            {
                Log.Info($"{Name}: bad RTU frame {Convert.ToHexString(request)}");
                continue;
            }
            byte unitId = request[0];
            var pdu = request[1..^2];
            byte[] reply = Units.TryGetValue(unitId, out var unit) ? unit.Handle(pdu)
                : UnknownUnit != 0 ? ModbusUnit.Exception(pdu[0], UnknownUnit) : null;
            Log.Request(Name, unitId, pdu, reply);
            if (reply == null) { continue; }

            var frame = new byte[reply.Length + 3];
            frame[0] = unitId;
            reply.CopyTo(frame, 1);
            ushort crc = Td400Relay.Crc16Modbus(frame, frame.Length - 2);
            frame[^2] = (byte)crc;
            frame[^1] = (byte)(crc >> 8);
            await SendAsync(socket, frame, token);
        }
    }
}
