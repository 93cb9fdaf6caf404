// Stand-in for the field devices the app talks to (meters, breakers, COMx00 gateways, the TD400
// module): this file is the device file (JSON) that says what they hold. Nothing here is a canned
// answer; every value served comes from the file, and writes change only the in-memory copy.
//
// Schema (property names are case-insensitive, "comment" is allowed on every object, any other
// unknown property is an error; numbers used as keys may be decimal or 0x-hex):
//   {
//     "modbusTcp": [ endpoint ],          Modbus TCP servers
//     "td400":     [ endpoint ],          TD400 relay endpoints (framing: see Td400Relay.cs)
//     "modbusRtuTcp": [ endpoint ],       bare RTU frames over TCP (PAC4200 serial gateway port)
//     "ipLess": {                         IpLess responder
//       "address": "127.0.0.1", "port": 17008,            where requests are received
//       "replyAddress": "127.0.0.1", "replyPort": 17009,  where every reply is sent
//       "devices": [ { "mac": "02:00:00:00:00:01", "ip", "netmask", "gateway",
//                      "orderNumber", "plantId", "firmwareVersion": "V3.2.1",
//                      "bootloaderVersion": "V1.0.0", "queryVersion": 1 | 18 | 32 | 3,
//                      "serialNumber", "modbusPort", "protocolType", "configStatus" (these four
//                      only in the COM35 layout, queryVersion 3), "nackReason": null | n } ] }
//   }
//   endpoint = { "name", "address": "127.x.y.z", "port", "unknownUnit": 11,
//                "units": { "<unit id>": unit } }
//     unknownUnit: Modbus exception code for a unit id the endpoint does not hold (default 11,
//     gateway target failed to respond); 0 = send nothing (TD400: status ErrorTimeout).
//   unit = {
//     "name",
//     "registers": { "<register number>": value },   1-based, as the parameter sets number them:
//                                                    register N is wire address N-1
//     "deviceIdentification": { "<object id>": "text" },     FC 43/14; object 1 = product name
//     "dataLogs": { "<log id>": [ { "oid": 1, "data": "hex" } ] },   FC 100, oids ascending
//     "fileRecords": { "<file number>": { "<record number>": value } },  FC 20, wire numbers
//     "files": { "<file id>": "hex" }                FC 108 (read), e.g. "0x0103": "..."
//   }
//   value = 123 | -5 (one 16-bit word) | "ASCII text" (2 chars per word, space-padded)
//         | { "float": 230.5 } (IEEE754, 2 words, high word first) | { "uint32": n } (2 words)
//         | { "hex": "0102..." } (raw bytes, even count) | [ value, ... ] (consecutive words)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Stubs.Devices;

public abstract class Spec { public string Comment { get; set; } }

public sealed class DeviceFile : Spec
{
    public List<EndpointSpec> ModbusTcp { get; set; } = new();
    public List<EndpointSpec> Td400 { get; set; } = new();
    public List<EndpointSpec> ModbusRtuTcp { get; set; } = new();
    public IpLessSpec IpLess { get; set; }

    public static DeviceFile Load(string path) => Parse(File.ReadAllText(path));

    public static DeviceFile Parse(string json)
    {
        var options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
        };
        return JsonSerializer.Deserialize<DeviceFile>(json, options) ?? throw new InvalidDataException("empty device file");
    }
}

public sealed class EndpointSpec : Spec
{
    public string Name { get; set; }
    public string Address { get; set; } = "127.0.0.1";
    public int Port { get; set; }
    public int UnknownUnit { get; set; } = 0x0B;
    public Dictionary<string, UnitSpec> Units { get; set; } = new();
}

public sealed class UnitSpec : Spec
{
    public string Name { get; set; }
    public Dictionary<string, JsonElement> Registers { get; set; } = new();
    public Dictionary<string, string> DeviceIdentification { get; set; } = new();
    public Dictionary<string, List<LogRecordSpec>> DataLogs { get; set; } = new();
    public Dictionary<string, Dictionary<string, JsonElement>> FileRecords { get; set; } = new();
    public Dictionary<string, string> Files { get; set; } = new();
}

public sealed class LogRecordSpec : Spec { public uint Oid { get; set; } public string Data { get; set; } }

public sealed class IpLessSpec : Spec
{
    public string Address { get; set; } = "127.0.0.1";
    public int Port { get; set; } = 17008;
    public string ReplyAddress { get; set; } = "127.0.0.1";
    public int ReplyPort { get; set; } = 17009;
    public List<IpLessDeviceSpec> Devices { get; set; } = new();
}

public sealed class IpLessDeviceSpec : Spec
{
    public string Mac { get; set; }
    public string Ip { get; set; }
    public string Netmask { get; set; } = "255.255.255.0";
    public string Gateway { get; set; } = "0.0.0.0";
    public string OrderNumber { get; set; } = "";
    public string PlantId { get; set; } = "";
    public string FirmwareVersion { get; set; }
    public string BootloaderVersion { get; set; }
    public int QueryVersion { get; set; } = 0x01;
    public string SerialNumber { get; set; } = "";
    public int ModbusPort { get; set; } = 502;
    public int ProtocolType { get; set; }
    public int ConfigStatus { get; set; }
    public int? NackReason { get; set; }
}

/// <summary>Conversions from the file's text forms to bytes and words.</summary>
public static class Values
{
    public static int ParseNumber(string text, int min, int max, string what)
    {
        var t = text.Trim();
        bool ok = t.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? long.TryParse(t.AsSpan(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var n)
            : long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
        if (!ok || n < min || n > max)
        {
            throw new InvalidDataException($"{what}: '{text}' is not a number in {min}..{max}");
        }
        return (int)n;
    }

    public static byte[] Hex(string text, string what)
    {
        var t = new string((text ?? "").Where(c => !char.IsWhiteSpace(c) && c != ':' && c != '-').ToArray());
        try { return Convert.FromHexString(t); }
        catch (FormatException) { throw new InvalidDataException($"{what}: '{text}' is not hex"); }
    }

    public static IPAddress Loopback(string text, string what)
    {
        var ip = Ipv4(text, what);
        return IPAddress.IsLoopback(ip) ? ip : throw new InvalidDataException($"{what}: '{text}' is not a loopback address (127.0.0.0/8)");
    }

    public static IPAddress Ipv4(string text, string what) =>
        IPAddress.TryParse(text, out var ip) && ip.AddressFamily == AddressFamily.InterNetwork ? ip : throw new InvalidDataException($"{what}: '{text}' is not an IPv4 address");

    /// <summary>Space-padded ASCII field of exactly <paramref name="length"/> bytes.</summary>
    public static byte[] Ascii(string text, int length) => Encoding.ASCII.GetBytes((text ?? "").PadRight(length, ' ')[..length]);

    /// <summary>Flattens one register value of the file into 16-bit words.</summary>
    public static void Words(JsonElement v, List<ushort> words, string what)
    {
        var single = v.ValueKind == JsonValueKind.Object ? v.EnumerateObject().ToList() : null;
        switch (v.ValueKind, single?.Count == 1 ? single[0].Name.ToLowerInvariant() : null)
        {
            case (JsonValueKind.Number, _):
                words.Add(v.TryGetInt32(out var n) && n >= short.MinValue && n <= ushort.MaxValue
                    ? (ushort)n : throw new InvalidDataException($"{what}: {v} does not fit in 16 bits"));
                break;
            case (JsonValueKind.String, _):
                AddBytes(Encoding.ASCII.GetBytes(v.GetString()!), words, ' ');
                break;
            case (JsonValueKind.Array, _):
                foreach (var item in v.EnumerateArray()) { Words(item, words, what); }
                break;
            case (JsonValueKind.Object, "float"):
                AddUInt32(BitConverter.SingleToUInt32Bits(single[0].Value.GetSingle()), words);
                break;
            case (JsonValueKind.Object, "uint32"):
                AddUInt32(single[0].Value.GetUInt32(), words);
                break;
            case (JsonValueKind.Object, "hex"):
                var raw = Hex(single[0].Value.GetString(), what);
                AddBytes(raw.Length % 2 == 0 ? raw : throw new InvalidDataException($"{what}: hex needs an even number of bytes"), words, '\0');
                break;
            default:
                throw new InvalidDataException($"{what}: unsupported value {v} (number, text, array, or one of float, uint32, hex)");
        }
    }

    private static void AddUInt32(uint value, List<ushort> words)
    {
        words.Add((ushort)(value >> 16));
        words.Add((ushort)value);
    }

    private static void AddBytes(byte[] bytes, List<ushort> words, char pad)
    {
        for (int i = 0; i < bytes.Length; i += 2) { words.Add((ushort)(bytes[i] << 8 | (i + 1 < bytes.Length ? bytes[i + 1] : (byte)pad))); }
    }

    /// <summary>
    /// Builds an address → word map from a "number → value" table; <paramref name="offset"/> is
    /// subtracted from each key (1 for register numbers, 0 for file record numbers).
    /// </summary>
    public static Dictionary<ushort, ushort> WordMap(Dictionary<string, JsonElement> table, int offset, string what)
    {
        var map = new Dictionary<ushort, ushort>();
        foreach (var (key, value) in table)
        {
            int start = ParseNumber(key, offset, 0xFFFF + offset, what) - offset;
            var words = new List<ushort>();
            Words(value, words, $"{what} {key}");
            for (int i = 0; i < words.Count; i++)
            {
                if (start + i > 0xFFFF || !map.TryAdd((ushort)(start + i), words[i]))
                {
                    throw new InvalidDataException($"{what} {key}: word {i} overlaps another entry or passes the end");
                }
            }
        }
        return map;
    }
}
