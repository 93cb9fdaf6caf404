// Stand-in for the field devices the app talks to: the IpLess (UDP) side of the devices listed
// under "ipLess" in the device file. It receives on a loopback address (default 127.0.0.1:17008)
// and sends every reply to replyAddress:replyPort (default 127.0.0.1:17009), from its own socket.
//
// Packets as the app's client (Siemens.Automation.PMC.Com.IpLess) builds and parses them; header = opcode, opcode
// version, MAC(6) (the device's own MAC in replies):
//   31 01 FF*6 Discover   -> one 32 01 Offer per device (72 bytes): ip@8 mask@12 gw@16
//                            orderId[20]@20 plant[32]@40
//   35 01 MAC  Query      -> 36 <queryVersion> QueryData; 0x01 (146 bytes), 0x12 (154), 0x20 (148):
//                            MAC@14 ip@20 mask@24 gw@28 orderId[20]@76 plant[32]@96, boot/fw
//                            version @136/@140 as 'V' maj min rev (0x20: @132/@136, maj min rev);
//                            0x03 (COM35, 122 bytes): orderId[20]@8 serial[16]@28 app version @44
//                            boot version @53 (9 bytes each, written as ASCII text "V1.2.3")
//                            port u16@62 protocol u16@64 config status u16@66
//   49 01 MAC  Identify   -> 69 01 MAC 'A' 00 00 00
//   42 v  MAC  Configdata -> 43 01 MAC 'A'|'N' reason 00 00; v 1/2: ip@20 mask@24 gw@28 (the
//                            QueryData bytes echoed back), v 3: ip@8 mask@12 gw@16 (0.0.0.0 keeps
//                            the old value); 'A' changes the entry, "nackReason" in the file gives 'N'
//   44 01 MAC  Reset      -> no reply
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Devices;

public sealed class IpLessResponder
{
    private sealed class Device
    {
        public byte[] Mac;
        public IpLessDeviceSpec Spec;
        public IPAddress Ip, Netmask, Gateway;
        public string Label => $"{Spec.OrderNumber} {Convert.ToHexString(Mac)}";
    }

    private readonly List<Device> _devices = new();
    private readonly IPEndPoint _listen, _reply;
    private UdpClient _udp;

    public IpLessResponder(IpLessSpec spec)
    {
        _listen = new IPEndPoint(Values.Loopback(spec.Address, "ipLess address"), spec.Port);
        _reply = new IPEndPoint(Values.Loopback(spec.ReplyAddress, "ipLess replyAddress"), spec.ReplyPort);
        foreach (var d in spec.Devices)
        {
            var mac = Values.Hex(d.Mac, "ipLess mac");
            if (mac.Length != 6 || _devices.Any(x => x.Mac.SequenceEqual(mac))) { throw new InvalidDataException($"ipLess mac '{d.Mac}': not 6 bytes or twice"); }
            if (d.QueryVersion is not (0x01 or 0x03 or 0x12 or 0x20)) { throw new InvalidDataException($"ipLess {d.Mac}: queryVersion {d.QueryVersion}"); }
            (_, _) = (Version(d.FirmwareVersion), Version(d.BootloaderVersion));
            _devices.Add(new Device
            {
                Mac = mac, Spec = d, Ip = Values.Ipv4(d.Ip, $"ipLess {d.Mac} ip"),
                Netmask = Values.Ipv4(d.Netmask, $"ipLess {d.Mac} netmask"), Gateway = Values.Ipv4(d.Gateway, $"ipLess {d.Mac} gateway"),
            });
        }
    }

    public IPEndPoint EndPoint => (IPEndPoint)_udp.Client.LocalEndPoint;

    public void Start(CancellationToken token)
    {
        _udp = new UdpClient(_listen);
        Log.Info($"ipless on udp {EndPoint}, replies to {_reply}, devices {string.Join(", ", _devices.Select(d => d.Label))}");
        _ = ReceiveAsync(token);
    }

    public void Stop() => _udp?.Dispose();

    private async Task ReceiveAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                var received = await _udp.ReceiveAsync(token);
                if (!IPAddress.IsLoopback(received.RemoteEndPoint.Address) || received.Buffer.Length < 8) { continue; }
                foreach (var reply in Answer(received.Buffer)) { await _udp.SendAsync(reply, _reply, token); }
            }
            catch (Exception e) when (e is OperationCanceledException or ObjectDisposedException) { return; }
            catch (SocketException e) { Log.Info($"ipless: {e.Message}"); }
        }
    }

    /// <summary>The replies to one received packet, in the order they are sent.</summary>
    public IReadOnlyList<byte[]> Answer(byte[] packet)
    {
        byte opcode = packet[0];
        var mac = packet[2..8];
        if (opcode == 0x31)
        {
            if (packet[1] != 1 || mac.Any(b => b != 0xFF)) { return []; }
            Log.Info($"ipless: discover, {_devices.Count} offer(s)");
            return _devices.Select(Offer).ToList();
        }
        var device = _devices.FirstOrDefault(d => d.Mac.SequenceEqual(mac));
        Log.Info($"ipless: opcode 0x{opcode:X2} for {device?.Label ?? "unknown MAC " + Convert.ToHexString(mac)}");
        return device == null ? [] : opcode switch
        {
            0x35 => [QueryData(device)],
            0x49 => [Header(12, 0x69, 0x01, device, (byte)'A')], // identify: the device blinks
            0x42 => [Configdata(device, packet)],
            _ => [], // 0x44 reset and unknown opcodes get no reply
        };
    }

    private static byte[] Header(int size, byte opcode, byte version, Device device, byte first = 0)
    {
        var bytes = new byte[size];
        bytes[0] = opcode;
        bytes[1] = version;
        device.Mac.CopyTo(bytes, 2);
        if (first != 0) { bytes[8] = first; }
        return bytes;
    }

    /// <summary>IP, netmask and gateway, 4 bytes each, from <paramref name="at"/> on.</summary>
    private static void Addresses(Device d, byte[] bytes, int at)
    {
        foreach (var ip in new[] { d.Ip, d.Netmask, d.Gateway }) { ip.GetAddressBytes().CopyTo(bytes, at); at += 4; }
    }

    private static byte[] Offer(Device d)
    {
        var bytes = Header(72, 0x32, 0x01, d);
        Addresses(d, bytes, 8);
        Values.Ascii(d.Spec.OrderNumber, 20).CopyTo(bytes, 20);
        Values.Ascii(d.Spec.PlantId, 32).CopyTo(bytes, 40);
        return bytes;
    }

    private static byte[] QueryData(Device d)
    {
        var version = (byte)d.Spec.QueryVersion;
        if (version == 0x03)
        {
            var com35 = Header(122, 0x36, version, d);
            Values.Ascii(d.Spec.OrderNumber, 20).CopyTo(com35, 8);
            Values.Ascii(d.Spec.SerialNumber, 16).CopyTo(com35, 28);
            Values.Ascii(d.Spec.FirmwareVersion, 9).CopyTo(com35, 44);
            Values.Ascii(d.Spec.BootloaderVersion, 9).CopyTo(com35, 53);
            BinaryPrimitives.WriteUInt16BigEndian(com35.AsSpan(62), (ushort)d.Spec.ModbusPort);
            BinaryPrimitives.WriteUInt16BigEndian(com35.AsSpan(64), (ushort)d.Spec.ProtocolType);
            BinaryPrimitives.WriteUInt16BigEndian(com35.AsSpan(66), (ushort)d.Spec.ConfigStatus);
            return com35;
        }
        var bytes = Header(version == 0x01 ? 146 : version == 0x12 ? 154 : 148, 0x36, version, d);
        d.Mac.CopyTo(bytes, 14);
        Addresses(d, bytes, 20);
        Values.Ascii(d.Spec.OrderNumber, 20).CopyTo(bytes, 76);
        Values.Ascii(d.Spec.PlantId, 32).CopyTo(bytes, 96);
        // 0x01/0x12: 'V' major minor revision at 136 and 140; 0x20: major minor revision at 132, 136.
        int skip = version == 0x20 ? 1 : 0;
        Version(d.Spec.BootloaderVersion)[skip..].CopyTo(bytes, 136 - 4 * skip);
        Version(d.Spec.FirmwareVersion)[skip..].CopyTo(bytes, 140 - 4 * skip);
        return bytes;
    }

    private static byte[] Configdata(Device d, byte[] packet)
    {
        bool com35 = packet[1] == 0x03;
        int at = com35 ? 8 : 20;
        var reply = Header(12, 0x43, 0x01, d, (byte)'N');
        if (packet.Length < at + 12 || d.Spec.NackReason != null)
        {
            reply[9] = (byte)(d.Spec.NackReason ?? 0);
            Log.Info($"ipless: configdata for {d.Label} refused ({packet.Length} bytes, reason {reply[9]})");
            return reply;
        }
        IPAddress Field(int offset, IPAddress old)
        {
            var ip = new IPAddress(packet[offset..(offset + 4)]);
            return com35 && ip.Equals(IPAddress.Any) ? old : ip;
        }
        (d.Ip, d.Netmask, d.Gateway) = (Field(at, d.Ip), Field(at + 4, d.Netmask), Field(at + 8, d.Gateway));
        Log.Info($"ipless: configdata for {d.Label}: ip {d.Ip} netmask {d.Netmask} gateway {d.Gateway}");
        reply[8] = (byte)'A';
        return reply;
    }

    /// <summary>"V3.2.1" → 'V', 3, 2, 1; null → four zero bytes.</summary>
    private static byte[] Version(string text)
    {
        if (text == null) { return new byte[4]; }
        char prefix = text.Length > 0 && char.IsLetter(text[0]) ? text[0] : 'V';
        var parts = text.TrimStart(prefix).Split('.');
        if (parts.Length is < 2 or > 3 || !parts.All(p => byte.TryParse(p, out _))) { throw new InvalidDataException($"ipLess version '{text}' is not like V1.2.3"); }
        return [(byte)prefix, byte.Parse(parts[0]), byte.Parse(parts[1]), parts.Length == 3 ? byte.Parse(parts[2]) : (byte)0];
    }
}
