using Xunit;

namespace Tests;

public sealed class JobsStartTests
{
    [Fact]
    public void J43_About_shows_the_version_and_opens_its_pages()
    {
        var run = AppRun.Start(null, "menu home", "click about_layout", "waitfor AboutActivity", "click linearNewFeatures", "waitfor AboutDetailsActivity");

        Assert.Contains("#textViewVersion", run.After("waitfor AboutActivity"));
        Assert.Contains("what_is_new_en.htm", run.After("waitfor AboutDetailsActivity"));
    }
}
