using System.Linq;
using System.Reflection;
using Xunit;

// A whole campaign from the title: new game, the weeks with the computer opponent, quarterly reports, the bail-out,
// election night and the results, and the same computer against computer. Campaigns are the short ones (21 weeks).
public class CampaignTests
{
    const string Setup = "until NewGameScreenController\nclick NewGameScreenController.OnSelectParty 0\n"
        + "click Canvas/NewGameScreen/Difficulty/Tough/Toggle.set_isOn True\nclick NewGameScreenController.onToggleDifficultyMode\n"
        + "click NewGameScreenController.OnNextButton\nwait 2\nclick NewGameScreenController.OnNextButton\nwait 2\n"
        + "click NewGameScreenController.OnNextButton\nuntil MainGameWnd\nwait 10\n";
    const string Map = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\n" + Setup;
    // From the map back to the title, then a new game.
    const string NewGameFromTheMap = "key Escape\nwait 2\nclick OptionsPopup.onClickButton_MainMenu\nwait 2\nclick MessageBox.OnPressYes\n"
        + "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\n" + Setup;
    const string NextWeek = "click MainGameWnd.onClickButton_NextTurn\nwait 150\n";
    const string Results = "until ElectionResultsPopup\nscreen\nclick ElectionResultsPopup.OnMainMenuButton\nuntil TitleScreenWnd\nscreen\nquit\n";

    static string Weeks(int n)
    {
        return string.Concat(Enumerable.Repeat(NextWeek, n));
    }

    [Fact]
    public void NewGameStartsOnTheMapWithTheElectionBeginsReportThenHelp()
    {
        string output = StartRun.Run(Map.Replace("onToggleDifficultyMode\n", "onToggleDifficultyMode\nscreen\n") + "screen\n"
            + "click QuarterlyReportPopup.onClickButton_Done\nwait 2\nscreen\nquit\n");
        Assert.Contains("m_diffictulySelectedText: Tough", output);
        Assert.Contains("m_LocalCandidateName: Ann Able", output);
        Assert.Contains("m_StateInfo_StateName: Alpha", output);
        Assert.Contains("m_CurrentWeek: Week 1/21", output);
        Assert.Contains("QuarterlyReportPopup(Clone)/m_HeadlineText: The Race Is On", output);
        Assert.Contains("HelpPopup(Clone)/m_image: (PopTut_Move)", output);
        Assert.DoesNotContain("Exception", output);
    }

    // The week advances only when both players asked for it: the opponent's finished turn alone doesn't move it,
    // the player's click then does. A click in an earlier game, left for the title, doesn't count.
    [Fact]
    public void WeekAdvancesOnlyWhenBothPlayersAsked()
    {
        string output = StartRun.Run(Map + "click MainGameWnd.onClickButton_NextTurn\n" + NewGameFromTheMap + "wait 300\nscreen\n" + NextWeek
            + "screen\nquit\n");
        Assert.Contains("m_CurrentWeek: Week 1/21", output);
        Assert.Contains("m_CurrentWeek: Week 2/21", output);
        // the home HQ paid its weekly income
        Assert.Contains("m_LocalCandidateFunds: $3,010K", output);
    }

    [Fact]
    public void CampaignRunsThroughElectionNightToTheResultsThenBackToTheTitle()
    {
        string output = StartRun.Run(Map + Weeks(10) + "screen\nclick NewGameScreenController.OnNextButton\n" + Weeks(10)
            + "screen\nclick MainGameWnd.onClickButton_NextTurn\n" + Results);
        Assert.Contains("m_HeadlineText: First Quarter Report", output);
        Assert.Contains("m_HeadlineText: Third Quarter Report", output);
        Assert.Contains("ElectionResultsPopup(Clone)/m_headerText: Ann Able Loses", output);
        Assert.Contains("Bob Baker won the electoral and the popular vote.", output);
        Assert.Contains("m_difficultyValue: Tough", output);
        Assert.Contains("Canvas/TitleScreen/m_VersionString: 1.0", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void DonorBailsOutACampaignThatRanOutOfMoney()
    {
        string ad = "click MainGameWnd.onClickButton_CreateAd\nuntil CreateAdPopup\nclick SelectAnIssueSubWnd.onEntrySelected 1\n"
            + "click CreateAdPopup.onClickButton_CreateAd\nwait 5\n";
        string week = ad + ad + ad + NextWeek;
        string output = StartRun.Run(Map + "click QuarterlyReportPopup.onClickButton_Done\n" + week + week + ad + ad + ad + "screen\n"
            + NextWeek + "screen\nquit\n");
        Assert.Contains("m_LocalCandidateFunds: -$1,300K", output);
        Assert.Contains("MessageBoxPopup(Clone)/m_title: Unpopular Donor", output);
        Assert.Contains("-2% National Enthusiasm Penalty", output);
        Assert.Contains("m_LocalCandidateFunds: $100K", output);
    }

    // Unspent stamina grows the candidate's stamina (12 -> 13 after four weeks) for this campaign only, not the next.
    [Fact]
    public void StaminaGainedInACampaignDoesNotCarryIntoTheNext()
    {
        string details = "click MainGameWnd.onClickButton_PlayerCandidateInfo\nwait 2\nscreen\n";
        string output = StartRun.Run(Map + Weeks(5) + details + NewGameFromTheMap + details + "quit\n");
        string[] screens = output.Split(new[] { "CandidateDetailsPopup(Clone)/m_CandidateName: Ann Able" }, System.StringSplitOptions.None);
        Assert.Equal(3, screens.Length);
        Assert.Contains("Stamina: 13", screens[1]);
        Assert.Contains("Stamina: 12", screens[2]);
    }

    [Fact]
    public void SimulationPausesAndPlaysToTheResults()
    {
        string output = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_Simulate\n" + Setup
            + "wait 300\nclick MainGameWnd.onClickButton_Pause\nwait 2\nscreen\nwait 300\nscreen\nclick MainGameWnd.onClickButton_Pause\n"
            + Results);
        string[] weeks = output.Split('\n').Where(l => l.StartsWith("Canvas/MainGameWnd/m_CurrentWeek:")).ToArray();
        // paused: the same week after 300 frames
        Assert.Equal(weeks[0], weeks[1]);
        Assert.Contains("ElectionResultsPopup(Clone)/m_headerText:", output);
        // Both players' town halls in one state and week get an icon each, and each icon is removed.
        Assert.DoesNotContain("RemovePiece with null", output);
        Assert.Contains("Canvas/TitleScreen/m_VersionString: 1.0", output);
        Assert.DoesNotContain("Exception", output);
    }
}

[Collection("InProcess")]
public class CampaignRulesTests
{
    public CampaignRulesTests()
    {
        ShippedDataTests.EnsureLoaded();
    }

    // The results go to the party with more electoral votes, whatever the popular vote; a tie has no winner.
    [Fact]
    public void WinnerIsDecidedByElectoralVotes()
    {
        var electoral = new PollingData();
        electoral[0] = 9;
        electoral[1] = 12;
        var popular = new PollingData();
        popular[0] = 600;
        popular[1] = 400;
        Assert.Equal(1, electoral.GetMajorityParty());
        Assert.Equal(0, popular.GetMajorityParty());
        electoral[0] = 12;
        Assert.Equal((int)Polling.PollingType.MAX_POLLING_TYPES, electoral.GetMajorityParty());
        // a tie between two smaller shares does not hide a larger third one
        electoral[2] = 13;
        Assert.Equal(2, electoral.GetMajorityParty());
    }

    // Independents are shared out by the two parties' ratio plus a third each; the three still make 100.
    [Fact]
    public void PollingPercentagesShareOutIndependents()
    {
        var poll = new PollingData();
        poll[0] = 45;
        poll[1] = 35;
        poll[2] = 20;
        poll.EvenOutData();
        Assert.Equal(new[] { 53f, 42f, 5f }, new[] { poll[0], poll[1], poll[2] });
        // with no party share there is no ratio to share by, and the poll stays as it is
        poll[0] = 0;
        poll[1] = 0;
        poll[2] = 100;
        poll.EvenOutData();
        Assert.Equal(new[] { 0f, 0f, 100f }, new[] { poll[0], poll[1], poll[2] });
    }

    // The quarterly checks read the week's stored national poll (already evened out) and leave it as it is.
    [Fact]
    public void QuarterlyChecksLeaveTheStoredWeeklyPoll()
    {
        World world = World.g_World ?? new UnityEngine.GameObject("World").AddComponent<World>();
        FieldInfo field = typeof(World).GetField("m_WeeklyPollingData", BindingFlags.Instance | BindingFlags.NonPublic);
        object saved = field.GetValue(world);
        int week = world.GetCurrentWeek();
        try
        {
            var poll = new PollingData();
            poll[0] = 45;
            poll[1] = 44;
            poll[2] = 11;
            var weekly = new PollingData[200];
            weekly[3] = poll;
            field.SetValue(world, weekly);
            world.SetCurrentWeek(3);
            Assert.True(world.IsDeadHeat());
            Assert.True(world.IsDeadHeat());
            Assert.Equal(new[] { 45f, 44f, 11f }, new[] { poll[0], poll[1], poll[2] });
        }
        finally
        {
            field.SetValue(world, saved);
            world.SetCurrentWeek(week);
        }
    }
}
