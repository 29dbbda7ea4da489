using System.IO;
using System.Linq;
using Xunit;

// Achievements and stats: an attack ad earns an achievement and counts in the stats, as do the minutes played, all
// stored in the user's stats file in the Steam folder; the next start loads them back and counts on.
public class AchievementTests
{
    const string AttackAd = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
        + "click NewGameScreenController.OnSelectParty 0\nclick NewGameScreenController.OnNextButton\nwait 2\n"
        + "click NewGameScreenController.OnNextButton\nwait 2\nclick NewGameScreenController.OnNextButton\nuntil MainGameWnd\nwait 10\n"
        + "click QuarterlyReportPopup.onClickButton_Done\nwait 2\nclick MainGameWnd.onClickButton_CreateAd\nuntil CreateAdPopup\n"
        + "click SelectAnIssueSubWnd.onEntrySelected 1\nclick m_ISupportToggle/Toggle.set_isOn False\n"
        + "click m_TheyOpposeToggle/Toggle.set_isOn True\nclick CreateAdPopup.onClickButton_CreateAd\nwait 5\nscreen\nwait 1200\nquit\n";

    [Fact]
    public void AttackAdEarnsAnAchievementAndCountsKeptForTheNextStart()
    {
        string steamDir = StartRun.NewFolder();
        string stats = Path.Combine(steamDir, "stats", "777");
        Assert.Contains("First Ads in Alpha", StartRun.Run(AttackAd, null, steamDir, "777"));
        Assert.Equal("stat ATTACK_ADS 1\nstat MINS_PLAYED 1\nachievement AttackOpponent\n", File.ReadAllText(stats));
        Assert.Contains("First Ads in Alpha", StartRun.Run(AttackAd, null, steamDir, "777"));
        Assert.Equal("stat ATTACK_ADS 2\nstat MINS_PLAYED 2\nachievement AttackOpponent\n", File.ReadAllText(stats));
    }

    // A human player's win counts in the stats: a Republican on Cakewalk who only ends the weeks wins.
    [Fact]
    public void WinCountsInTheStats()
    {
        string steamDir = StartRun.NewFolder();
        string weeks = string.Concat(Enumerable.Repeat("click MainGameWnd.onClickButton_NextTurn\nwait 150\n", 10));
        string output = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
            + "click NewGameScreenController.OnSelectParty 1\nclick Canvas/NewGameScreen/Difficulty/Cakewalk/Toggle.set_isOn True\n"
            + "click NewGameScreenController.onToggleDifficultyMode\nclick NewGameScreenController.OnNextButton\nwait 2\n"
            + "click NewGameScreenController.OnNextButton\nwait 2\nclick NewGameScreenController.OnNextButton\nuntil MainGameWnd\n"
            + weeks + "click NewGameScreenController.OnNextButton\nwait 20\n" + weeks + "click MainGameWnd.onClickButton_NextTurn\n"
            + "until ElectionResultsPopup\nscreen\nquit\n", null, steamDir, "777");
        Assert.Contains("ElectionResultsPopup(Clone)/m_headerText: Bob Baker Wins!", output);
        Assert.Contains("stat WINS 1\n", File.ReadAllText(Path.Combine(steamDir, "stats", "777")));
    }
}
