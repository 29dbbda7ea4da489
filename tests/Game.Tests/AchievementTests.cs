using System;
using System.IO;
using Xunit;

// Achievements and stats: an attack ad earns an achievement, stored in the user's stats file in the Steam folder,
// and the next start loads it back.
public class AchievementTests
{
    const string AttackAd = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
        + "click NewGameScreenController.OnSelectParty 0\nclick NewGameScreenController.OnNextButton\nwait 2\n"
        + "click NewGameScreenController.OnNextButton\nwait 2\nclick NewGameScreenController.OnNextButton\nuntil MainGameWnd\nwait 10\n"
        + "click QuarterlyReportPopup.onClickButton_Done\nwait 2\nclick MainGameWnd.onClickButton_CreateAd\nuntil CreateAdPopup\n"
        + "click SelectAnIssueSubWnd.onEntrySelected 1\nclick m_ISupportToggle/Toggle.set_isOn False\n"
        + "click m_TheyOpposeToggle/Toggle.set_isOn True\nclick CreateAdPopup.onClickButton_CreateAd\nwait 5\nscreen\nquit\n";

    [Fact]
    public void AttackAdEarnsAnAchievementKeptForTheNextStart()
    {
        string steamDir = StartRun.NewFolder();
        string stats = Path.Combine(steamDir, "stats", "777");
        Assert.Contains("First Ads in Alpha", StartRun.Run(AttackAd, null, steamDir, "777"));
        Assert.Equal("achievement AttackOpponent\n", File.ReadAllText(stats));
        DateTime stored = File.GetLastWriteTimeUtc(stats);
        // The next start caches the unlock from the file, so earning it again stores nothing.
        Assert.Contains("First Ads in Alpha", StartRun.Run(AttackAd, null, steamDir, "777"));
        Assert.Equal(stored, File.GetLastWriteTimeUtc(stats));
    }
}
