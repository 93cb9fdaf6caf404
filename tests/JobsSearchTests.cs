using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Project;
using Stubs.Devices;
using Xunit;

namespace Program.Tests;

/// <summary>
/// Jobs of the network search and quick installation (J09–J12, J14–J18), driven through the host.
/// The stand-in answers IpLess on the fixed UDP ports, so these run one after the other in the
/// IpLess collection; each test's devices sit on a loopback address of their own, port 502.
/// </summary>
[Collection("IpLess")]
public sealed class JobsSearchTests
{
    /// <summary>The search button of the main screen, once the project is loaded.</summary>
    private static readonly string[] Search = { "waitfor fonScan", "click menu", "click fonScan" };

    /// <summary>A PAC3200 that only answers IpLess.</summary>
    private static string Meter(string ip) => $$"""
        { "ipLess": { "devices": [ { "mac": "02:00:00:00:00:01", "ip": "{{ip}}", "netmask": "255.0.0.0", "orderNumber": "7KM2112-0BA00-3AA0",
                                     "plantId": "Meter 1", "firmwareVersion": "V2.4.0", "bootloaderVersion": "V1.0.0" } ] } }
        """;

    /// <summary>
    /// A COM800 (BDS.xml: I&amp;M0 at 1, I&amp;M1 at 101, state at 201, breakers at 301/401,
    /// commands at 501/521) listing one 3VA at bus address 5; the 3VA (MCCB.xml: I&amp;M0 at 1,
    /// I&amp;M1 at 201) answers at <paramref name="units"/>; the bus answers nothing else.
    /// </summary>
    private static string Com800(string ip, params int[] units) => $$"""
        { "ipLess": { "devices": [ { "mac": "02:00:00:00:08:00", "ip": "{{ip}}", "netmask": "255.0.0.0", "orderNumber": "3VW9011-0AT40",
                                     "plantId": "Gateway 1", "queryVersion": 32, "firmwareVersion": "V2.0.0", "bootloaderVersion": "V1.0.0" } ] },
          "modbusTcp": [ { "address": "{{ip}}", "port": 502, "unknownUnit": 0, "units": {
            "247": { "registers": {
              "1": [ 42, "{{"3VW9011-0AT40",-20}}", "SN-COM-0001     ", 1, { "hex": "56020000" }, 0, 0, 0, 0, 0 ],
              "101": [ "{{"Plant A",-32}}", "{{"Room 1",-22}}" ],
              "201": [ 0, 0, 0, 0 ],
              "301": [ "{{"3VA2025-5HL3",-20}}", "SN0001          ", { "hex": "050300{{new string('F', 234)}}" } ],
              "401": { "hex": "{{new string('F', 312)}}" },
              "501": {{Zeros(18)}}, "521": {{Zeros(19)}} } }
            {{string.Concat(units.Select(u => $$"""
            , "{{u}}": { "registers": {
              "1": [ 42, "{{"3VA2025-5HL3",-20}}", "SN0001          ", 1, { "hex": "56010203" }, 0, 0, 0, 0, 0 ],
              "201": [ "{{"Feeder 5",-32}}", "{{"Cabinet 2",-22}}" ] } }
            """))}} } } ] }
        """;

    private static string Zeros(int count) => "[" + string.Join(",", Enumerable.Repeat("0", count)) + "]";

    /// <summary>The search until the COM800 row shows its breaker count, then its breakers.</summary>
    private static readonly string[] Breakers = Search.Concat(new[] { "waitfor quickinstallationitem_layout_nav_to_child \"1\"",
        "click quickinstallationitem_layout_nav_to_child_layout 0", "waitfor Feeder 5" }).ToArray();

    private static readonly string[] BreakerDetails = Breakers.Concat(new[] { "item ListView 0", "waitfor SN0001" }).ToArray();

    private static AppRun Run(string deviceJson, params string[] actions)
    {
        using var devices = DeviceHost.Start(DeviceFile.Parse(deviceJson));
        return AppRun.Start(null, actions);
    }

    private static AppRun RunSearch(string deviceJson, params string[] actions) => Run(deviceJson, Search.Concat(actions).ToArray());

    private static async Task<IDevice[]> ProjectDevicesAsync(AppRun run)
    {
        using var container = ContainerHandler.BuildContainer();
        var project = await ProjectHandler.GetProjectAsync(container, run.ProjectFile);
        return (await project.Items.GetItemsAsync<IDevice>()).ToArray();
    }

    [Fact]
    public void J09_the_search_lists_the_device_that_answers()
    {
        var run = RunSearch(Meter("127.0.0.21"), "waitfor 127.0.0.21");

        var screen = run.After("waitfor");
        Assert.Contains("#quickinstallationitem_layout_devicetype \"PAC3200\"", screen);
        Assert.Contains("#quickinstallationitem_layout_plantidentifier \"Meter 1\"", screen);
    }

    /// <summary>
    /// A refresh while the search runs cancels it, so the new search lists the device at once, and
    /// the old search's end leaves the new one running.
    /// </summary>
    [Fact]
    public void J09_a_search_started_again_while_it_runs_is_left_to_the_new_one()
    {
        var run = RunSearch(Meter("127.0.0.21"), "waitfor 127.0.0.21", "menu refreshView", "wait 2000");

        var screen = run.After("wait 2000");
        Assert.Contains("#refresher [refreshing]", screen);
        Assert.Contains("#files 1 rows", screen);
    }

    [Fact]
    public async Task J10_the_selected_device_is_added_to_the_project()
    {
        var run = RunSearch(Meter("127.0.0.21"), "waitfor 127.0.0.21", "longclick quickinstallationitem_layout_devicetype 0",
            "menu AddToProject", "waitfor added to the project");

        Assert.Contains("snackbar \"1 device(s) added to the project\"", run.After("waitfor added"));
        var device = Assert.Single(await ProjectDevicesAsync(run));
        Assert.Equal(Siemens.Automation.PMC.Device.PAC3200.PAC3200.TypeId, device.TypeId);
    }

    [Fact]
    public void J11_a_found_device_shows_its_network_details()
    {
        var run = RunSearch(Meter("127.0.0.21"), "waitfor 127.0.0.21", "item files 0", "waitfor 02-00-00-00-00-01");

        var screen = run.After("waitfor 02");
        Assert.Contains("\"V2.4.0\"", screen);
        Assert.Contains("\"255.0.0.0\"", screen);
    }

    [Fact]
    public void J12_a_found_device_is_made_to_blink()
    {
        var run = RunSearch(Meter("127.0.0.21"), "waitfor 127.0.0.21", "item files 0",
            "waitfor Tap the image", "click imageView_deviceType", "waitfor is blinking");

        Assert.Contains("snackbar \"Tap the image to make the device blink.\"", run.After("waitfor Tap the image"));
        Assert.Contains("snackbar \"The device is blinking.\"", run.After("waitfor is blinking"));
    }

    [Fact]
    public void J14_the_breakers_behind_a_found_COM800_are_listed()
    {
        var run = Run(Com800("127.0.0.22", 5), Breakers);

        var screen = run.After("waitfor Feeder 5");
        Assert.Contains("QuickInstallationBreakerActivity \"COM800\" \"127.0.0.22\"", screen);
        Assert.Contains("#deviceAndBreakerType \"3VA /5\"", screen);
    }

    [Fact]
    public async Task J15_a_selected_breaker_is_added_with_its_gateway()
    {
        var run = Run(Cockpit.AsCom100(Com800("127.0.0.23", 5)), Breakers.Concat(new[] { "longclick deviceAndBreakerType 0", "menu Toggle", "waitfor added to the project" }).ToArray());

        Assert.Contains("snackbar \"2 device(s) added to the project\"", run.After("waitfor added"));
        var devices = await ProjectDevicesAsync(run);
        var gateway = Assert.Single(devices, d => d.TypeId == Siemens.Automation.PMC.Device.COMx00.COM100.TypeId);
        var breaker = Assert.Single(devices, d => d.TypeId == Siemens.Automation.PMC.Device.Sentron3VA.Sentron3VA.TypeId);
        Assert.Equal(breaker.ObjectId, Assert.Single((await gateway.GetLinksAsync()).GetGatewayChildLinks()).TargetId);
    }

    [Fact]
    public void J16_a_breaker_shows_its_details()
    {
        var run = Run(Com800("127.0.0.24", 5), BreakerDetails);

        var screen = run.After("waitfor SN0001");
        Assert.Contains("#itemValue \"Cabinet 2\"", screen);
        Assert.Contains("#itemValue \"3VA2025-5HL3\"", screen);
    }

    [Fact]
    public void J17_a_breaker_is_made_to_blink_through_its_COM800()
    {
        var run = Run(Com800("127.0.0.25", 5), BreakerDetails.Append("click DeviceImage").Append("waitfor snackbar \"Started\"").ToArray());

        Assert.Contains("snackbar \"Started\"", run.After("waitfor snackbar"));
    }

    [Fact]
    public void J18_a_breaker_gets_a_new_bus_address()
    {
        // The stand-in does not move the breaker; it answers at the new address 7 as well.
        var run = Run(Com800("127.0.0.26", 5, 7), BreakerDetails.Concat(new[] { "item ListView 2", "type brakerAddress_EditText 7",
            "click button_Ok", "waitfor #itemValue \"7\"" }).ToArray());

        Assert.Contains("#itemName \"Breaker address\"\n          TextView #itemValue \"7\"", run.After("waitfor #itemValue"));
    }

    [Fact]
    public void A_listed_breaker_that_does_not_answer_shows_the_communication_error()
    {
        var run = RunSearch(Com800("127.0.0.27"), "waitfor quickinstallationitem_layout_nav_to_child \"1\"",
            "click quickinstallationitem_layout_nav_to_child_layout 0", "waitfor AlertDialog");

        Assert.Contains("\"Communication with the device failed.\"", run.After("waitfor AlertDialog"));
    }
}
