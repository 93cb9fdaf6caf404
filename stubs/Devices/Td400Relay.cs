// Stand-in for the field devices the app talks to: the TD400 module, reached by the app over
// Bluetooth LE. A relay (the Android stand-in) carries the exchange of the TD400 service to a TCP
// endpoint of this program ("td400" in the device file); the units behind it (1 = the TD400
// itself, 3 = a 3WL, 4 = a 3VA) are served from the file like any other unit.
//
// Relay framing, the same both ways: a 2-byte big-endian length N, then N bytes.
//   relay -> stand-in: N bytes = the value the app wrote to the ModbusData characteristic, a
//                      Modbus RTU frame: unit(1) PDU CRC-16/MODBUS(2, low byte first).
//   stand-in -> relay: N bytes = status(2) + data(N-2).
//       status is the Status characteristic value to notify, u16 little-endian:
//         03 00  Ready         data = the RTU reply frame (unit, PDU, CRC) for the ModbusData read
//         81 00  Error (129)   data empty: the request was too short or its CRC was wrong
//         80 00  ErrorTimeout  data empty: no unit with that id and "unknownUnit" is 0
//   One reply per request, in request order; each reply goes out in one socket write.
//   A length over 256 (longer than an RTU frame) closes the connection.
// A unit id the endpoint does not hold gets the exception "unknownUnit" (default 0x0B, gateway
// target failed to respond) in an RTU reply with status Ready.
// The TD400 itself (unit 1) keeps its passkey rule: a new PassKey written (register 12, as the
// app's TD400.xml numbers them) replaces the factory passkey, so PasskeyStatus (register 11)
// reads 0 from then on.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Devices;

public sealed class Td400Relay(EndpointSpec spec) : TcpEndpoint("td400", spec)
{
    public const ushort StatusReady = 3, StatusErrorTimeout = 128, StatusError = 129;

    protected override async Task ServeAsync(Socket socket, CancellationToken token)
    {
        var prefix = new byte[2];
        while (await ReadExactAsync(socket, prefix, token))
        {
            int length = prefix[0] << 8 | prefix[1];
            if (length > 256)
            {
                Log.Info($"{Name}: frame length {length}, closing");
                return;
            }
            var request = new byte[length];
            if (!await ReadExactAsync(socket, request, token)) { return; }
            await SendAsync(socket, Answer(request), token);
        }
    }

    /// <summary>Builds the relay frame (length, status, RTU reply) for one RTU request.</summary>
    public byte[] Answer(byte[] request)
    {
        ushort status = StatusReady;
        byte[] rtu = Array.Empty<byte>();
        if (request.Length < 4 || Crc16Modbus(request, request.Length - 2) != (request[^2] | request[^1] << 8))
        {
            status = StatusError;
            Log.Info($"{Name}: bad RTU frame {Convert.ToHexString(request)}");
        }
        else
        {
            byte unitId = request[0];
            var pdu = request[1..^2];
            byte[] reply = Units.TryGetValue(unitId, out var unit) ? unit.Handle(pdu)
                : UnknownUnit != 0 ? ModbusUnit.Exception(pdu[0], UnknownUnit) : null;
            Log.Request(Name, unitId, pdu, reply);
            if (unitId == 1 && reply is [0x06 or 0x10, 0, 11, ..]) { unit.Handle(new byte[] { 0x06, 0, 10, 0, 0 }); }
            if (reply == null)
            {
                status = StatusErrorTimeout;
            }
            else
            {
                rtu = new byte[reply.Length + 3];
                rtu[0] = unitId;
                reply.CopyTo(rtu, 1);
                ushort crc = Crc16Modbus(rtu, rtu.Length - 2);
                rtu[^2] = (byte)crc;
                rtu[^1] = (byte)(crc >> 8);
            }
        }
        var frame = new byte[4 + rtu.Length];
        frame[0] = (byte)((rtu.Length + 2) >> 8);
        frame[1] = (byte)(rtu.Length + 2);
        frame[2] = (byte)status;
        frame[3] = (byte)(status >> 8);
        rtu.CopyTo(frame, 4);
        return frame;
    }

    /// <summary>CRC-16/MODBUS: reflected polynomial 0xA001, initial value 0xFFFF.</summary>
    public static ushort Crc16Modbus(byte[] data, int count)
    {
        ushort crc = 0xFFFF;
        for (int i = 0; i < count; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (ushort)(crc >> 1 ^ 0xA001) : (ushort)(crc >> 1);
            }
        }
        return crc;
    }
}
