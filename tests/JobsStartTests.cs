using System;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Program.Tests;

public sealed class JobsStartTests
{
    private static readonly XElement Manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "SentronA", "Properties", "AndroidManifest.xml")).Root;

    private static string ManifestValue(string name) => (string)Manifest.Attribute(XName.Get(name, "http://schemas.android.com/apk/res/android"));

    [Fact]
    public void J46_Onboarding_on_first_start_only()
    {
        var first = AppRun.Start(null);
        var second = AppRun.Script(first.DataFolder, null, "waitfor MainActivity");

        Assert.Contains("GettingStartedActivity", first.Output);
        Assert.DoesNotContain("GettingStartedActivity", second.Output);
        Assert.Contains("VersionCode=" + ManifestValue("versionCode"), File.ReadAllText(Path.Combine(first.DataFolder, "shared_prefs", "GettingStartedinfo.txt")));
    }

    [Fact]
    public void J43_About_shows_the_version_and_opens_its_pages()
    {
        var run = AppRun.Start(null, "menu home", "click about_layout", "waitfor AboutActivity", "click linearNewFeatures", "waitfor AboutDetailsActivity");

        Assert.Contains($"#textViewVersion \"V {ManifestValue("versionName")}\"", run.After("waitfor AboutActivity"));
        Assert.Contains("what_is_new_en.htm \"What is new\\nFirst version.\"", run.After("waitfor AboutDetailsActivity"));
    }

    [Fact]
    public void J44_Drawer_links_open_their_pages()
    {
        var run = AppRun.Start(null,
            "menu home", "click link_suggestion", "waitfor terms_of_use", "back",
            "menu home", "click link_legal", "waitfor imprint", "back",
            "menu home", "click link_dataprotection", "waitfor privacy_policy");

        Assert.Contains("url file:///android_asset/terms_of_use_en.htm \"Terms of use\\nUse this app", run.After("waitfor terms_of_use"));
        Assert.Contains("url file:///android_asset/imprint_en.htm \"Imprint\\nSentronA, example build.\"", run.After("waitfor imprint"));
        Assert.Contains("url file:///android_asset/privacy_policy_en.htm \"Privacy policy\\nThe app stores projects", run.After("waitfor privacy_policy"));
    }
}
