using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC3200;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Storage.Splx;
using Stubs.Devices;
using Xunit;

namespace Program.Tests;

/// <summary>
/// The device cockpits (J22–J28, J31–J34, J37, J38, J41), driven through the host: the device comes
/// into the project by importing a prepared .splx (one device, added as the add-device screen adds
/// it), then its project row opens the cockpit. Each test has its own stand-in on its own loopback
/// address, port 502 (the parameter read connects on 502). The classes run in parallel.
/// </summary>
public static class Cockpit
{
    /// <summary>Waits until the cockpit shows its tabs.</summary>
    public const string Tabs = "waitfor #tabLayout tabs *";

    /// <summary>The 3VA, 3WL and PAC2200 register their types on first use, unsynchronized, and each
    /// parameter set's load completes its variants once; the classes build containers in parallel,
    /// so these register first.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterTypes()
    {
        _ = Siemens.Automation.PMC.Device.Sentron3VA.Sentron3VA.TypeId;
        _ = Sentron3WL.TypeId;
        _ = Siemens.Automation.PMC.Device.PAC2200.PAC2200.TypeId;
    }

    /// <summary>A COM800's device file as a COM100 (3VW9011-0AT30) on a firmware of its own, V1.4.3.</summary>
    public static string AsCom100(string com800) =>
        com800.Replace("3VW9011-0AT40", "3VW9011-0AT30").Replace("V2.0.0", "V1.4.3").Replace("56020000", "56010403");

    public static string Zeros(int count) => string.Join(", ", new int[count]);

    /// <summary>A .splx with one device, added as DeviceActivity adds it (DeviceHandler.AddDeviceAsync).</summary>
    public static string Project(TypeId typeId, string ip)
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Cockpit.splx");
        using var container = ContainerHandler.BuildContainer(addTD400: true);
        var project = ProjectHandler.GetProjectAsync(container, path).Result;
        project.SaveAsAsync(new SaveOptions { StorageId = Splx.ProjectStorageId, Parameter = path }).Wait();
        new DeviceHandler().AddDeviceAsync(project, new DeviceInfoAdvanced { TypeId = typeId, IPAddress = ip, Port = 502, Name = "Device" }).Wait();
        return path;
    }

    /// <summary>Imports the project, taps its device and runs the actions in the cockpit.</summary>
    public static AppRun Open(string device, TypeId typeId, string ip, params string[] actions)
    {
        using var host = DeviceHost.Start(DeviceFile.Parse(device.Replace("ADDRESS", ip)));
        return Run(Project(typeId, ip), actions);
    }

    public static AppRun Run(string project, params string[] actions) => AppRun.Start(null, Actions(project, actions));

    public static string[] Actions(string project, params string[] actions) => new[]
        { "waitfor fonImport", "click menu", "click fonImport", "pick " + project, "waitfor Project imported", "item project_listview 0", "waitfor CockpitsActivity" }
        .Concat(actions).ToArray();

    /// <summary>The device properties in a saved project file.</summary>
    public static string Saved(string projectFile)
    {
        using var zip = ZipFile.OpenRead(projectFile);
        return string.Concat(zip.Entries.Where(e => e.FullName.EndsWith("Properties.xml")).Select(e => new StreamReader(e.Open()).ReadToEnd()));
    }

    // PAC3200 (PAC3200.xml): V_LN, V_LL, P L1..L3, P sum, S sum, PF at 1..16, energies at 17..32,
    // status and plant/location at 201 (read together with I&M0 at 301), blink command at 901.
    public static readonly string Meter = $$"""
        { "modbusTcp": [ { "address": "ADDRESS", "port": 502, "units": { "247": {
            "deviceIdentification": { "1": "PAC3200" },
            "registers": {
              "1": [ { "float": 230.5 }, { "float": 399.2 }, { "float": 100 }, { "float": 110 }, { "float": 120 }, { "float": 330 },
                     { "float": 400 }, { "float": 0.95 }, { "hex": "40C3880000000000" }, { "hex": "4059000000000000" }, {{Zeros(8)}} ],
              "201": [ 0, 0, "{{"Plant A",-32}}", "{{"Room 1",-22}}", 1, {{Zeros(70)}} ],
              "301": [ 42, "{{"7KM2112-0BA00-3AA0",-20}}", "SN0001          ", 1, { "hex": "56020400" }, 0, 0, 0, { "hex": "0101" }, 0 ],
              "901": 0 } } } } ] }
        """;

    // COM800 (BDS.xml): I&M0 at 1, I&M1 at 101, state and breaker map counter at 201, the active
    // breakers at 301 (one: the 3VA at unit 5, available and configured) and 401, the blink command
    // at 601. 3VA (MCCB.xml): I&M0 at 1, COM module I&M0 at 101, I&M1 at 201, status (tripped, long
    // time), currents and the last message oid at 301, settings and limit 0 at 401; one message:
    // limit 1 violated.
    public static readonly string Gateway = $$"""
        { "modbusTcp": [ { "address": "ADDRESS", "port": 502, "units": {
            "247": { "deviceIdentification": { "1": "COM800" }, "registers": {
              "1": [ 42, "{{"3VW9011-0AT40",-20}}", "SN-COM-0001     ", 1, { "hex": "56020000" }, {{Zeros(5)}} ],
              "101": [ "{{"Plant A",-32}}", "{{"Room 1",-22}}" ],
              "201": [ 0, 0, 0, 0, { "uint32": 1 } ],
              "301": [ "{{"3VA2025-5HL3",-20}}", "SN0001          ", { "hex": "050300{{new string('F', 234)}}" } ],
              "401": { "hex": "{{new string('F', 312)}}" }, "601": 0 } },
            "5": { "registers": {
              "1": [ 42, "{{"3VA2025-5HL3",-20}}", "SN0001          ", 1, { "hex": "56010203" }, {{Zeros(5)}} ],
              "101": [ 42, "{{"3VA9987-0TA10",-20}}", "SN-COM-0002     ", 1, { "hex": "56010000" }, {{Zeros(5)}} ],
              "201": [ "{{"Feeder 1",-32}}", "{{"Cabinet 2",-22}}", {{Zeros(73)}} ],
              "301": [ 3344, 0, 65535, {{Zeros(7)}}, { "float": 12.5 }, 2, { "float": 100 }, {{Zeros(15)}}, { "float": 1000 }, {{Zeros(8)}},
                       { "float": 35 }, {{Zeros(8)}}, { "uint32": 1 }, {{Zeros(8)}}, { "float": 90 }, { "uint32": 1000 }, 0 ],
              "401": [ {{Zeros(10)}}, 2, {{Zeros(9)}}, { "float": 5 }, { "uint32": 100 }, { "uint32": 1 }, { "float": 80 } ] },
              "dataLogs": { "1": [ { "oid": 1, "data": "00000001 00000000 65F42328 00000000 0400 0000 6020 00 18 42BE0000 40A00000 00000064 00000001 42A00000 00000001" } ] } } } } ] }
        """;

    // 3WL (3WL.xml): type, trip unit and modules at 1..36 (demand period 30 min at 25), texts at 37..80,
    // the status block at 81..94 (Ir 630 A, I max 120.5 A), a trip at 95 and a warning at 125.
    public static readonly string Breaker = $$"""
        { "modbusTcp": [ { "address": "ADDRESS", "port": 502, "units": { "247": { "registers": {
            "1": "3WL                 ",
            "11": [ 0, 1, 1, 0, 3, 0, 0, 0, 0, 0, 256, 0, 256, 0, 30, 22017, 768, 22017, 512, 32512, 1, 65535, 65280, 512, 0, 1 ],
            "37": [ "EQUIP-1         ", "3WL9111-0AT15-0AA0  ", "BREAKER-1           ", "{{"Plant",-32}}" ],
            "81": [ 0, 1, { "float": 630 }, { "float": 630 }, { "float": 120.5 }, 2, 18, 0, 0, 0, 0 ],
            "95": [ { "hex": "240315103000000000011900" }, {{Zeros(24)}}, { "hex": "2403151029000000000F1900" }, {{Zeros(54)}} ] } } } } ] }
        """;
}

public sealed class JobsCockpitMeterTests
{
    [Fact]
    public void J22_a_device_that_does_not_answer_offers_reconnect_or_cancel()
    {
        var run = Cockpit.Run(Cockpit.Project(PAC3200.TypeId, "127.0.8.9"), "waitfor Reconnect");

        Assert.Contains("A communication error occurred. Reconnect to 127.0.8.9:502", run.After("waitfor Reconnect"));
    }

    [Fact]
    public void J23_overview_shows_the_live_measurements()
    {
        var run = Cockpit.Open(Cockpit.Meter, PAC3200.TypeId, "127.0.8.1", "waitfor 330.0 W");

        var screen = run.After("waitfor 330.0 W");
        Assert.Contains("tabs *\"Overview\" \"Details\" \"Info\"", screen);
        Assert.Contains("#voltageLNView", screen);
        Assert.Contains("\"230.5 V\"", screen);
        Assert.Contains("#widgetPhaseSum \"330.0 W\"", screen);
        Assert.Contains("\"0.95\"", screen);
    }

    [Fact]
    public void J23_a_PAC3220_added_on_the_add_device_screen_opens_with_its_overview()
    {
        using var host = DeviceHost.Start(DeviceFile.Parse(Cockpit.Meter.Replace("ADDRESS", "127.0.18.1").Replace("PAC3200", "PAC3220")
            .Replace("7KM2112-0BA00-3AA0", "7KM3220-0BA01-1DA0").Replace("56020400", "56010000")));

        var run = AppRun.Start(null, "waitfor No devices", "click menu", "click fonOnline", "waitfor DeviceActivity", "item spinner_devicetypes 4",
            "type ip_address 127.0.18.1", "type port 502", "menu action_save", "waitfor added", "item project_listview 0", "waitfor 330.0 W");

        Assert.Contains("snackbar \"PAC3220 127.0.18.1 added\"", run.After("waitfor added"));
        Assert.Contains("#widgetPhaseSum \"330.0 W\"", run.After("waitfor 330.0 W"));
    }

    [Fact]
    public void J24_details_list_the_data_points_by_category()
    {
        var run = Cockpit.Open(Cockpit.Meter, PAC3200.TypeId, "127.0.8.2", Cockpit.Tabs, "item tabLayout 1", "waitfor 399.2 V");

        var screen = run.After("waitfor 399.2 V");
        Assert.Contains("#category \"Voltage\"", screen);
        Assert.Contains("#itemName \"U L-L avg\"", screen);
    }

    [Fact]
    public void J27_device_info_shows_the_identification_read_from_the_device()
    {
        var run = Cockpit.Open(Cockpit.Meter, PAC3200.TypeId, "127.0.8.3", Cockpit.Tabs, "item tabLayout 2", "waitfor SN0001");

        var screen = run.After("waitfor SN0001");
        Assert.Contains("#itemValue \"7KM2112-0BA00-3AA0", screen);
        Assert.Contains("#itemValue \"V2.4.0\"", screen);
        Assert.Contains("#itemValue \"127.0.8.3:502\"", screen);
        Assert.Contains("#itemName \"Order number\"", screen);
    }

    [Fact]
    public void J28_tapping_the_device_image_makes_the_device_blink()
    {
        var run = Cockpit.Open(Cockpit.Meter, PAC3200.TypeId, "127.0.8.4", Cockpit.Tabs, "item tabLayout 2", "waitfor SN0001", "click deviceInfoTypeImage", "wait 1500");

        Assert.Contains("snackbar \"The device is blinking.\"", run.After("click deviceInfoTypeImage"));
        Assert.DoesNotContain("ModbusException", run.Output);
    }
}

public sealed class JobsCockpitBreakerTests
{
    /// <summary>The first connect finds the new project's breaker data differing and warns; OK takes it on.</summary>
    private static readonly string[] Connected = { "waitfor Password", "dialog positive", Cockpit.Tabs };

    /// <summary>Waits until the parameter read is through (its progress bar full and hidden).</summary>
    private const string Read = "waitfor progress 1/1 [gone]";

    [Fact]
    public void J25_messages_list_the_breaker_trip_and_warning_log()
    {
        var run = Cockpit.Open(Cockpit.Breaker, Sentron3WL.TypeId, "127.0.8.11", Connected.Append("item tabLayout 3").Append("waitfor 10:30:00").ToArray());

        var screen = run.After("waitfor 10:30:00");
        Assert.Contains("#text_number_of_messages \"2\"", screen);
        Assert.Contains("#message \"Overload (L)\"", screen);
        Assert.Contains("#message \"Overtemperature coming\"", screen);
    }

    [Fact]
    public void J31_breaker_overview_shows_state_trip_reason_and_max_phase_current()
    {
        var run = Cockpit.Open(Cockpit.Breaker, Sentron3WL.TypeId, "127.0.8.12", Connected.Concat(new[] { "waitfor Disconnected position", "waitfor Ir = 630.0 A" }).ToArray());

        var screen = run.After("waitfor Ir = 630.0 A");
        Assert.Contains("#message \"Disconnected position\"", screen);
        Assert.Contains("#tripreason_txtview \"Overload (L)\"", screen);
        Assert.Contains("#breaker_state_maxcurr_value \"120.5 A\"", screen);
    }

    [Fact]
    public void J32_parameters_are_read_from_the_breaker_and_compared_with_the_project()
    {
        var run = Cockpit.Open(Cockpit.Breaker, Sentron3WL.TypeId, "127.0.8.13", Connected.Append("item tabLayout 1").Append(Read).ToArray());

        var screen = run.After(Read);
        Assert.Contains("#textViewOnline \"30\"", screen);
        Assert.Contains("#textViewProject \"15\"", screen);
        Assert.Contains("#overwriteProjectButton \"Take into project\"\n", screen);
        Assert.Contains("#type_value \"3WL\"", screen);
    }

    [Fact]
    public void J33_a_parameter_gets_a_new_project_value_and_a_value_out_of_range_is_refused()
    {
        var run = Cockpit.Open(Cockpit.Breaker, Sentron3WL.TypeId, "127.0.8.14", Connected.Concat(new[]
            { "item tabLayout 1", Read, "item expanded_menu 1", "type input_text 90", "type input_text 45", "dialog positive", "wait 1000" }).ToArray());

        Assert.Contains("error \"The value must be between 15 and 60.\"", run.After("type input_text 90"));
        Assert.Contains("#textViewProject \"45\"", run.After("wait 1000"));
        Assert.Contains("<Property n=\"ParaDemandPeriodLength\"><![CDATA[45]]>", Cockpit.Saved(run.ProjectFile));
    }

    [Fact]
    public void J41_the_offline_cockpit_retries_and_connects_once_the_breaker_answers()
    {
        var data = Directory.CreateTempSubdirectory().FullName;
        var projectFile = Path.Combine(data, "files", ".config", "Project.splx");
        var app = Task.Run(() => AppRun.Script(data, null, new[] { "waitfor GettingStartedActivity", "click gettingstarted_skip" }
            .Concat(Cockpit.Actions(Cockpit.Project(Sentron3WL.TypeId, "127.0.8.16"), "waitfor Connect via USB", "wait 8000", "click service_btn"))
            .Concat(Connected).ToArray()));
        // The breaker is switched on a few seconds after the import saved it, when the cockpit has gone offline.
        while (!app.IsCompleted && !(File.Exists(projectFile) && TrySaved(projectFile).Contains("typeId=\"6\""))) { Thread.Sleep(100); }
        Thread.Sleep(3000);
        using var host = DeviceHost.Start(DeviceFile.Parse(Cockpit.Breaker.Replace("ADDRESS", "127.0.8.16")));
        var run = app.Result;

        Assert.Contains("#service_btn \"Connect via USB\"", run.After("waitfor Connect via USB"));
        Assert.Contains("tabs *\"Overview\" \"Parameters\" \"Details\" \"Messages\" \"Info\"", run.After(Cockpit.Tabs));
    }

    private static string TrySaved(string projectFile)
    {
        try { return Cockpit.Saved(projectFile); } catch (IOException) { return ""; } catch (InvalidDataException) { return ""; }
    }
}

public sealed class JobsCockpitGatewayTests
{
    /// <summary>
    /// Opens the 3VA from the COM800 overview; its first connect warns of the differing project data.
    /// The overview's own copy of the breaker may warn as well when the COM800 cockpit lets go of the
    /// gateway connection; both are confirmed (no second warning: the host notes "no dialog open").
    /// The overview shows before another tab is chosen (its hide throws before it was shown).
    /// </summary>
    private static readonly string[] Breaker =
        { "waitfor Address 5", "click card", "waitfor Password", "dialog positive", "wait 500", "dialog positive", Cockpit.Tabs, "waitfor max_phase_ir \"Ir" };

    /// <summary>After a restart, opens the 3VA under the COM800 in the project tree and waits for its parameter read.</summary>
    private static readonly string[] FromProjectTree = { "waitfor projectitem_layout_deviceinfo1", "click projectitem_layout_nav_to_child_layout 0",
        "waitfor 3VA /5", "item project_listview 0", Cockpit.Tabs, "waitfor max_phase_ir \"Ir", "item tabLayout 1", "waitfor progress 18/18 [gone]" };

    /// <summary>The gateway is a COM100 on a firmware of its own, V1.4.3; the project takes the COM100's entry.</summary>
    [Fact]
    public void J37_the_COM800_overview_lists_its_breakers_live()
    {
        var run = Cockpit.Open(Cockpit.AsCom100(Cockpit.Gateway), COM100.TypeId, "127.0.8.21", "waitfor Feeder 1", "waitfor Tripped", "waitfor 12.50 A");

        var screen = run.After("waitfor 12.50 A");
        Assert.Contains("#plant_identifier_value \"Feeder 1\"", screen);
        Assert.Contains("#breaker_address_value \"Address 5\"", screen);
        Assert.Contains("#breaker_state \"Tripped\"", screen);
        Assert.Contains("#max_current \"12.50 A\"", screen);
        Assert.Contains("#max_phase \"2\"", screen);
        Assert.Contains("<Property n=\"Firmware\"><![CDATA[1.0]]>", Cockpit.Saved(run.ProjectFile));
    }

    [Fact]
    public void J38_a_breaker_opened_from_the_overview_is_added_to_the_project()
    {
        var run = Cockpit.Open(Cockpit.Gateway, COM800.TypeId, "127.0.8.22", Breaker);

        Assert.Contains("CockpitsActivity \"3VA /5\"", run.After(Cockpit.Tabs));
        Assert.Contains("snackbar \"The engineer module is not present.\"", run.After(Cockpit.Tabs));
        Assert.Contains("<ProjectItem typeId=\"8\"", Cockpit.Saved(run.ProjectFile));
    }

    [Fact]
    public void J33_the_3VA_tripping_class_gets_a_new_project_value()
    {
        var run = Cockpit.Open(Cockpit.Gateway, COM800.TypeId, "127.0.8.71", Breaker.Concat(new[]
            { "item tabLayout 1", "waitfor progress 18/18 [gone]", "item expanded_menu 16", "item expanded_menu 39", "item inputSpinner 2", "dialog positive", "wait 1000" }).ToArray());

        Assert.Contains("<Property n=\"MP_TcTp_SELECTOR\"><![CDATA[3]]>", Cockpit.Saved(run.ProjectFile));
    }

    /// <summary>The tripping class drop-down (2 on the breaker) is kept as its list value, so the
    /// Parameters tab reads again when the 3VA is opened next.</summary>
    [Fact]
    public void J34_take_into_project_overwrites_the_project_with_the_device_values()
    {
        using var host = DeviceHost.Start(DeviceFile.Parse(Cockpit.Gateway.Replace("ADDRESS", "127.0.8.15")));
        var taken = Cockpit.Run(Cockpit.Project(COM800.TypeId, "127.0.8.15"), Breaker.Concat(new[]
            { "item tabLayout 1", "waitfor progress 18/18 [gone]", "click overwriteProjectButton", "wait 1000" }).ToArray());
        var run = AppRun.Script(taken.DataFolder, null, FromProjectTree);

        Assert.Contains("<Property n=\"MP_TcTp_SELECTOR\"><![CDATA[2]]>", Cockpit.Saved(taken.ProjectFile));
        Assert.Contains("#progressBar progress 18/18 [gone]", run.After("waitfor progress 18/18 [gone]"));
        Assert.DoesNotContain("Exception", run.FatalLog);
    }

    [Fact]
    public void J28_a_COM800_is_sent_the_blink_command()
    {
        using var host = DeviceHost.Start(DeviceFile.Parse(Cockpit.Gateway.Replace("ADDRESS", "127.0.8.72")));
        byte[] Register601() => host.ModbusTcp[0].Units[247].Handle(new byte[] { 3, 2, 0x58, 0, 1 })[2..];
        // The command is sent again each second while the device blinks: each send is taken back
        // here, and a second one must follow.
        var sends = 0;
        bool SentAgain()
        {
            if (Register601()[1] == 0) return false;
            host.ModbusTcp[0].Units[247].Handle(new byte[] { 6, 2, 0x58, 0, 0 });
            return ++sends == 2;
        }
        AppRun.Start(null, SentAgain, Cockpit.Actions(Cockpit.Project(COM800.TypeId, "127.0.8.72"),
            "waitfor Address 5", "item tabLayout 2", "waitfor SN-COM-0001", "click deviceInfoTypeImage"));

        Assert.Equal(2, sends);
    }

    [Fact]
    public void J32_a_3VA_added_from_the_overview_reads_its_parameters_when_opened_from_the_project_tree()
    {
        using var host = DeviceHost.Start(DeviceFile.Parse(Cockpit.Gateway.Replace("ADDRESS", "127.0.8.24")));
        var added = Cockpit.Run(Cockpit.Project(COM800.TypeId, "127.0.8.24"), Breaker);
        var run = AppRun.Script(added.DataFolder, null, FromProjectTree);

        Assert.Contains("#progressBar progress 18/18 [gone]", run.After("waitfor progress 18/18 [gone]"));
    }

    [Fact]
    public void J26_a_message_opens_with_its_details()
    {
        var run = Cockpit.Open(Cockpit.Gateway, COM800.TypeId, "127.0.8.23", Breaker.Concat(new[]
            { "wait 500", "item tabLayout 3", "waitfor above upper threshold", "click details", "waitfor Limit number" }).ToArray());

        var screen = run.After("waitfor Limit number");
        Assert.Contains("MessagesCockpitDetailsActivity \"Message\"", screen);
        Assert.Contains("#message \"Limit 1: I max above upper threshold (95.00)\"", screen);
        Assert.Contains("#itemName \"Measurement\"\n          TextView #itemValue \"95\"", screen);
    }

    /// <summary>The breaker's one message is a COM060 overcurrent, whose details read its two state masks.</summary>
    [Fact]
    public void J26_a_COM060_overcurrent_message_opens_with_its_arc_flash_details()
    {
        var log = "0400 0000 6020 00 18 42BE0000 40A00000 00000064 00000001 42A00000 00000001";
        var run = Cockpit.Open(Cockpit.Gateway.Replace(log, "0400 0000 5080 00 02 06 00"), COM800.TypeId, "127.0.8.25", Breaker.Concat(new[]
            { "wait 500", "item tabLayout 3", "waitfor COM060 overcurrent", "click details", "waitfor Arc flash mode" }).ToArray());

        var screen = run.After("waitfor Arc flash mode");
        Assert.Contains("#itemName \"Arc flash mode (parameter)\"\n          TextView #itemValue \"Inactive\"", screen);
        Assert.Contains("#itemName \"Arc flash mode (AFB state)\"\n          TextView #itemValue \"Inactive to active\"", screen);
    }
}
