using System.IO;
using Siemens.Automation.PMC.App.Common;
using Stubs.Host;
using Xunit;

namespace Tests;

/// <summary>
/// The app as the host starts it, on the Android stand-in. The stand-in runs one app per process,
/// so this is the only test that starts the host; its data folder stays, as it is the process's
/// user profile from then on. The app keeps its project in ProjectHandler, which AppLogicTests use
/// too, so it runs in their collection.
/// </summary>
[Collection("IpLess")]
public sealed class AppStartTests
{
    [Fact]
    public void First_start_shows_onboarding_and_after_skip_the_default_project()
    {
        var data = Directory.CreateTempSubdirectory().FullName;
        ProjectHandler.ClearProject();
        var host = new HostSession();

        host.Start(new HostOptions { DataFolder = data });
        var onboarding = host.WaitFor("GettingStartedActivity");
        Assert.Contains("#onboarding_pager page 0 of 6", onboarding);

        host.Do("click gettingstarted_skip");
        var main = host.WaitFor("No devices in the project.");

        Assert.StartsWith("MainActivity", main);
        Assert.Contains("ListView #project_listview 0 rows", main);
        Assert.True(File.Exists(Path.Combine(data, "files", ".config", "Project.splx")));
    }
}
