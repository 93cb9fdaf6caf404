using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Storage.Splx;
using Stubs.Devices;
using Xunit;
using SaveOptions = Siemens.Automation.PMC.Core.Project.SaveOptions;

namespace Program.Tests;

/// <summary>
/// Jobs of the project tree (J01–J08): the app through the host, the stand-in as the devices on
/// 127.0.0.1 (the add-device screen takes IP and port). Projects a job starts from are made with
/// the project code into the app's data folder.
/// </summary>
public sealed class JobsProjectTreeTests : IDisposable
{
    // PAC3200 (unit 247): product name, IM0 at 301, identifiers at 201.
    private const string Pac3200 = """
        { "deviceIdentification": { "1": "PAC3200" }, "registers": { "1": { "float": 230.5 },
          "201": [ 0, 0, "Plant A                         ", "Room 1                ", 1 ],
          "301": [ 42, "7KM2111-1BA00-3AA0  ", "SN0001          ", 1, { "hex": "56020400" }, 0, 0, 0, { "hex": "0101" }, 0 ] } }
        """;

    // COM800 (unit 247) with a 3VA as unit 5 behind it (product name, IM0, status word).
    private const string Com800 = """
        { "247": { "deviceIdentification": { "1": "COM800" }, "registers": {
            "1": [ 42, "3VW9011-0AT40       ", "SN-COM-0001     ", 1, { "hex": "56020000" }, 0, 0, 0, 0, 0 ],
            "101": [ "Plant A                         ", "Room 1                " ], "201": [ 0, 0, 0, 0 ] } },
          "5": { "deviceIdentification": { "1": "3VA" }, "registers": {
            "1": [ 42, "3VA2025-5HL3        ", "SN0001          ", 1, { "hex": "56010203" }, 0, 0, 0, 0, 0 ],
            "301": [ 3344, 0, 65535, 0, 0, 0, 0, 0 ] } } }
        """;

    // PAC4200 (unit 247): product name, IM0 at 1001, identifiers.
    private const string Pac4200 = """
        { "deviceIdentification": { "1": "PAC4200" }, "registers": { "201": [ 0, 0 ], "209": { "uint32": 2 },
          "1001": [ 42, "7KM4200-0AA00-0AA0  SERIAL0000000001", 1, { "hex": "56030000" }, 0, 0, 0, { "hex": "0101" }, 0 ],
          "1031": [ "Plant                           Location              ", 0 ] } }
        """;

    // TD400 (unit 1 behind the Bluetooth relay): name, passkey status (factory key not active),
    // breaker connection states, IM0.
    private const string Td400 = """
        { "td400": [ { "port": 0, "units": { "1": { "registers": { "1": "TD400               ", "11": 0, "30": { "hex": "020000000400" },
            "101": [ 1, 0, 80, 1 ], "201": [ 42, "3VW9011-0AA00       ", "SN0001          ", 1, { "hex": "56010000" }, 0, 0, 0, 0, 0 ] } } } } ] }
        """;

    private DeviceHost _host;

    public void Dispose() => _host?.Dispose();

    /// <summary>Starts the stand-in; the port of its first Modbus TCP endpoint.</summary>
    private int Devices(string json)
    {
        _host = DeviceHost.Start(DeviceFile.Parse(json));
        return _host.ModbusTcp.FirstOrDefault()?.EndPoint.Port ?? 0;
    }

    /// <summary>A project file made with the project code (the app's container and DeviceHandler).</summary>
    private static async Task<string> ProjectFileAsync(string path, Func<IProject, DeviceHandler, Task> fill)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using var container = ContainerHandler.BuildContainer(new ContainerBuilder(), addTD400: true);
        var project = container.Resolve<IProject>();
        await project.SaveAsAsync(new SaveOptions { StorageId = Splx.ProjectStorageId, Parameter = path });
        await fill(project, new DeviceHandler());
        await project.DisposeAsync();
        return path;
    }

    /// <summary>The app started past the onboarding on a data folder holding the project.</summary>
    private static async Task<AppRun> StartWithAsync(Func<IProject, DeviceHandler, Task> fill, string[] hostArgs, params string[] actions)
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        await ProjectFileAsync(Path.Combine(folder, "files", ".config", "Project.splx"), fill);
        return AppRun.Script(folder, hostArgs, new[] { "waitfor GettingStartedActivity", "click gettingstarted_skip", "waitfor projectitem_layout_deviceinfo1" }.Concat(actions).ToArray());
    }

    private static DeviceInfoAdvanced Info(string name, TypeId typeId, int port = 502, int address = 0) =>
        new() { Name = name, IPAddress = "127.0.0.1", Port = port, TypeId = typeId, ModbusAddress = address };

    /// <summary>A meter at the root and a COM800 with a 3VA behind it.</summary>
    private static async Task MeterAndGatewayAsync(IProject project, DeviceHandler handler)
    {
        var gateway = await handler.AddDeviceAsync(project, Info("Gateway", COM800.TypeId));
        await handler.AddDeviceAsyncWithGatewayLink(project, Info("Breaker", Sentron3VA.TypeId, address: 5), gateway);
        await handler.AddDeviceAsync(project, Info("Meter", PAC3200.TypeId));
    }

    private static string Entry(string splx, string name)
    {
        using var zip = ZipFile.OpenRead(splx);
        using var reader = new StreamReader(zip.GetEntry(name).Open());
        return reader.ReadToEnd();
    }

    private static string SharedFile(AppRun run) =>
        run.Output.Split('\n').Single(l => l.StartsWith("shared ", StringComparison.Ordinal))["shared ".Length..].Trim();

    [Fact]
    public async Task J01_Browse_into_a_gateway_shows_its_breaker_and_back_returns_to_the_root()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null,
            "click projectitem_layout_nav_to_child_layout 0", "waitfor Breaker", "back", "waitfor Meter", "back");

        var inside = run.After("waitfor Breaker");
        Assert.Contains("#breadcrumbText \"Gateway\"", inside);
        Assert.DoesNotContain("Meter", inside);
        Assert.Contains("#project_breadcrumb_layout [gone]", run.After("waitfor Meter"));
        Assert.Contains("toast \"Press Back again to exit.\"", run.After("back"));
    }

    [Fact]
    public async Task J02_Pull_to_refresh_reloads_the_devices()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null, "refresh project_refresher", "waitfor 2 rows");

        var screen = run.After("waitfor 2 rows");
        Assert.Contains("\"Meter\"", screen);
        Assert.DoesNotContain("[refreshing]", screen);
    }

    [Fact]
    public async Task J03_Search_shows_only_the_matching_devices_of_the_level()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null, "type action_search gate", "waitfor 1 rows");

        var screen = run.After("waitfor 1 rows");
        Assert.DoesNotContain("Meter", screen);
        Assert.Contains("\"Gateway\"", screen);
    }

    [Fact]
    public async Task J04_Delete_removes_the_selected_device_from_the_project()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null,
            "longclick projectitem_layout_deviceinfo1 1", "menu menu_delete", "dialog positive", "waitfor deleted", "waitfor 1 rows");

        Assert.Contains("snackbar \"1 device(s) deleted\"", run.After("waitfor deleted"));
        var index = Entry(run.ProjectFile, "Index.xml");
        Assert.DoesNotContain("Meter", index);
        Assert.Contains("Breaker", index);
    }

    [Fact]
    public async Task J05_Share_selected_writes_a_project_file_with_the_device_and_its_children()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null,
            "longclick projectitem_layout_deviceinfo1 0", "menu menu_share", "wait 2000");

        var shared = SharedFile(run);
        Assert.StartsWith("Project_device_", Path.GetFileName(shared));
        var index = Entry(shared, "Index.xml");
        Assert.Contains("name=\"Gateway\"", index);
        Assert.Contains("name=\"Breaker\"", index);
        Assert.DoesNotContain("Meter", index);
    }

    [Fact]
    public async Task J06_Share_project_shares_a_copy_of_the_project_file()
    {
        var run = await StartWithAsync(MeterAndGatewayAsync, null, "menu action_share_project_main");

        var shared = SharedFile(run);
        Assert.Equal(Path.Combine(run.DataFolder, "external", "files", "Sentron Files", "Projects"), Path.GetDirectoryName(shared));
        Assert.Equal(File.ReadAllBytes(run.ProjectFile), File.ReadAllBytes(shared));
    }

    [Fact]
    public async Task J07_Import_asks_before_a_project_with_unknown_types_and_adds_the_known_devices()
    {
        // A project file from elsewhere: a meter and a device of a type this app does not know.
        var file = await ProjectFileAsync(Path.Combine(Directory.CreateTempSubdirectory().FullName, "Plant.splx"), async (project, handler) =>
        {
            await handler.AddDeviceAsync(project, Info("Meter", PAC3200.TypeId));
            await handler.AddDeviceAsync(project, Info("Other", COM800.TypeId));
        });
        using (var zip = ZipFile.Open(file, ZipArchiveMode.Update))
            foreach (var entry in zip.Entries.Where(e => e.FullName.EndsWith(".xml", StringComparison.Ordinal)).ToList())
            {
                string text;
                using (var reader = new StreamReader(entry.Open())) text = reader.ReadToEnd();
                if (!text.Contains("typeId=\"10\"")) continue;
                using var writer = new StreamWriter(entry.Open());
                writer.BaseStream.SetLength(0);
                writer.Write(text.Replace("typeId=\"10\"", "typeId=\"99\""));
            }

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonImport", $"pick {file}", "waitfor Import the devices", "dialog positive", "waitfor Project imported");

        Assert.Contains("\"Meter\"", run.After("waitfor Project imported"));
        var index = Entry(run.ProjectFile, "Index.xml");
        Assert.Contains("name=\"Meter\"", index);
        Assert.DoesNotContain("Other", index);
    }

    [Fact]
    public void J08_A_bad_IP_address_shows_the_code_s_message()
    {
        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "type ip_address 127.0.0.300", "menu action_save");

        Assert.Contains("#ip_address_layout error \"Enter a valid IP address.\"", run.After("menu action_save"));
    }

    [Fact]
    public void J08a_A_meter_of_another_type_asks_and_is_added_as_selected()
    {
        var port = Devices($$"""{ "modbusTcp": [ { "port": 0, "units": { "247": {{Pac3200}} } } ] }""");

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 5", "type ip_address 127.0.0.1", $"type port {port}", "menu action_save",
            "waitfor Add it anyway", "dialog positive", "waitfor added");

        Assert.Contains("You selected PAC4200, but the device at 127.0.0.1 is PAC3200. Add it anyway?", run.After("waitfor Add it anyway"));
        Assert.Contains("snackbar \"PAC4200 127.0.0.1 added\"", run.After("waitfor added"));
        Assert.Contains("name=\"PAC4200 127.0.0.1\" typeId=\"5\"", Entry(run.ProjectFile, "Index.xml"));
    }

    [Fact]
    public void J08b_A_3VA_without_a_gateway_gets_the_COM800_chosen_in_the_dialog()
    {
        var port = Devices($$"""{ "modbusTcp": [ { "port": 0, "units": {{Com800}} } ] }""");

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 8", "type ip_address 127.0.0.1", $"type port {port}", "type breaker_address 5", "menu action_save",
            "waitfor Select the gateway", "dialog COM800", "dialog positive", "waitfor added");

        Assert.Contains("#projectitem_layout_nav_to_child \"1\"", run.After("waitfor added"));
        var index = Entry(run.ProjectFile, "Index.xml");
        Assert.Contains("name=\"COM800 127.0.0.1\" typeId=\"10\"", index);
        Assert.Contains("name=\"3VA 127.0.0.1\" typeId=\"8\"", index);
    }

    [Fact]
    public async Task J08b_A_3VA_added_inside_a_COM800_goes_under_it()
    {
        var port = Devices($$"""{ "modbusTcp": [ { "port": 0, "units": {{Com800}} } ] }""");

        var run = await StartWithAsync((project, handler) => handler.AddDeviceAsync(project, Info("Gateway", COM800.TypeId, port)), null,
            "click projectitem_layout_nav_to_child_layout 0", "waitfor breadcrumbText", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 0", "type ip_address 127.0.0.1", $"type port {port}", "type breaker_address 5", "menu action_save", "waitfor added");

        var screen = run.After("waitfor added");
        Assert.Contains("#breadcrumbText \"Gateway\"", screen);
        Assert.Contains($"\"127.0.0.1:{port}/5\"", screen);
    }

    [Fact]
    public async Task J08c_A_serial_meter_inside_a_PAC4200_is_reached_on_the_chosen_interface()
    {
        var port = Devices($$"""
            { "modbusTcp": [ { "port": 0, "units": { "247": {{Pac4200}} } }, { "port": 0, "units": { "3": {{Pac3200}} } } ] }
            """);
        var gatewayPort = _host.ModbusTcp[1].EndPoint.Port;

        var run = await StartWithAsync((project, handler) => handler.AddDeviceAsync(project, Info("Gateway", PAC4200.TypeId, port)), null,
            "click projectitem_layout_nav_to_child_layout 0", "waitfor breadcrumbText", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 7", "item spinner_devicetypes 2", "item spinner_conn_type 1", $"type port {gatewayPort}", "type breaker_address 3", "menu action_save", "waitfor added");

        Assert.Contains("\"Interface 2\"", run.After("item spinner_conn_type 1"));
        Assert.Contains($"\"127.0.0.1:{gatewayPort}/3\"", run.After("waitfor added"));
        Assert.Contains("name=\"PAC3200\" typeId=\"4\"", Entry(run.ProjectFile, "Index.xml"));
    }

    [Fact]
    public void J08d_A_paired_TD400_is_connected_and_added()
    {
        Devices(Td400);
        var bt = $"TD400;AA:BB:CC:DD:EE:FF;127.0.0.1:{_host.Td400[0].EndPoint.Port};bonded";

        var run = AppRun.Start(new[] { "--bt", bt }, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 11", "item spinner_paired_devices 1", "menu action_save", "waitfor added");

        Assert.Contains("snackbar \"TD400 AA:BB:CC:DD:EE:FF added\"", run.After("waitfor added"));
        Assert.Contains("name=\"TD400 AA:BB:CC:DD:EE:FF\" typeId=\"26\"", Entry(run.ProjectFile, "Index.xml"));
    }

    [Fact]
    public void J08d_A_TD400_without_a_paired_unit_is_added_unchecked()
    {
        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 11", "menu action_save", "waitfor added");

        Assert.Contains("\"Bluetooth: TD400\"", run.After("waitfor added"));
        Assert.Contains("name=\"TD400\" typeId=\"26\"", Entry(run.ProjectFile, "Index.xml"));
    }

    [Fact]
    public void J08e_A_3WA_answering_on_Ethernet_is_added()
    {
        var port = Devices("""{ "modbusTcp": [ { "port": 0, "units": { "247": { "deviceIdentification": { "1": "3WA;ETU600" } } } } ] }""");

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 10", "type ip_address 127.0.0.1", $"type port {port}", "menu action_save", "waitfor added");

        Assert.Contains("snackbar \"3WA 127.0.0.1 added\"", run.After("waitfor added"));
        Assert.Contains("name=\"3WA 127.0.0.1\" typeId=\"40\"", Entry(run.ProjectFile, "Index.xml"));
    }
}

/// <summary>J08a when nothing answers at the address: IpLess names the type found there (UDP 17008/17009).</summary>
[Collection("IpLess")]
public sealed class JobsProjectTreeIpLessTests : IDisposable
{
    private readonly DeviceHost _host = DeviceHost.Start(DeviceFile.Parse("""
        { "ipLess": { "devices": [ { "mac": "02:00:00:00:08:01", "ip": "127.0.0.1", "orderNumber": "7KM2111-1BA00-3AA0",
                                     "firmwareVersion": "V2.4.0", "bootloaderVersion": "V1.0.0" } ] } }
        """));

    public void Dispose() => _host.Dispose();

    [Fact]
    public void J08a_A_device_that_does_not_answer_is_named_by_IpLess()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity",
            "item spinner_devicetypes 0", "type ip_address 127.0.0.1", $"type port {closedPort}", "menu action_save", "waitfor Add it anyway");

        Assert.Contains("You selected PAC2200, but the device at 127.0.0.1 is PAC3200. Add it anyway?", run.After("waitfor Add it anyway"));
    }
}
