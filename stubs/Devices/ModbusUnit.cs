// Stand-in for the field devices the app talks to: one Modbus unit (a meter, a breaker, a COMx00
// gateway, a TD400 module) answering request PDUs from what the device file holds. The same unit
// serves Modbus TCP (ModbusTcpServer.cs) and the TD400's RTU frames (Td400Relay.cs).
//
// PDU layouts follow the app's Modbus client (Siemens.Automation.PMC.Com.Modbus): FC 3, 6, 16, 43/14, 20, 100 and 108
// (read of a file: op 1 initiate, op 2 packet, op 5 terminate). Anything the file does not hold
// gets the exception a device gives: 01 illegal function, 02 illegal data address, 03 illegal
// data value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs.Devices;

public sealed class ModbusUnit
{
    public const byte IllegalFunction = 0x01, IllegalDataAddress = 0x02, IllegalDataValue = 0x03;

    /// <summary>Bytes served per FC 108 read packet (the client's write side uses 240 too).</summary>
    public const int FilePacketSize = 240;

    /// <summary>Longest PDU a Modbus frame carries.</summary>
    private const int MaxPdu = 253;

    private readonly object _lock = new();
    private readonly Dictionary<ushort, ushort> _registers;
    private readonly SortedDictionary<byte, byte[]> _ids = new();
    private readonly Dictionary<byte, List<(uint Oid, byte[] Data)>> _logs = new();
    private readonly Dictionary<ushort, Dictionary<ushort, ushort>> _fileRecords = new();
    private readonly Dictionary<ushort, byte[]> _files = new();
    private readonly Dictionary<ushort, byte[]> _transfers = new();
    private ushort _lastTransaction;

    public byte Id { get; }
    public string Name { get; }

    public ModbusUnit(byte id, UnitSpec spec, string where)
    {
        Id = id;
        Name = spec.Name ?? $"unit {id}";
        _registers = Values.WordMap(spec.Registers, 1, $"{where} register");
        foreach (var (key, text) in spec.DeviceIdentification)
        {
            _ids[(byte)Values.ParseNumber(key, 0, 255, $"{where} object id")] = System.Text.Encoding.ASCII.GetBytes(text ?? "");
        }
        foreach (var (key, records) in spec.DataLogs)
        {
            var log = (byte)Values.ParseNumber(key, 0, 255, $"{where} data log id");
            _logs[log] = records.OrderBy(r => r.Oid).Select(r =>
            {
                var data = Values.Hex(r.Data, $"{where} data log {key} oid {r.Oid}");
                // The size byte counts itself and a payload holds at most 240 bytes.
                if (data.Length > 232) { throw new InvalidDataException($"{where} data log {key} oid {r.Oid}: record longer than 232 bytes"); }
                return (r.Oid, data);
            }).ToList();
        }
        foreach (var (key, table) in spec.FileRecords)
        {
            _fileRecords[(ushort)Values.ParseNumber(key, 0, 0xFFFF, $"{where} file number")] = Values.WordMap(table, 0, $"{where} file {key} record");
        }
        foreach (var (key, hex) in spec.Files)
        {
            _files[(ushort)Values.ParseNumber(key, 0, 0xFFFF, $"{where} file id")] = Values.Hex(hex, $"{where} file {key}");
        }
    }

    private sealed class ModbusError(byte code) : Exception { public byte Code { get; } = code; }

    private static void Require(bool condition, byte code)
    {
        if (!condition) { throw new ModbusError(code); }
    }

    public static byte[] Exception(byte functionCode, byte code) => new[] { (byte)(functionCode | 0x80), code };

    /// <summary>Answers one request PDU with a response PDU (a normal reply or an exception).</summary>
    public byte[] Handle(byte[] pdu)
    {
        lock (_lock)
        {
            try
            {
                return pdu[0] switch
                {
                    0x03 => ReadHoldingRegisters(pdu),
                    0x06 => WriteSingleRegister(pdu),
                    0x10 => WriteMultipleRegisters(pdu),
                    0x14 => ReadFileRecord(pdu),
                    0x2B => ReadDeviceIdentification(pdu),
                    0x64 => ReadDataLog(pdu),
                    0x6C => FileTransfer(pdu),
                    _ => throw new ModbusError(IllegalFunction),
                };
            }
            catch (ModbusError e) { return Exception(pdu[0], e.Code); }
        }
    }

    private static ushort U16(byte[] b, int i) => (ushort)(b[i] << 8 | b[i + 1]);

    private static uint U32(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

    private static void Put16(List<byte> b, int v) { b.Add((byte)(v >> 8)); b.Add((byte)v); }

    private static void Put32(List<byte> b, uint v) { Put16(b, (int)(v >> 16)); Put16(b, (int)(v & 0xFFFF)); }

    private static void Words(List<byte> b, Dictionary<ushort, ushort> map, int start, int count)
    {
        Require(start + count <= 0x10000, IllegalDataAddress);
        for (int a = start; a < start + count; a++)
        {
            Require(map.TryGetValue((ushort)a, out var w), IllegalDataAddress);
            Put16(b, w);
        }
    }

    // FC 3: 03 addr(2) qty(2) -> 03 byteCount words...
    private byte[] ReadHoldingRegisters(byte[] pdu)
    {
        Require(pdu.Length == 5, IllegalDataValue);
        int start = U16(pdu, 1), count = U16(pdu, 3);
        Require(count >= 1 && count <= 125, IllegalDataValue);
        var reply = new List<byte> { 0x03, (byte)(count * 2) };
        Words(reply, _registers, start, count);
        return reply.ToArray();
    }

    // FC 6: 06 addr(2) value(2) -> echo
    private byte[] WriteSingleRegister(byte[] pdu)
    {
        Require(pdu.Length == 5, IllegalDataValue);
        var address = U16(pdu, 1);
        Require(_registers.ContainsKey(address), IllegalDataAddress);
        _registers[address] = U16(pdu, 3);
        return pdu.ToArray();
    }

    // FC 16: 10 addr(2) qty(2) byteCount values... -> 10 addr(2) qty(2)
    private byte[] WriteMultipleRegisters(byte[] pdu)
    {
        Require(pdu.Length >= 6, IllegalDataValue);
        int start = U16(pdu, 1), count = U16(pdu, 3);
        Require(count >= 1 && count <= 123 && pdu[5] == count * 2 && pdu.Length == 6 + count * 2, IllegalDataValue);
        Require(start + count <= 0x10000, IllegalDataAddress);
        for (int i = 0; i < count; i++) { Require(_registers.ContainsKey((ushort)(start + i)), IllegalDataAddress); }
        for (int i = 0; i < count; i++) { _registers[(ushort)(start + i)] = U16(pdu, 6 + 2 * i); }
        return pdu.Take(5).ToArray();
    }

    // FC 20: 14 byteCount {06 file(2) record(2) length(2)}... -> 14 dataLength {len 06 words...}...
    private byte[] ReadFileRecord(byte[] pdu)
    {
        Require(pdu.Length >= 2, IllegalDataValue);
        int byteCount = pdu[1];
        Require(byteCount >= 7 && byteCount <= 0xF5 && byteCount % 7 == 0 && pdu.Length == 2 + byteCount, IllegalDataValue);
        var reply = new List<byte> { 0x14, 0 };
        for (int i = 2; i < pdu.Length; i += 7)
        {
            Require(pdu[i] == 6, IllegalDataAddress);
            int record = U16(pdu, i + 3), length = U16(pdu, i + 5);
            Require(length >= 1 && length <= 120, IllegalDataValue);
            Require(_fileRecords.TryGetValue(U16(pdu, i + 1), out var file), IllegalDataAddress);
            reply.Add((byte)(length * 2 + 1));
            reply.Add(6);
            Words(reply, file, record, length);
            Require(reply.Count <= MaxPdu, IllegalDataValue);
        }
        reply[1] = (byte)(reply.Count - 2);
        return reply.ToArray();
    }

    // FC 43/14: 2B 0E code objectId -> 2B 0E code conformity moreFollows nextId count {id len text}...
    private byte[] ReadDeviceIdentification(byte[] pdu)
    {
        Require(pdu.Length == 4 && pdu[1] == 0x0E, IllegalFunction);
        Require(_ids.Count > 0, IllegalFunction);
        byte code = pdu[2], objectId = pdu[3];
        Require(code >= 1 && code <= 4, IllegalDataValue);
        int level = _ids.Keys.Max() > 0x7F ? 3 : _ids.Keys.Max() > 0x02 ? 2 : 1;
        var reply = new List<byte> { 0x2B, 0x0E, code, (byte)(0x80 | level), 0, 0, 0 };
        if (code == 4)
        {
            Require(_ids.TryGetValue(objectId, out var one), IllegalDataAddress);
            AddObject(reply, objectId, one);
            reply[6] = 1;
            return reply.ToArray();
        }
        int last = code == 1 ? 0x02 : code == 2 ? 0x7F : 0xFF;
        // An object id the unit does not have restarts the stream at the first object.
        int first = _ids.ContainsKey(objectId) && objectId <= last ? objectId : 0;
        foreach (var (id, text) in _ids.Where(o => o.Key >= first && o.Key <= last))
        {
            if (reply.Count + 2 + Math.Min(text.Length, MaxPdu - 9) > MaxPdu)
            {
                reply[4] = 0xFF;
                reply[5] = id;
                break;
            }
            AddObject(reply, id, text);
            reply[6]++;
        }
        return reply.ToArray();
    }

    private static void AddObject(List<byte> reply, byte id, byte[] text)
    {
        var value = text.Take(MaxPdu - 9).ToArray();
        reply.AddRange([id, (byte)value.Length, .. value]);
    }

    // FC 100: 64 log selector startOid(4) count -> 64 payloadSize log 00 firstOid(4) n {size data}...
    private byte[] ReadDataLog(byte[] pdu)
    {
        Require(pdu.Length == 8, IllegalDataValue);
        byte log = pdu[1], wanted = pdu[7];
        uint start = U32(pdu, 3);
        Require(_logs.TryGetValue(log, out var records), IllegalDataAddress);
        var picked = records.Where(r => r.Oid >= start).Take(wanted).ToList();
        var body = new List<byte>();
        int n = 0;
        foreach (var (_, data) in picked)
        {
            if (7 + body.Count + data.Length + 1 > 240) { break; }
            body.Add((byte)(data.Length + 1));
            body.AddRange(data);
            n++;
        }
        var reply = new List<byte> { 0x64, (byte)(7 + body.Count), log, 0 };
        Put32(reply, n > 0 ? picked[0].Oid : start);
        reply.Add((byte)n);
        reply.AddRange(body);
        return reply.ToArray();
    }

    // FC 108 read: op 1 initiate, op 2 packet, op 5 terminate.
    private byte[] FileTransfer(byte[] pdu)
    {
        Require(pdu.Length >= 4, IllegalDataValue);
        var reply = new List<byte> { 0x6C, pdu[1] };
        switch (pdu[1])
        {
            case 1: // 6C 01 type(2) fileId(2) -> 6C 01 type(2) fileId(2) size(4) transaction(2)
                Require(pdu.Length == 6, IllegalDataValue);
                Require(_files.TryGetValue(U16(pdu, 4), out var file), IllegalDataAddress);
                do { _lastTransaction++; } while (_lastTransaction == 0 || _transfers.ContainsKey(_lastTransaction));
                _transfers[_lastTransaction] = file.ToArray();
                reply.AddRange(pdu.Skip(2).Take(4));
                Put32(reply, (uint)file.Length);
                Put16(reply, _lastTransaction);
                return reply.ToArray();
            case 2: // 6C 02 transaction(2) packet(4) -> 6C 02 transaction(2) packet(4) size payload
                Require(pdu.Length == 8, IllegalDataValue);
                Require(_transfers.TryGetValue(U16(pdu, 2), out var content), IllegalDataValue);
                long offset = (long)U32(pdu, 4) * FilePacketSize;
                Require(offset < content.Length, IllegalDataAddress);
                var payload = content.Skip((int)offset).Take(FilePacketSize).ToArray();
                reply.AddRange(pdu.Skip(2).Take(6));
                reply.Add((byte)payload.Length);
                reply.AddRange(payload);
                return reply.ToArray();
            case 5: // 6C 05 transaction(2) -> echo
                Require(pdu.Length == 4, IllegalDataValue);
                Require(_transfers.Remove(U16(pdu, 2)), IllegalDataValue);
                return pdu.ToArray();
            default: // op 3/4 (write) have no caller in the app; not served.
                throw new ModbusError(IllegalFunction);
        }
    }
}
