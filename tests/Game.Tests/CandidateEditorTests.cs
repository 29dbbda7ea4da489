/*
 * Drives the custom candidate editor through scripted runs of the game, then checks both the
 * printed screens and the candidate files left in the run's user folder. Seed writes a ready-made
 * custom candidate into a fresh folder: a data file, plus a look file built from the shipped
 * template. ToRightList walks from the title to the right party's candidate list, where that
 * seeded candidate is the selected row. Each test builds one script, runs it against its own
 * folder and asserts through the shared Editor and ListRow prefixes, so a changed widget path is
 * fixed in one place.
 */
using System.IO;
using System.Linq;
using Xunit;

// The custom candidate editor from the new-game screen, through its own handlers.
public class CandidateEditorTests
{
    /// <summary>
    /// Path prefix of the editor's widgets in the printed screens; the script clicks use the same
    /// prefix to reach its input fields, dropdown and spinners.
    /// </summary>
    const string Editor = "Canvas/CustomCandidateScreen/";
    /// <summary>
    /// Printed form of a name row in the new-game screen's candidate list; asserting on it with a
    /// full name tells whether that candidate is listed.
    /// </summary>
    const string ListRow = "CandidateList/m_entryParent/Row(Clone)/CandidateName: ";

    // To the right party's candidate list, where the seeded Abe Doe sorts first and so is selected.
    const string ToRightList = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
        + "click NewGameScreenController.OnSelectParty 1\nclick NewGameScreenController.OnNextButton\n";

    // A custom candidate as the editor saves it: the template's stats and look with long hair, on the right party.
    static string Seed()
    {
        // Each seed gets its own folder, so tests that rename or delete the candidate never touch
        // another test's files.
        string user = StartRun.NewFolder();
        // CreateDirectory returns the folder's info whether or not it already existed, so FullName
        // is the Candidates path in either case.
        string dir = Directory.CreateDirectory(Path.Combine(user, "Candidates")).FullName;
        // The file name, InternalName and Config all use the same AbeDoe_1 name that the look file
        // below is given. PoliticalParty 1 puts the candidate on the list that OnSelectParty 1
        // reaches in ToRightList.
        File.WriteAllText(Path.Combine(dir, "AbeDoe_1.xml"), "<?xml version=\"1.0\"?>\n<Candidate FileVersion=\"1\" InternalName=\"AbeDoe_1\">"
            + "<FirstName>Abe</FirstName><LastName>Doe</LastName><Description /><ElectionHistory /><Config>AbeDoe_1</Config>"
            + "<IdeologyTree>Reformer</IdeologyTree><FundRaisingAbility>5</FundRaisingAbility><Gender>0</Gender><Stamina>12</Stamina>"
            + "<PoliticalParty>1</PoliticalParty><HomeState>1</HomeState><Money>3000</Money><PortraitSprite>Portrait_Custom</PortraitSprite>"
            + "<IsCustom>true</IsCustom><IsGuest>false</IsGuest><Intelligence>3</Intelligence><Charisma>4</Charisma><MediaBias>3</MediaBias>"
            + "<MinorityAppeal>3</MinorityAppeal><Experience>4</Experience><StartingMoney>1</StartingMoney><IssueStanceMap /></Candidate>");
        // The look is copied from the shipped template in the game's assets rather than written by
        // hand, so it keeps every part the template has.
        string template = File.ReadAllText(Path.Combine(StartRun.Assets(), "Data/Configs/TemplateBobblehead.candidatecfgxml"));
        // Three text replacements turn the template into this candidate's look: the quoted
        // template name becomes AbeDoe_1, the template flag is cleared, and Hair_01 becomes
        // Hair_02. SavedCandidateIsLoadedAtStartWithItsLook later reads Hair_02 back as Long Hair.
        File.WriteAllText(Path.Combine(dir, "AbeDoe_1.candidatecfgxml"), template.Replace("\"TemplateBobblehead\"", "\"AbeDoe_1\"")
            .Replace("<IsTemplate>true", "<IsTemplate>false").Replace("Hair_01", "Hair_02"));
        // The caller hands this folder to StartRun.Run, and may read the Candidates files in it
        // after the run.
        return user;
    }

    /// <summary>
    /// Each name or state change sets the control's value first and then calls the editor's handler
    /// for that control. The script then makes one charisma raise, a hair change and a red edit on
    /// the colour picker opened with index 4.
    /// </summary>
    [Fact]
    public void CreatedCandidateIsSavedListedAndKeepsItsLook()
    {
        // A fresh folder, read after the run to find the look file the editor saved.
        string user = StartRun.NewFolder();
        string output = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
            + "click NewGameScreenController.OnNextButton\nclick NewGameScreenController.OnCustomCandidateButton\n"
            + "click " + Editor + "m_firstNameValue/InputField.set_text Jane\nclick CustomCandiateScreenController.OnEnterFirstName Jane\n"
            + "click " + Editor + "m_lastNameValue/InputField.set_text Doe\nclick CustomCandiateScreenController.OnEnterLastName Doe\n"
            + "click " + Editor + "m_statesDropdown/Dropdown.set_value 1\nclick CustomCandiateScreenController.OnStateDropdown\n"
            + "click " + Editor + "m_charismaSpinner/SpinnerControl.OnNextValue\n"
            + "click CustomCandiateScreenController.OnClickCustomizeBobblehead\nclick " + Editor + "Parts/Hair/SpinnerControl.OnNextValue\n"
            + "click CustomCandiateScreenController.OnOpenColorPicker 4\nclick " + Editor + "ColorPicker/m_redInput/InputField.set_text 200\n"
            + "click ColorPickerControl.OnInputChanged 0\nclick ColorPickerControl.OnDonePressed\n"
            + "screen\nclick NewGameScreenController.OnNextButton\nscreen\nquit\n", user);
        // Only one raise was made, so nine points left means the editor starts with ten;
        // SpentBudgetDisablesEveryRaise reaches zero after ten raises, which agrees.
        Assert.Contains(Editor + "m_statPointsLeftValue: 9", output);
        Assert.Contains(ListRow + "Jane Doe", output);
        // The state dropdown was set to value 1, which the new-game screen prints as Beta.
        Assert.Contains("Canvas/NewGameScreen/m_statsCandidateState: Beta", output);
        // Single fails if no file or more than one file matches, so the editor must write exactly
        // one look file whose name starts with JaneDoe_; the part after the underscore is left
        // open.
        string config = File.ReadAllText(Directory.GetFiles(Path.Combine(user, "Candidates"), "JaneDoe_*.candidatecfgxml").Single());
        Assert.Contains(">Hair_02</HairStyle>", config);
        // Only R was typed into the picker, as 200; G and B are checked at 40 and 80.
        Assert.Contains("<Material R=\"200\" G=\"40\" B=\"80\">Jacket</Material>", config);
        Assert.DoesNotContain("Exception", output);
    }

    /// <summary>
    /// Spends the budget as four stamina raises and five intelligence raises, prints a screen with
    /// one point left, then spends the last point on charisma and prints again.
    /// </summary>
    [Fact]
    public void SpentBudgetDisablesEveryRaise()
    {
        // The {0} in this format string is the spinner's stat name, so one template yields the
        // raise click for any stat.
        string raise = "click " + Editor + "m_{0}Spinner/SpinnerControl.OnNextValue\n";
        string output = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n"
            + "click NewGameScreenController.OnNextButton\nclick NewGameScreenController.OnCustomCandidateButton\n"
            + string.Concat(Enumerable.Repeat(string.Format(raise, "stamina"), 4).Concat(Enumerable.Repeat(string.Format(raise, "intelligence"), 5)))
            + "screen\n" + string.Format(raise, "charisma") + "screen\nquit\n", StartRun.NewFolder());
        // Splits the output where one point is left: no right button printed before that point may
        // be disabled, while text after it must show a disabled one.
        int oneLeft = output.IndexOf(Editor + "m_statPointsLeftValue: 1");
        Assert.DoesNotContain("m_rightButton: {disabled}", output.Substring(0, oneLeft));
        Assert.Contains(Editor + "m_statPointsLeftValue: 0", output);
        // Experience was never raised, yet its right button is disabled once the points reach
        // zero.
        Assert.Contains(Editor + "m_experienceSpinner/m_rightButton: {disabled}", output.Substring(oneLeft));
    }

    /// <summary>
    /// Starts on the seeded folder, so the candidate list is read from files on disk; opening the
    /// look panel then prints the seeded Hair_02 as Long Hair.
    /// </summary>
    [Fact]
    public void SavedCandidateIsLoadedAtStartWithItsLook()
    {
        string output = StartRun.Run(ToRightList + "screen\nclick NewGameScreenController.OnEditCustomCandidateButton\n"
            + "click CustomCandiateScreenController.OnClickCustomizeBobblehead\nscreen\nquit\n", Seed());
        Assert.Contains(ListRow + "Abe Doe", output);
        Assert.Contains(Editor + "Parts/Hair/m_label: Long Hair", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void EditedCandidateIsSavedUnderItsOwnFile()
    {
        // The seeded folder is read again after the run to check where the edit was written.
        string user = Seed();
        string output = StartRun.Run(ToRightList + "click NewGameScreenController.OnEditCustomCandidateButton\n"
            + "click " + Editor + "m_firstNameValue/InputField.set_text Janet\nclick CustomCandiateScreenController.OnEnterFirstName Janet\n"
            + "click NewGameScreenController.OnNextButton\nscreen\nquit\n", user);
        // Janet replaces Abe in the list rather than appearing as a second row.
        Assert.Contains(ListRow + "Janet Doe", output);
        Assert.DoesNotContain(ListRow + "Abe Doe", output);
        // The first name changed, yet the data is written to AbeDoe_1.xml: an edited candidate
        // stays in the file it was loaded from instead of one named after its new name.
        Assert.Contains("<FirstName>Janet</FirstName>", File.ReadAllText(Path.Combine(user, "Candidates", "AbeDoe_1.xml")));
    }

    /// <summary>
    /// Deleting takes two clicks, the delete button and then its confirmation; both the list row
    /// and the data file must be gone afterwards.
    /// </summary>
    [Fact]
    public void DeletedCandidateLeavesTheListAndTheFolder()
    {
        string user = Seed();
        string output = StartRun.Run(ToRightList + "click NewGameScreenController.OnDeleteCustomCandidateButton\n"
            + "click NewGameScreenController.OnConfirmDeleteCustomCandidateButton\nscreen\nquit\n", user);
        // With Abe Doe gone, Bob Baker's row is still printed, so the list is rebuilt with the
        // party's other candidates rather than left empty.
        Assert.Contains(ListRow + "Bob Baker", output);
        Assert.DoesNotContain(ListRow + "Abe Doe", output);
        // Only the data file is checked; the look file AbeDoe_1.candidatecfgxml is not asserted
        // either way.
        Assert.False(File.Exists(Path.Combine(user, "Candidates", "AbeDoe_1.xml")));
    }
}
