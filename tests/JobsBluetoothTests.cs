using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Storage.Splx;
using Stubs.Devices;
using Xunit;

namespace Program.Tests;

/// <summary>
/// Bluetooth and the TD400 (J19–J21, J29, J30, J35, J36, J39, J40), driven through the host with the
/// stand-in's TD400 in Bluetooth range: unit 1 the TD400 itself (TD400.xml: passkey status at 11,
/// passkey at 12, name at 14, Bluetooth address at 30, breaker states and battery at 101, I&amp;M0 at
/// 201), unit 4 the 3VA plugged into it (MCCB.xml: I&amp;M0 at 1, I&amp;M1 at 201, status and
/// measurements from 301, the tripping class 2 at 411). The same 3VA also answers on Modbus TCP as unit 5 of a COM800 on
/// 127.0.0.61:502 (the port the app uses for breakers behind a gateway).
/// </summary>
public sealed class JobsBluetoothTests : IDisposable
{
    private const string Address = "AA:BB:CC:DD:EE:FF";

    // A user looks at the list a moment before picking the paired unit (its search result comes in).
    private static readonly string[] AddTd400 =
    {
        "waitfor fonBluetooth", "click menu", "click fonBluetooth", "waitfor BluetoothItem_Name", "wait 1000", "item listPaired 0",
    };

    // Adding the TD400 leaves it connected. While the cockpit opens, until the overview tab shows
    // (100 ms late) and takes the feedback view away, the 3VA plugged into the TD400 may ask about
    // its differing data; a user answers it ("no dialog open" when it didn't ask).
    private static readonly string[] OpenTd400 =
    {
        "waitfor projectitem_layout_deviceinfo1", "item project_listview 0", "waitfor ConnectTD400 \"Disconnect\"",
        "waitfor TD400BatteryStateText \"OK\"", "dialog OK",
    };

    private readonly DeviceHost _host;

    public JobsBluetoothTests()
    {
        static string Zeros(int count) => string.Join(", ", Enumerable.Repeat(0, count));
        var breaker = $$"""
            { "1": [ 42, "{{"3VA2025-5HL3",-20}}", "{{"SN3VA0001",-16}}", 1, { "hex": "56010203" }, {{Zeros(5)}} ],
              "101": [ {{Zeros(27)}} ], "201": [ "{{"Feeder 7",-32}}", "{{"Room 1",-22}}" ],
              "301": [ 3344, 0, 65535, {{Zeros(7)}}, { "float": 12.5 }, 1, { "float": 100 }, {{Zeros(50)}} ], "401": [ {{Zeros(10)}}, 2 ] }
            """;
        _host = DeviceHost.Start(DeviceFile.Parse($$"""
            { "td400": [ { "port": 0, "units": {
                "1": { "registers": { "1": "{{"TD400",-20}}", "11": 0, "12": [ 0, 0 ], "14": "{{"TD400",-32}}",
                    "30": { "hex": "AABBCCDDEEFF" }, "101": [ 1, 0, 80, 1 ],
                    "201": [ 42, "{{"3VW9011-0AA00",-20}}", "{{"SN0001",-16}}", 1, { "hex": "56010000" }, 0, 0, 0, 0, 0 ] } },
                "4": { "registers": {{breaker}} } } } ],
              "modbusTcp": [ { "address": "127.0.0.61", "port": 502, "units": { "5": { "registers": {{breaker}} } } } ] }
            """));
    }

    public void Dispose() => _host.Dispose();

    private string[] Bluetooth(bool bonded = true, int? port = null) =>
        new[] { "--bt", $"TD400;{Address};127.0.0.1:{port ?? _host.Td400[0].EndPoint.Port}{(bonded ? ";bonded" : "")}" };

    private byte[] Td400(params byte[] pdu) => Unit(1, pdu);

    /// <summary>Sends one request PDU to a unit of the stand-in's TD400, as the relay would; answers
    /// with the reply PDU.</summary>
    private byte[] Unit(byte unit, params byte[] pdu)
    {
        var request = new byte[pdu.Length + 3];
        request[0] = unit;
        pdu.CopyTo(request, 1);
        var crc = Td400Relay.Crc16Modbus(request, request.Length - 2);
        request[^2] = (byte)crc;
        request[^1] = (byte)(crc >> 8);
        return _host.Td400[0].Answer(request)[5..^2];
    }

    private byte[] Td400Registers(int register, int count) => Td400(3, 0, (byte)(register - 1), 0, (byte)count)[2..];

    /// <summary>The project items of the saved project: their properties and relations.</summary>
    private static string ProjectItems(AppRun run)
    {
        using var zip = System.IO.Compression.ZipFile.OpenRead(run.ProjectFile);
        return string.Concat(zip.Entries.Where(e => e.FullName.StartsWith("ProjectItems/")).Select(e => new StreamReader(e.Open()).ReadToEnd()));
    }

    [Fact]
    public void J19_The_search_lists_a_TD400_in_range()
    {
        var run = AppRun.Start(Bluetooth(bonded: false), "waitfor fonBluetooth", "click menu", "click fonBluetooth", "waitfor BluetoothItem_Address");

        var screen = run.After("waitfor BluetoothItem_Address");
        Assert.Contains("ListView #listPaired 0 rows", screen);
        Assert.Contains("ListView #listDeviceSearch 1 rows", screen);
        Assert.Contains($"#BluetoothItem_Address \"{Address}\"", screen);
    }

    [Fact]
    public void J20_A_paired_TD400_moves_to_the_paired_list_and_can_be_selected()
    {
        var run = AppRun.Start(Bluetooth(bonded: false), "waitfor fonBluetooth", "click menu", "click fonBluetooth", "waitfor BluetoothItem_Address",
            "item listDeviceSearch 0", "waitfor listDeviceSearch 0 rows", "item listPaired 0", "waitfor projectitem_layout_deviceinfo1");

        Assert.Contains("ListView #listPaired 1 rows", run.After("waitfor listDeviceSearch 0 rows"));
        Assert.Contains($"#projectitem_layout_deviceinfo1 \"TD400 {Address}\"", run.After("waitfor projectitem_layout_deviceinfo1"));
    }

    [Fact]
    public void J21_Selecting_a_paired_TD400_replaces_its_factory_PIN_and_adds_it_to_the_project()
    {
        Td400(6, 0, 10, 0, 1); // the factory passkey is active
        var run = AppRun.Start(Bluetooth(), AddTd400.Concat(new[]
        {
            "waitfor inputDialogEditText", "type inputDialogEditText 12ab3456", "dialog OK", "waitfor projectitem_layout_deviceinfo1",
        }).ToArray());

        Assert.Contains("#inputDialogEditText \"123456\"", run.After("type inputDialogEditText"));
        Assert.Contains($"#projectitem_layout_deviceinfo1 \"TD400 {Address}\"", run.After("waitfor projectitem_layout_deviceinfo1"));
        Assert.Contains("<![CDATA[FF-EE-DD-CC-BB-AA]]>", ProjectItems(run));
        Assert.Equal(new byte[] { 0, 0, 0, 1, 0xE2, 0x40 }, Td400Registers(11, 3));
    }

    [Fact]
    public void J21_A_TD400_that_does_not_answer_gives_the_retry_dialog()
    {
        using var nobody = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        nobody.Start();
        var port = ((System.Net.IPEndPoint)nobody.LocalEndpoint).Port;
        nobody.Stop();

        var run = AppRun.Start(Bluetooth(port: port), AddTd400.Append("waitfor Retry").ToArray());

        var screen = run.After("waitfor Retry");
        Assert.Contains("\"Enter the valid PIN.\"", screen);
        Assert.Contains("Button #positive \"Cancel\"", screen);
    }

    [Fact]
    public void J29_Renaming_the_TD400_writes_the_name_to_it()
    {
        var run = AppRun.Start(Bluetooth(), () => Td400Registers(14, 16)[0] == (byte)'F', AddTd400.Concat(OpenTd400).Concat(new[]
        {
            "item tabLayout 2", "waitfor changeName", "click changeName", "waitfor nameEdit", "type nameEdit Feeder 7", "dialog OK",
        }).ToArray());

        Assert.DoesNotContain("#nameEdit", run.After("dialog OK"));
        Assert.StartsWith("Feeder 7\0", Encoding.ASCII.GetString(Td400Registers(14, 16)));
    }

    [Fact]
    public void J30_Changing_the_PIN_writes_it_to_the_TD400()
    {
        var run = AppRun.Start(Bluetooth(), () => Td400Registers(12, 2).Any(b => b != 0), AddTd400.Concat(OpenTd400).Concat(new[]
        {
            "item tabLayout 2", "waitfor changePin", "click changePin", "waitfor pwdEdit", "type pwdEdit 654321", "dialog OK",
        }).ToArray());

        Assert.DoesNotContain("#pwdEdit", run.After("dialog OK"));
        Assert.Equal(new byte[] { 0, 0x09, 0xFB, 0xF1 }, Td400Registers(12, 2));
    }

    [Fact]
    public void J39_The_overview_disconnects_and_connects_the_TD400_and_shows_its_battery()
    {
        var run = AppRun.Start(Bluetooth(), AddTd400.Concat(OpenTd400).Concat(new[]
        {
            "click ConnectTD400", "waitfor ConnectTD400 \"Connect\"",
            "click ConnectTD400", "waitfor ConnectTD400 \"Disconnect\"",
        }).ToArray());

        Assert.Contains("#ConnectTD400 \"Disconnect\"", run.After("waitfor TD400BatteryStateText \"OK\""));
        Assert.Contains("#TD400BatteryStateText \"Battery state unknown\"", run.After("waitfor ConnectTD400 \"Connect\""));
        Assert.DoesNotContain("error:", run.After("waitfor ConnectTD400 \"Disconnect\""));
    }

    [Fact]
    public void J40_The_breaker_tab_adds_the_attached_3VA_under_the_TD400()
    {
        var run = AppRun.Start(Bluetooth(), AddTd400.Concat(OpenTd400).Concat(new[]
        {
            "item tabLayout 1", "waitfor Add breaker to project", "click more_details_Text_View", "waitfor Go to breaker",
            "waitfor 12.50 A", "waitfor #back_trip_reason_textview \"",
        }).ToArray());

        Assert.Contains("#back_type_textView \"3VA\"", run.After("waitfor Go to breaker"));
        // The 3VA's trip reason and maximum current show after the 3WL's state block, with the breaker.
        Assert.Contains("#back_max_current_value_textview \"12.50 A\"", run.After("waitfor #back_trip_reason_textview"));
        var project = ProjectItems(run);
        Assert.Contains("<ProjectItem typeId=\"8\"", project);
        Assert.Contains("<Property n=\"IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber\"><![CDATA[SN3VA0001", project);
        Assert.Contains("relationships/GatewayChildren", project);
    }

    /// <summary>A project with the 3VA found behind a COM800 (direct connection); its data folder.</summary>
    private static async Task<string> BreakerProject()
    {
        var data = Directory.CreateTempSubdirectory().FullName;
        var path = Path.Combine(data, "files", ".config", "Project.splx");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var container = ContainerHandler.BuildContainer(new ContainerBuilder(), addTD400: true))
        {
            // As the app keeps a 3VA found behind a COM800: the gateway with its address, the
            // breaker with its unit address, linked as the gateway's child.
            var project = container.Resolve<IProject>();
            var com800 = await project.Items.AddAsync(COM800.TypeId, new InMemoryDeviceStorage
            {
                Name = "COM800",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.61"), TcpPort.Modbus, ModbusAddress.Default),
            }, project.MasterData);
            var storage = new InMemoryDeviceStorage
            {
                Name = "Feeder 3VA",
                ComInterfaceDataProvider = new TcpComInterfaceDataProvider(HostAddress.Parse("127.0.0.61"), TcpPort.Modbus, new ModbusAddress(5)),
            };
            storage.Properties.Add("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber", $"{"SN3VA0001",-16}");
            var breaker = await project.Items.AddAsync(Sentron3VA.TypeId, storage, com800);
            await (await com800.GetLinksAsync()).AddAsync(breaker.ObjectId, RelationId.GatewayChildren);
            await project.SaveAsAsync(new SaveOptions { StorageId = Splx.ProjectStorageId, Parameter = path });
            await project.DisposeAsync();
        }
        return data;
    }

    private static readonly string[] ShowParameters = { "waitfor *\"Overview\"", "waitfor max_phase_ir \"Ir", "item tabLayout 1" };

    // The 3VA's cockpit from the project, then its Parameters tab connects it through the TD400.
    private static readonly string[] BreakerThroughTd400 = new[]
    {
        "waitfor GettingStartedActivity", "click gettingstarted_skip", "waitfor projectitem_layout_deviceinfo1",
        "click projectitem_layout_nav_to_child_layout", "waitfor Feeder 3VA", "item project_listview 0", "waitfor hardware version", "dialog OK",
    }.Concat(ShowParameters).Concat(new[] { "waitfor selecttd400 \"", "click selecttd400", "waitfor BluetoothItem_Name", "wait 1000", "item listPaired 0" })
        .Concat(ShowParameters).Append("waitfor Connected via Bluetooth").ToArray();

    [Fact]
    public async Task J35_the_project_parameters_are_written_to_the_3VA_through_the_TD400()
    {
        var run = AppRun.Script(await BreakerProject(), Bluetooth(), () => Unit(4, 3, 1, 0x9A, 0, 1)[3] != 2, BreakerThroughTd400.Concat(new[]
            { "waitfor progress 18/18 [gone]", "click overwriteDeviceButton", "dialog positive" }).ToArray());

        Assert.Contains("Overwrite device values", run.After("click overwriteDeviceButton"));
        Assert.Equal(new byte[] { 0, 1 }, Unit(4, 3, 1, 0x9A, 0, 1)[2..]); // MP_TcTp_SELECTOR, register 411, by its default
        Assert.DoesNotContain("Exception", run.FatalLog);
    }

    [Fact]
    public async Task J36_A_direct_3VA_cockpit_connects_through_the_TD400_and_back()
    {
        var run = AppRun.Script(await BreakerProject(), Bluetooth(), BreakerThroughTd400.Concat(new[] { "click selecttd400" })
            .Concat(ShowParameters).Concat(new[] { "waitfor selecttd400 \"Connect via Bluetooth\"" }).ToArray());

        Assert.Contains("#connectedViaTextview \"Connected via Bluetooth\"", run.After("waitfor Connected via Bluetooth"));
        Assert.Contains("FrameLayout #connectedViaFrameLayout [gone]", run.After("waitfor selecttd400 \"Connect via Bluetooth\""));
        Assert.DoesNotContain("Exception", run.FatalLog);
    }
}
