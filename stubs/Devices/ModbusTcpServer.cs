// Stand-in for the field devices the app talks to: a Modbus TCP server on a loopback address,
// one per "modbusTcp" endpoint of the device file (a meter on 502, a COMx00 gateway with its
// breakers as further unit ids, a PAC4200 gateway port 17002/17003 with its serial devices).
//
// Framing as the app's client (Siemens.Automation.PMC.Com.Modbus, ModbusIpFrame) builds it: MBAP header transaction id(2),
// protocol 0(2), length(2) = unit + PDU, unit id(1), then the PDU. The reply copies transaction id
// and unit id and goes out in one socket write, since the client reads each reply with one read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Devices;

/// <summary>A TCP listener on a loopback address serving the units of one endpoint.</summary>
public abstract class TcpEndpoint
{
    private readonly TcpListener _listener;
    private readonly string _kind;

    public IReadOnlyDictionary<byte, ModbusUnit> Units { get; }

    /// <summary>Exception code for a unit id the endpoint does not hold; 0 = no reply.</summary>
    protected byte UnknownUnit { get; }

    public string Name { get; }
    public IPEndPoint EndPoint => (IPEndPoint)_listener.LocalEndpoint;

    protected TcpEndpoint(string kind, EndpointSpec spec)
    {
        _kind = kind;
        Name = spec.Name ?? $"{kind} {spec.Address}:{spec.Port}";
        var address = Values.Loopback(spec.Address, $"{Name}: address");
        if (spec.Port < 0 || spec.Port > 0xFFFF) { throw new InvalidDataException($"{Name}: port {spec.Port}"); }
        if (spec.UnknownUnit is < 0 or > 255) { throw new InvalidDataException($"{Name}: unknownUnit {spec.UnknownUnit}"); }
        UnknownUnit = (byte)spec.UnknownUnit;
        var units = new Dictionary<byte, ModbusUnit>();
        foreach (var (key, unit) in spec.Units)
        {
            var id = (byte)Values.ParseNumber(key, 0, 255, $"{Name}: unit id");
            if (!units.TryAdd(id, new ModbusUnit(id, unit, $"{Name} unit {key}:"))) { throw new InvalidDataException($"{Name}: unit {id} twice"); }
        }
        Units = units;
        _listener = new TcpListener(address, spec.Port);
    }

    public void Start(CancellationToken token)
    {
        _listener.Start();
        Log.Info($"{_kind} '{Name}' on {EndPoint}, units {string.Join(", ", Units.Values.Select(u => $"{u.Id} ({u.Name})"))}");
        _ = AcceptAsync(token);
    }

    public void Stop() => _listener.Stop();

    private async Task AcceptAsync(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try { _ = ServeClientAsync(await _listener.AcceptTcpClientAsync(token), token); }
            catch (Exception) { return; }
        }
    }

    private async Task ServeClientAsync(TcpClient client, CancellationToken token)
    {
        var peer = client.Client.RemoteEndPoint;
        Log.Info($"{Name}: {peer} connected");
        try
        {
            using (client)
            {
                client.NoDelay = true;
                await ServeAsync(client.Client, token);
            }
        }
        catch (Exception e) when (e is IOException or SocketException or OperationCanceledException or ObjectDisposedException) { }
        Log.Info($"{Name}: {peer} disconnected");
    }

    /// <summary>Serves one connection until the peer closes it or breaks the framing.</summary>
    protected abstract Task ServeAsync(Socket socket, CancellationToken token);

    /// <summary>Fills the buffer; false when the peer closed the connection first.</summary>
    protected static async Task<bool> ReadExactAsync(Socket socket, byte[] buffer, CancellationToken token)
    {
        for (int read = 0; read < buffer.Length;)
        {
            int n = await socket.ReceiveAsync(buffer.AsMemory(read), SocketFlags.None, token);
            if (n == 0) { return false; }
            read += n;
        }
        return true;
    }

    /// <summary>Sends a whole reply with one send call.</summary>
    protected static async Task SendAsync(Socket socket, byte[] frame, CancellationToken token)
    {
        int sent = await socket.SendAsync(frame, SocketFlags.None, token);
        if (sent != frame.Length) { throw new IOException("short send"); }
    }
}

public sealed class ModbusTcpServer(EndpointSpec spec) : TcpEndpoint("modbus-tcp", spec)
{
    protected override async Task ServeAsync(Socket socket, CancellationToken token)
    {
        var header = new byte[7];
        while (await ReadExactAsync(socket, header, token))
        {
            int length = header[4] << 8 | header[5];
            if (header[2] != 0 || header[3] != 0 || length < 2 || length > 254)
            {
                Log.Info($"{Name}: bad MBAP header {Convert.ToHexString(header)}, closing");
                return;
            }
            var pdu = new byte[length - 1];
            if (!await ReadExactAsync(socket, pdu, token)) { return; }

            byte unitId = header[6];
            byte[] reply = Units.TryGetValue(unitId, out var unit) ? unit.Handle(pdu)
                : UnknownUnit != 0 ? ModbusUnit.Exception(pdu[0], UnknownUnit) : null;
            Log.Request(Name, unitId, pdu, reply);
            if (reply == null) { continue; }

            var frame = new byte[7 + reply.Length];
            Array.Copy(header, frame, 4);
            frame[4] = (byte)((reply.Length + 1) >> 8);
            frame[5] = (byte)(reply.Length + 1);
            frame[6] = unitId;
            reply.CopyTo(frame, 7);
            await SendAsync(socket, frame, token);
        }
    }
}
