/*
 * Opens each information screen from the map of a new game and checks the printed widgets. OnMap
 * builds the shared start: it chooses the party, clicks Next three times, closes the opening
 * report and help popups, then runs the test's own script and quits. The party defaults to 0, and
 * only the state details test passes 1. Several tests split the output at a marker that recurs, so
 * each piece can be checked on its own in print order.
 */
using Xunit;

// The information screens, opened from the map of a new game (party 0: Ann Able against Bob Baker on the Mini map).
public class InfoScreenTests
{
    static string OnMap(string script, int party = 0)
    {
        return StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n" +
            "click NewGameScreenController.OnSelectParty " + party + "\nclick NewGameScreenController.OnNextButton\n" +
            "click NewGameScreenController.OnNextButton\nclick NewGameScreenController.OnNextButton\nuntil MainGameWnd\n" +
            "click QuarterlyReportPopup.onClickButton_Done\nwait 2\nclick HelpPopup.OnDoneButton\nwait 2\n" + script + "quit\n");
    }

    [Fact]
    public void PollsShowBothCandidatesAndTheTopIssues()
    {
        // Only the polls popup is opened; both candidates' panels and the issue rows come from its
        // one screen.
        string output = OnMap("click MainGameWnd.onClickButton_Polls\nwait 2\nscreen\n");
        Assert.Contains("PollsPopup(Clone)/m_CandidatePanel_Dem/m_CandidateName: Ann Able", output);
        Assert.Contains("PollsPopup(Clone)/m_CandidatePanel_Rep/m_CandidateName: Bob Baker", output);
        Assert.Contains("Poll Row(Clone)/m_Column1_Text: Economy", output);
        Assert.Contains("Poll Row(Clone)/m_Column2_Text: 100.0%", output);
    }

    [Fact]
    public void StateDetailsExplainWhyThePlayerOfTheRightPartyWins()
    {
        // Party 1 makes the player the right party's candidate, Bob Baker in Beta. Hovering the
        // why button opens the explanation popup that the screen then prints.
        string output = OnMap("click MainGameWnd.onClickButton_PlayerStateInfo\nwait 2\nclick State_Details_Stats_Panel.onMouseEnterWhyBtn\nwait 1\nscreen\n", 1);
        Assert.Contains("State Details Panel/StateName: Beta", output);
        Assert.Contains("Candidate Standing/Party Panel/Value: 50", output);
        Assert.Contains("Candidate_Panel_2/Label: Bob Baker", output);
        Assert.Contains("WhyIsCandidateWinningPopup/m_ScreenTitle: Why am I winning?", output);
    }

    [Fact]
    public void CandidateDetailsShowThePlayersCandidate()
    {
        string output = OnMap("click MainGameWnd.onClickButton_PlayerCandidateInfo\nwait 2\nscreen\n");
        Assert.Contains("CandidateDetailsPopup(Clone)/m_CandidateName: Ann Able", output);
        Assert.Contains("m_MiscStatsText: Democrat from Alpha", output);
    }

    [Fact]
    public void AssetsListFiltersOutHeadquartersAndShowsTheOpponents()
    {
        // Prints three screens: the default asset list, the list after its filter toggle is
        // switched off, and the opponent's list.
        string output = OnMap("click MainGameWnd.onClickButton_PlayerAssetsList\nwait 2\nscreen\n" +
            "click Toggle.set_isOn False\nclick AssetsPopup.onChangeFilterTolgge\nwait 1\nscreen\n" +
            "click AssetsPopup.onClick_OpponentAssetsBtn\nwait 1\nscreen\n");
        // Split at m_ExpensesValue: screens[0] is the text before its first occurrence, and
        // screens[1] and screens[2] follow the first and second ones, so the three lists are
        // checked in the order they were printed.
        string[] screens = output.Split(new[] { "m_ExpensesValue" }, System.StringSplitOptions.None);
        Assert.Contains("m_SelectedAssetName: Campaign HQ", screens[0]);
        // Once the filter is off, no headquarters row remains, while the candidate's own row
        // stays.
        Assert.DoesNotContain("m_TitleText: Campaign HQ", screens[1]);
        Assert.Contains("m_TitleText: Ann Able", screens[1]);
        Assert.Contains("m_TitleText: Bob Baker", screens[2]);
    }

    [Fact]
    public void WeeklyNewsAndTickerShowTheFundraiserAndTheFunnyNews()
    {
        // Holds a fundraiser, reads that week's news, waits for the ticker and prints, then ends
        // the turn, closes the new help popup and pages the news back one week.
        string output = OnMap("click MainGameWnd.onRightClick_Fundraiser\nwait 1\nclick MainGameWnd.onClickButton_News\nwait 2\nscreen\n" +
            "click WeeklyNewsWnd.onClickDoneBtn\nwait 22\nscreen\nclick MainGameWnd.onClickButton_NextTurn\nwait 100\n" +
            "click HelpPopup.OnDoneButton\nwait 2\nclick MainGameWnd.onClickButton_News\nwait 2\nclick WeeklyNewsWnd.onClickWeekBtn_Left\nwait 1\nscreen\n");
        Assert.Contains("NewsWrapupWnd(Clone)/m_ParagraphTitle: First Fundraiser", output);
        Assert.Contains("NewsWrapupWnd(Clone)/m_ParagraphText: Ann Able holds a first fundraiser in Alpha and raises $175K.", output);
        // The ticker headline is printed with three leading tabs, which are part of the matched
        // text.
        Assert.Contains("NewsTicker/Headline(Clone): \t\t\tFirst Fundraiser", output);
        Assert.Contains("Ann Able was seen eating pie at a diner while Bob Baker ordered a salad.", output);
        // Searched only after the last Week 2/21, so the Week 1 found here is the one reached by
        // paging back, not the first news screen.
        Assert.Contains("NewsWrapupWnd(Clone)/m_CurrentWeekText: Week 1", output.Substring(output.LastIndexOf("Week 2/21")));
    }

    [Fact]
    public void SelectedObjectPanelShowsTheHoveredStateThenTheClickedHeadquarters()
    {
        // Hovers a state and prints, then selects a game piece and prints again.
        string output = OnMap("click CState.RollOverState\nwait 1\nscreen\nclick CPMGamePiece.Select\nwait 1\nscreen\n");
        Assert.Contains("SelectedObjectPanel/m_ObjectName: Alpha", output);
        Assert.Contains("SelectedObjectPanel/m_StateInfoPanel/m_StateInfo_FundsText: $600,000K", output);
        // the headquarters' panel replaces the state's
        string hq = output.Substring(output.IndexOf("m_ObjectName: Alpha"));
        // Cut at the state's name, so only text from that point on is searched: the selected
        // piece's panel names Campaign Office and prints no state info panel.
        Assert.Contains("SelectedObjectPanel/m_ObjectName: Campaign Office", hq);
        Assert.DoesNotContain("m_StateInfoPanel", hq);
    }

    [Fact]
    public void F5OpensTheStrategyMapAndF1ClosesIt()
    {
        string output = OnMap("key F5\nwait 2\nscreen\nkey F1\nwait 2\nscreen\n");
        // Split at the independents' voter total: screens[1] follows its first occurrence and
        // screens[2] its second, so the screen after F5 and the one after F1 are checked apart.
        string[] screens = output.Split(new[] { "m_TotalVoterPercentage_I" }, System.StringSplitOptions.None);
        Assert.Contains("ElectionNightPopup(Clone)/m_title: Strategy Map", screens[1]);
        Assert.Contains("m_candidateVotes_Dem: 15", screens[1]);
        Assert.DoesNotContain("ElectionNightPopup", screens[2]);
    }

    [Fact]
    public void OptionsInGameReturnToTheTitle()
    {
        // Escape opens options; Main Menu asks first, and the title is awaited only after Yes.
        string output = OnMap("key Escape\nwait 2\nclick OptionsPopup.onClickButton_MainMenu\nwait 2\nscreen\nclick MessageBox.OnPressYes\nuntil TitleScreenWnd\nscreen\n");
        Assert.Contains("MessageBoxPopup(Clone)/m_title: Return to Title", output);
        Assert.Contains("Canvas/TitleScreen/m_VersionString: 1.0", output);
    }
}
