/*
 * Campaign actions are tested by building a command script for the player host from string pieces,
 * running it through StartRun.Run, and reading the printed screen output with regular expressions.
 * Map brings every test to the main map with the first quarterly report closed, and Travel,
 * NextWeek, StateInfo and TownHallWeek are appended after it, so their order in the script is the
 * order of play. Funds and Matches turn the printed lines into arrays, one entry per matching line
 * in print order, so each expected array also fixes how many screen commands showed that value.
 * ActionRulesTests runs in-process instead and checks the interview answer filter directly on a
 * Response.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Campaign actions from the map, as a player takes them with MainGameWnd's buttons and the popups they open.
public class ActionTests
{
    /// <summary>
    /// Picks party 0 and steps through the new-game screens three times; each until waits for the
    /// component to be active plus one frame, so its Start has run before the next click.
    /// </summary>
    const string Map = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
        + "click NewGameScreenController.OnSelectParty 0\nclick NewGameScreenController.OnNextButton\nwait 2\n"
        + "click NewGameScreenController.OnNextButton\nwait 2\nclick NewGameScreenController.OnNextButton\nuntil MainGameWnd\nwait 10\n"
        + "click QuarterlyReportPopup.onClickButton_Done\nwait 2\n";
    /// <summary>
    /// BE_Base is Beta's base on the map (the travel test reads Beta back); the 100 frames let the
    /// move play out before the next command.
    /// </summary>
    const string Travel = "click MainGameWnd.onClickButton_Travel\nclick USAMap/BE_Base/Interactable.TriggerCursorRightClick\nwait 100\n";
    /// <summary>
    /// Ends the week and gives the turn 300 frames to run before the script goes on.
    /// </summary>
    const string NextWeek = "click MainGameWnd.onClickButton_NextTurn\nwait 300\n";

    /// <summary>
    /// Each screen that shows the funds panel adds one entry, e.g. "m_LocalCandidateFunds: $2,975K"
    /// gives "$2,975K"; \S+ stops at the first space.
    /// </summary>
    static string[] Funds(string output)
    {
        return Regex.Matches(output, @"m_LocalCandidateFunds: (\S+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void TravelMovesTheCandidateForOneStaminaAnd25K()
    {
        // A single screen after the move, so exactly one funds figure: 3,000K minus 25K travel.
        string output = StartRun.Run(Map + Travel + "screen\nquit\n");
        Assert.Contains("m_StateInfo_StateName: Beta", output);
        Assert.Equal(new[] { "$2,975K" }, Funds(output));
    }

    [Fact]
    public void FundraisersRaiseMoneyUntilStaminaRunsOut()
    {
        string output = StartRun.Run(Map + "click MainGameWnd.onClickButton_Fundraiser\nuntil FundraisingPopup\n"
            + "click FundraisingPopup.onClickButton_RaiseFunds\nwait 2\nscreen\nclick FundraisingPopup.onClickButton_Cancel\n"
            + string.Concat(Enumerable.Repeat("click MainGameWnd.onRightClick_Fundraiser\n", 3)) + "wait 2\nscreen\n"
            + "click MainGameWnd.onRightClick_Fundraiser\nwait 2\nscreen\nquit\n");
        // The first fundraiser raises 175K, which takes funds from 3,000K to the 3,175K of the
        // first screen.
        Assert.Contains("m_FundsRaisedText: $175,000", output);
        // the popup shows the state's wealth as the map's state panel does
        Assert.Matches(@"m_StateInfoValue: 27%\s*/ \$600,000K", output);
        // 12 stamina: four fundraisers of 3, each 10% below the first; the fifth is refused.
        Assert.Equal(new[] { "$3,175K", "$3,594K", "$3,594K" }, Funds(output));
    }

    [Fact]
    public void SpeechOnAnIssueWithAStance()
    {
        // Entry 0 picks the first issue; the screen before giving the speech is there to print the
        // popup with that issue chosen.
        string output = StartRun.Run(Map + "click MainGameWnd.onClickButton_GiveSpeech\nuntil GiveSpeechPopup\n"
            + "click SelectAnIssueSubWnd.onEntrySelected 0\nscreen\nclick GiveSpeechPopup.onClickButton_GiveSpeech\nwait 5\nscreen\nquit\n");
        Assert.Contains("GiveSpeechStage/m_subtextMesh: Favors", output);
        Assert.Contains("GiveSpeechStage/m_topicMesh: Economy!", output);
        Assert.Contains("Early Speech", output);
        // A method that throws during a click is logged rather than ending the script, so this
        // check is what catches such a failure if it is printed.
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void NationalAdIsCharged()
    {
        // Entry 1 picks the second issue, the one the funds check below charges 450K for: 3,000K
        // before, 2,550K after.
        string output = StartRun.Run(Map + "click MainGameWnd.onClickButton_CreateAd\nuntil CreateAdPopup\n"
            + "click SelectAnIssueSubWnd.onEntrySelected 1\nscreen\nclick CreateAdPopup.onClickButton_CreateAd\nwait 5\nscreen\nquit\n");
        Assert.Contains("StaminaMoneyCost_Panel/MoneyValue: ¤450,000", output);
        Assert.Contains("First Ads in Alpha", output);
        Assert.Equal(new[] { "$3,000K", "$2,550K" }, Funds(output));
    }

    [Fact]
    public void BuildHQThenUpgradeToLevelThreeAndNoFurther()
    {
        // Build and first upgrade happen in the same week, the second upgrade after NextWeek, then
        // the right-click tries one more; each step has its own screen.
        string output = StartRun.Run(Map + Travel + "click MainGameWnd.onClickButton_BuildHQ\nuntil BuildHQPopup\n"
            + "click BuildHQPopup.onClickButton_BuildHQ\nwait 5\nclick MainGameWnd.onClickButton_BuildHQ\nuntil UpgradeHQPopup\n"
            + "click UpgradeHQPopup.OnClickButton_UpgradeHQ\nwait 5\nscreen\n" + NextWeek
            + "click MainGameWnd.onClickButton_BuildHQ\nuntil UpgradeHQPopup\nclick UpgradeHQPopup.OnClickButton_UpgradeHQ\nwait 5\nscreen\n"
            + "click MainGameWnd.onRightClick_BuildHQ\nwait 5\nscreen\nquit\n");
        Assert.Contains("New Office in Beta", output);
        Assert.Contains("Office Grows in Beta", output);
        Assert.Contains("Campaign Center in Beta", output);
        // Three screens print funds here: after the first upgrade, after the second, and after the
        // refused third.
        string[] funds = Funds(output);
        // 2,975 - 100 - 250; level 3 refuses another upgrade.
        Assert.Equal("$2,625K", funds[0]);
        Assert.Equal(funds[1], funds[2]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void HiredCheerleaderRaisesEnthusiasmAndAnUnaffordableHireIsRefused()
    {
        // {0} is filled with the operative's index by string.Format; the screens before and after
        // the hire show the chosen operative and the result.
        string hire = "click MainGameWnd.onClickButtonHireOperatives\nuntil HireOperativePopup\n"
            + "click HireOperativePopup.OnClickButton_ChooseOperative {0}\nscreen\nclick HireOperativePopup.onClickButton_Hire\nwait 5\nscreen\n";
        // Funds are printed on every screen, so the later check keeps only changes from the
        // previous entry: 3,000 - 1,130 = 1,870, +10 weekly income = 1,880, - 1,060 = 820, +10 =
        // 830, and the 990K hire is refused so nothing follows.
        string output = StartRun.Run(Map + "screen\n" + string.Format(hire, 1) + NextWeek + "screen\n" + string.Format(hire, 2) + NextWeek
            + string.Format(hire, 3) + "quit\n");
        Assert.Contains("m_OperativeName_Text: Cheerleader", output);
        string[] enthusiasm = Regex.Matches(output, @"m_StateInfo_EnthusiasmText: Enthusiasm: (\S+)%").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        // The fourth screen is the one after NextWeek: enthusiasm stays 27.2 at the hire itself
        // and reads 36.0 a week later.
        Assert.Equal(new[] { "27.2", "27.2", "27.2", "36.0" }, enthusiasm.Take(4));
        // cheerleader 1,130K, smear merchant 1,060K, then a spin doctor for 990K with 830K is refused
        Assert.Equal(new[] { "$3,000K", "$1,870K", "$1,880K", "$820K", "$830K" }, Funds(output).Where((f, i) => i == 0 || f != Funds(output)[i - 1]));
    }

    [Fact]
    public void RunningMateIsChosenAtMidCampaignAndGivesSpeeches()
    {
        // After ten weeks the running-mate choice is open; the new-game controller's Next button
        // confirms it, then two more weeks show the mate's speeches.
        string output = StartRun.Run(Map + string.Concat(Enumerable.Repeat(NextWeek, 10)) + "screen\n"
            + "click NewGameScreenController.OnNextButton\nwait 20\nscreen\n" + NextWeek + "screen\n" + NextWeek + "screen\nquit\n");
        Assert.Contains("m_headerText: Select Your Running Mate", output);
        Assert.Contains("m_sidebarCandidateName: Cora Cole", output);
        Assert.Contains("Speech in Gamma", output);
        // the opponent buys an ideology on its turns, and a random event comes at week 12
        Assert.Contains("IdeologyPurchasedPopup(Clone)/m_TitleText: Bob Baker adopts an ideology", output);
        Assert.Contains("m_SpecialEvent_TitleText: A Generous Donor", output);
    }

    /// <summary>
    /// Opens the player's state details, prints them and closes the popup again, so it can be
    /// appended several times.
    /// </summary>
    const string StateInfo = "click MainGameWnd.onClickButton_PlayerStateInfo\nwait 2\nscreen\nclick StateDetailsPopup.onClickButton_Done\n";
    /// <summary>
    /// Steps the interview on by one line of dialogue; the counts of Advance between answers follow
    /// the interview's script.
    /// </summary>
    const string Advance = "click InterviewWnd.AdvanceInterview\n";

    /// <summary>
    /// Returns the first captured group of every match, in output order.
    /// </summary>
    static string[] Matches(string output, string pattern)
    {
        return Regex.Matches(output, pattern).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void InterviewAnswersAreAppliedOnceToThePlayer()
    {
        // The first answer to each question, whichever comes first: "Cut taxes" and "Cover everyone".
        string answer = "screen\nclick InterviewWnd.OnClickOption 0\nclick InterviewWnd.SubmitResponse\n";
        // The state-info screen after eight weeks brings up the interview offer; accepting it and
        // waiting for InterviewWnd starts the interview.
        string output = StartRun.Run(Map + string.Concat(Enumerable.Repeat(NextWeek, 8)) + StateInfo
            + "click MessageBox.OnPressYes\nuntil InterviewWnd\n" + Advance + Advance + Advance + answer
            + Advance + Advance + answer + Advance + Advance + "wait 5\n" + StateInfo + "quit\n");
        Assert.Contains("m_message: News Tonight wants to interview you. Will you go?", output);
        Assert.Contains("m_InterviewerText: How will you create jobs?", output);
        Assert.Contains("m_InterviewerText: What will you do about health care?", output);
        Assert.Matches(@"m_HeaderText: Ann Able \w+ on News Tonight", output);
        // Economy and health care, Ann Able then Bob Baker: the answers move her (a Democrat) by -10 and +10, once;
        // his stances stay.
        string[] scores = Matches(output, @"Candidate Stance/Score: (-?\d+)");
        Assert.Equal(new[] { "-8", "30", "6", "-2" }, scores.Take(4));
        // Skip(10) jumps past the ten scores printed by the first StateInfo screen to the one
        // after the interview: -8 to -18 and 6 to 16, the other two unchanged.
        Assert.Equal(new[] { "-18", "30", "16", "-2" }, scores.Skip(10).Take(4));
    }

    /// <summary>
    /// Waits only 3 frames after ending the week, so the travel to Beta is clicked early in the new
    /// week.
    /// </summary>
    const string TownHallWeek = "click MainGameWnd.onClickButton_NextTurn\nwait 3\n"
        + "click MainGameWnd.onClickButton_Travel\nclick USAMap/BE_Base/Interactable.TriggerCursorRightClick\nwait 100\n";

    [Fact]
    public void TownHallGivesIdeologyPoints()
    {
        string output = StartRun.Run(Map + TownHallWeek + "screen\n"
            + "click MainGameWnd.onClickButton_Travel\nclick USAMap/GA_Base/Interactable.TriggerCursorRightClick\nwait 100\nscreen\nquit\n");
        Assert.Contains("(PopTut_TownHall)", output);
        // The first screen, after reaching Beta, shows 0 points; the second, after the trip to
        // GA_Base, shows 4.
        Assert.Equal(new[] { "0", "4" }, Matches(output, @"Ideology Points:\s+(\d+)"));
    }

    [Fact]
    public void PoliticalOpportunityOnArrival()
    {
        // The week-2 fair is in Alpha, where the opponent heads 1.5 s into its turn: leave for Beta, then come back
        // as soon as the week turns.
        string output = StartRun.Run(Map + Travel + "wait 100\nscreen\nclick MainGameWnd.onClickButton_NextTurn\n"
            + "click MainGameWnd.onClickButton_Travel\nclick USAMap/AL_Base/Interactable.TriggerCursorRightClick\nuntil MessageBox\nscreen\nquit\n");
        // Funds: 3,000 - 25 = 2,975, then 2,975 - 25 + 10 + 20 = 2,980 after the return.
        Assert.Contains("m_message: Ann Able shakes hands at the county fair in Alpha.", output);
        // travel 25K each, the week's 10K income, the fair's +20K
        Assert.Equal(new[] { "$2,975K", "$2,980K" }, Funds(output));
    }

    [Fact]
    public void IdeologyPurchaseAppliesItsEffectsOnce()
    {
        // Selects the first node, buys it, tries to buy it again, then closes the popup; each step
        // prints a screen.
        string output = StartRun.Run(Map + TownHallWeek
            + "click MainGameWnd.onClickButton_Travel\nclick USAMap/GA_Base/Interactable.TriggerCursorRightClick\nwait 100\n"
            + "click MainGameWnd.onClickButtonIdeologyTree\nuntil IdeologyPopup\nclick IdeologyNodeEntry.onClickEntry\nscreen\n"
            + "click IdeologyPopup.onClickPurchaseBtn\nwait 5\nscreen\nclick IdeologyPopup.onClickPurchaseBtn\nwait 5\nscreen\n"
            + "click IdeologyPopup.onClickDoneBtn\nwait 2\nscreen\nquit\n");
        string careNode = "IdeologyNodeEntry(Clone)/m_Icon: (Icon_Care)";
        // "Care for All" needs "Growth First": its node is hidden on the first screen, shown once that is bought.
        Assert.Contains("m_SelectedNode_Name: Growth First", output);
        // The care node shows on two of the three screens: after the purchase and after the
        // refused second purchase.
        Assert.Equal(2, Regex.Matches(output, Regex.Escape(careNode)).Count);
        // 4 points, Growth First costs 1; buying it again is refused.
        Assert.Equal(new[] { "4", "3", "3" }, Matches(output, @"m_YourIdeologyPts: (\d+)"));
        // The last Ideology Points line, printed after the popup closes, shows the spent point.
        Assert.EndsWith("3", Matches(output, @"Ideology Points:\s+(\d+)").Last());
    }

    [Fact]
    public void SpinDoctorIntimidatorAndAFixerThatRemovesAnOpponentsOperative()
    {
        // Same hire steps as the cheerleader test, but no screen after the hire; the StateInfo
        // that follows prints instead.
        string hire = "click MainGameWnd.onClickButtonHireOperatives\nuntil HireOperativePopup\n"
            + "click HireOperativePopup.OnClickButton_ChooseOperative {0}\nscreen\nclick HireOperativePopup.onClickButton_Hire\nwait 5\n";
        string output = StartRun.Run(Map + StateInfo + string.Format(hire, 3) + StateInfo + NextWeek + string.Format(hire, 4) + StateInfo
            + string.Concat(Enumerable.Repeat(NextWeek, 9)) + "click NewGameScreenController.OnNextButton\nwait 20\n" + NextWeek
            + string.Format(hire, 0) + "screen\nclick MainGameWnd.onClickButton_UnplantedFixer\n"
            + "click USAMap/GA_Base/Interactable.TriggerCursorRightClick\nwait 100\nclick MainGameWnd.onClickButton_PlayerAssetsList\nwait 2\nscreen\nquit\n");
        Assert.Contains("m_OperativeName_Text: Spin Doctor", output);
        Assert.Contains("m_OperativeName_Text: Intimidator", output);
        // The spin doctor raises the Democrat's share in Alpha at once.
        Assert.Equal(new[] { "52", "55" }, Matches(output, @"Party Panel/Value: (\d+)").Where((v, i) => i % 3 == 0).Take(2));
        // The unplanted fixer is counted before it is placed with the click on GA_Base.
        Assert.Contains("UnplantedOperative/Count: 1", output);
        // Planted in Gamma, the fixer removes the spin doctor the opponent hired there in week 12 and leaves with it.
        string[] titles = Matches(output.Substring(output.IndexOf("AssetsPopup(Clone)")), @"AssetListEntry\(Clone\)/m_TitleText: (\w+)");
        Assert.Contains("SpinDoctor", titles);
        Assert.Contains("Intimidator", titles);
        Assert.DoesNotContain("Fixer", titles);
        // Distinct drops repeated figures before picking the three balances the hires leave.
        Assert.Equal(new[] { "$1,870K", "$820K", "$460K" }, Funds(output).Distinct().Where(f => f == "$1,870K" || f == "$820K" || f == "$460K"));
    }
}

[Collection("InProcess")]
public class ActionRulesTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so the shipped data is ensured before each one.
    /// </summary>
    public ActionRulesTests()
    {
        ShippedDataTests.EnsureLoaded();
    }

    // An interview answer is offered only when the candidate's attribute is within the answer's bounds (both inclusive);
    // with no upper bound, or an upper bound below the lower one, it is always offered.
    [Fact]
    public void InterviewAnswersAreFilteredByAttributeBounds()
    {
        // Empty bound lists: no bound for any attribute, so any value is offered.
        var response = new Response { m_RequiredAttriuteMins = new List<ResponseAttributeRequirement>(),
            m_RequiredAttriuteMaxs = new List<ResponseAttributeRequirement>() };
        Assert.True(response.HasAttributeInRange("Intelligence", 9));
        response.m_RequiredAttriuteMins.Add(new ResponseAttributeRequirement { m_id = "Intelligence", m_data = 3 });
        response.m_RequiredAttriuteMaxs.Add(new ResponseAttributeRequirement { m_id = "Intelligence", m_data = 7 });
        // Bounds 3 to 7: 2 and 8 fall outside, 3 and 7 are inside because both ends count.
        Assert.Equal(new[] { false, true, true, false }, new float[] { 2, 3, 7, 8 }.Select(v => response.HasAttributeInRange("Intelligence", v)));
        Assert.True(response.HasAttributeInRange("Charisma", 0));
        // Changes the bound already in the list, making the upper bound 2 lower than the lower
        // bound 3.
        response.m_RequiredAttriuteMaxs[0].m_data = 2;
        Assert.True(response.HasAttributeInRange("Intelligence", 9));
    }
}
