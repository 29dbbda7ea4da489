/*
 * Runs the start in its own process with a typed script, then checks its printed output.
 */
using Xunit;

public class TitleTests
{
    [Fact]
    public void IntroMovieHandsOnToTheTitleScreenWithTheVersion()
    {
        string output = StartRun.Run("until TitleScreenWnd\nscreen\nquit\n");
        Assert.Contains("Canvas/TitleScreen/m_VersionString: 1.0", output);
        // Run appends standard error to the output, so this check covers both streams.
        Assert.DoesNotContain("Exception", output);
    }
}
