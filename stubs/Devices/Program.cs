// Stand-in for the field devices the app talks to: Modbus TCP meters, breakers and gateways, the
// IpLess (UDP) side of the devices, and the TD400 module (through the Bluetooth relay). It serves
// only what its device file holds (see DeviceFile.cs for the schema, devices.example.json for an
// example) and listens on loopback addresses only.
//
//   dotnet run --project stubs/Devices -- devices.json [--verbose]
//
// Prints one line per listener, then "ready"; runs until Ctrl+C or SIGTERM. --verbose logs every
// Modbus request and reply. Port 0 in the file picks a free port (the line printed shows it).
// Tests may also run it in-process: DeviceHost.Start(DeviceFile.Load(path)) ... Dispose().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Devices;

public static class Program
{
    public static int Main(string[] args)
    {
        var files = args.Where(a => a != "--verbose").ToArray();
        Log.Verbose = args.Contains("--verbose");
        if (files.Length != 1)
        {
            Console.Error.WriteLine("usage: Devices <device file.json> [--verbose]");
            return 2;
        }

        DeviceHost host;
        try
        {
            host = DeviceHost.Start(DeviceFile.Load(files[0]));
        }
        catch (Exception e) when (e is System.IO.IOException or System.IO.InvalidDataException or System.Text.Json.JsonException
            or System.Net.Sockets.SocketException or InvalidOperationException)
        {
            Console.Error.WriteLine($"Devices: {e.Message}");
            return 1;
        }

        var stop = new ManualResetEventSlim();
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
        Log.Info("ready");
        stop.Wait();
        host.Dispose();
        Log.Info("stopped");
        return 0;
    }
}

/// <summary>All listeners of one device file.</summary>
public sealed class DeviceHost : IDisposable
{
    private readonly CancellationTokenSource _cts = new();

    public IReadOnlyList<ModbusTcpServer> ModbusTcp { get; private init; }
    public IReadOnlyList<Td400Relay> Td400 { get; private init; }
    public IReadOnlyList<ModbusRtuTcpServer> ModbusRtuTcp { get; private init; }
    public IpLessResponder IpLess { get; private init; }

    public static DeviceHost Start(DeviceFile file)
    {
        var host = new DeviceHost
        {
            ModbusTcp = file.ModbusTcp.Select(s => new ModbusTcpServer(s)).ToList(),
            Td400 = file.Td400.Select(s => new Td400Relay(s)).ToList(),
            ModbusRtuTcp = file.ModbusRtuTcp.Select(s => new ModbusRtuTcpServer(s)).ToList(),
            IpLess = file.IpLess == null ? null : new IpLessResponder(file.IpLess),
        };
        try
        {
            foreach (var e in host.ModbusTcp.Concat<TcpEndpoint>(host.Td400).Concat(host.ModbusRtuTcp)) { e.Start(host._cts.Token); }
            host.IpLess?.Start(host._cts.Token);
        }
        catch
        {
            host.Dispose();
            throw;
        }
        return host;
    }

    public void Dispose()
    {
        _cts.Cancel();
        foreach (var e in ModbusTcp.Concat<TcpEndpoint>(Td400).Concat(ModbusRtuTcp)) { e.Stop(); }
        IpLess?.Stop();
    }
}

public static class Log
{
    public static bool Verbose { get; set; }

    private static readonly object _lock = new();

    public static void Info(string text)
    {
        lock (_lock) { Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {text}"); }
    }

    public static void Request(string endpoint, byte unit, byte[] pdu, byte[] reply)
    {
        if (Verbose || (reply != null && reply[0] >= 0x80))
        {
            Info($"{endpoint} unit {unit}: {Convert.ToHexString(pdu)} -> {(reply == null ? "(no reply)" : Convert.ToHexString(reply))}");
        }
    }
}
