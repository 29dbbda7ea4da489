/*
 * Runs scripted sessions for saving, loading, deleting, options, help, credits, tutorial, debug
 * keys and quitting, and checks the printed screens and the files left in the user folder. The
 * last two tests call the save code in this process. NewGame, OpenSaves, StateInfo and LoadFirst
 * are script pieces the tests join, so a run reads as new game, open saves, save or load, look.
 * Funds is the printed funds prefix; IndexOf on it orders what happened before and after a load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Save, load, delete, options, help, credits, tutorial, debug keys and quitting, run from the start; and the rules
// they rest on (the save file, its header and version, the options file).
[Collection("InProcess")]
public class SaveLoadTests
{
    /// <summary>
    /// Picks party 0 and the first candidate on both candidate screens, waits for the map and
    /// closes the opening report. The help popup is left open, so most tests close it next.
    /// </summary>
    const string NewGame = "until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_PlayGame\nuntil NewGameScreenController\n" +
        "click NewGameScreenController.OnSelectParty 0\nclick NewGameScreenController.OnNextButton\n" +
        "click NewGameScreenController.OnSelectCandidate 0\nclick NewGameScreenController.OnNextButton\n" +
        "click NewGameScreenController.OnSelectCandidate 0\nclick NewGameScreenController.OnNextButton\n" +
        "until MainGameWnd\nwait 2\nclick QuarterlyReportPopup.onClickButton_Done\n";
    /// <summary>
    /// Opens options and then the save/load popup from the map, ready for a name or a list entry.
    /// </summary>
    const string OpenSaves = "click MainGameWnd.onClickButton_Options\nclick OptionsPopup.onClickButton_SaveLoad\n";
    const string Funds = "Canvas/MainGameWnd/m_LocalCandidateFunds: ";

    public SaveLoadTests()
    {
        ShippedDataTests.EnsureLoaded();
    }

    /// <summary>
    /// The options file sits under Data in the user folder; the debug keys test writes it there
    /// before its run, so that run starts with those options.
    /// </summary>
    static string PrefsFile(string userDir) => Path.Combine(userDir, "Data\\Prefs.dat");

    [Fact]
    public void OptionsAreSavedInTheUserFolderAndAppliedAtTheNextStart()
    {
        string user = StartRun.NewFolder();
        // First run: switch the Toggle off, set the Slider to 0.25 and leave with Back. The second
        // run, on the same folder, only opens options and prints them, and these show up as
        // fullscreen and music.
        string first = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_Options\nclick Toggle.set_isOn False\n" +
            "click Slider.set_value 0.25\nclick OptionsPopup.onClickButton_Back\nquit\n", user);
        Assert.True(File.Exists(PrefsFile(user)));
        string next = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_Options\nscreen\nquit\n", user);
        Assert.Contains("OptionsPopup(Clone)/m_Toggle_Fullscreen: [ ]", next);
        Assert.Contains("OptionsPopup(Clone)/m_MusicSlider: 0.25", next);
        // The resolution was not touched in the first run; the second run shows this value.
        Assert.Contains("OptionsPopup(Clone)/m_ResolutionsDropdown: <1920 x 1080>", next);
    }

    [Fact]
    public void CreditsTutorialAndQuitFromTheTitle()
    {
        // Credits, the tutorial's first two slides, back to the title, then exit; a screen step is
        // left after the exit on purpose.
        string output = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_Credits\nscreen\n" +
            "click CreditsController.OnPressDone\nclick TitleScreenWnd.onClickButton_HowToPlay\nscreen\n" +
            "click TutorialPopup.onClickButton_NextButton\nscreen\nclick TutorialPopup.onClickButton_Back\n" +
            "click TitleScreenWnd.onClickButton_ExitGame\nscreen\n");
        Assert.Contains("Text Row(Clone): Thank you for playing!", output);
        Assert.Contains("TutorialPopup(Clone)/m_imageDisplay: (Tutorial_Slide_1)", output);
        Assert.Contains("TutorialPopup(Clone)/m_imageDisplay: (Tutorial_Slide_2)", output);
        // The run ends at the quit: the screen after it is never printed.
        Assert.Equal(3, output.Split(new[] { "m_VersionString: 1.0" }, StringSplitOptions.None).Length - 1);
    }

    [Fact]
    public void SaveOverwriteLoadInGameAndReturnToTitle()
    {
        // Saves as Camp, holds a fundraiser, saves over Camp after the prompt, holds a second
        // fundraiser, then loads Camp and leaves for the title.
        string output = StartRun.Run(NewGame + "click HelpPopup.OnDoneButton\n" + OpenSaves +
            "click InputField.set_text Camp\nclick LoadGamePopup.onClickButton_Save\nclick MainGameWnd.onRightClick_Fundraiser\nwait 2\n" +
            "click OptionsPopup.onClickButton_SaveLoad\nclick ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Save\n" +
            "screen\nclick MessageBox.OnPressYes\nclick MainGameWnd.onRightClick_Fundraiser\nwait 2\nscreen\n" +
            "click OptionsPopup.onClickButton_SaveLoad\nclick ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Load\n" +
            "until MainGameWnd\nscreen\nclick MainGameWnd.onClickButton_Options\nclick OptionsPopup.onClickButton_MainMenu\nscreen\n" +
            "click MessageBox.OnPressYes\nuntil TitleScreenWnd\nscreen\nquit\n");
        Assert.Contains("MessageBoxPopup(Clone)/m_message: Do you wish to overwrite this existing save file?", output);
        // $3,332K is printed after the second fundraiser, before the load. The $3,175K after it is
        // the amount after one fundraiser, which only the overwriting save holds, so the load
        // restored the second save rather than the first.
        int saved = output.IndexOf(Funds + "$3,332K");
        Assert.True(saved > 0);
        Assert.True(output.IndexOf(Funds + "$3,175K", saved) > saved);
        // the loaded game is built on the newly loaded map, so its report popup stays
        Assert.True(output.IndexOf("QuarterlyReportPopup(Clone)/m_HeadlineText", saved) > saved);
        Assert.Contains("MessageBoxPopup(Clone)/m_title: Return to Title", output);
        // Searched from the Return to Title prompt onward, so the title's version line counts only
        // if printed after confirming.
        Assert.True(output.IndexOf("Canvas/TitleScreen/m_VersionString: 1.0", output.IndexOf("m_title: Return to Title")) > 0);
        // a name that differs from a save's only in letter case names the same file where case is ignored
        output = StartRun.Run(NewGame + "click HelpPopup.OnDoneButton\n" + OpenSaves + "click InputField.set_text Camp\n" +
            "click LoadGamePopup.onClickButton_Save\nclick OptionsPopup.onClickButton_SaveLoad\nclick InputField.set_text camp\n" +
            "click LoadGamePopup.OnSaveTextChanged\nclick LoadGamePopup.onClickButton_Save\nscreen\nquit\n");
        // Saving as camp when Camp exists must also ask to overwrite; OnSaveTextChanged is called
        // after set_text so the popup takes in the new name.
        Assert.Contains("MessageBoxPopup(Clone)/m_message: Do you wish to overwrite this existing save file?", output);
    }

    [Fact]
    public void LoadFromTheTitleRefusesANonSaveAndDeletes()
    {
        // One folder is shared by three runs: a save, a load, then a delete.
        string user = StartRun.NewFolder();
        StartRun.Run(NewGame + "click HelpPopup.OnDoneButton\nclick MainGameWnd.onRightClick_Fundraiser\nwait 2\n" + OpenSaves +
            "click InputField.set_text Camp\nclick LoadGamePopup.onClickButton_Save\nquit\n", user);
        // Beside the real save go a file without a save extension and a .PMSAVE file whose content
        // is plain text.
        File.WriteAllText(Path.Combine(user, "Saves", "notes.txt"), "not a save");
        File.WriteAllText(Path.Combine(user, "Saves", "Old.PMSAVE"), "not a save");
        // The older write time places Old at entry 1 below Camp at entry 0, which the selections
        // below rely on.
        File.SetLastWriteTimeUtc(Path.Combine(user, "Saves", "Old.PMSAVE"), new DateTime(2020, 1, 1));
        string load = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_LoadGame\nscreen\n" +
            "click ListboxManager.SelectEntry 1 True\nclick LoadGamePopup.onClickButton_Load\nwait 2\nscreen\n" +
            "click ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Load\nuntil MainGameWnd\nscreen\nquit\n", user);
        // Both saves are listed by name; the .txt file is not listed at all.
        Assert.Contains("m_saveNameText: Camp", load);
        Assert.Contains("m_saveNameText: Old", load);
        Assert.DoesNotContain("notes", load);
        // Loading Old fails with a SerializationException, and the popup stays open with Old still
        // selected.
        Assert.Contains("SerializationException", load);
        Assert.Contains("LoadGamePopup(Clone)/m_saveFileName: [Old]", load);
        // Entry 0, Camp, then loads with the funds left after one fundraiser.
        Assert.Contains(Funds + "$3,175K", load);
        string delete = StartRun.Run("until TitleScreenWnd\nclick TitleScreenWnd.onClickButton_LoadGame\n" +
            "click ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Delete\nscreen\nclick MessageBox.OnPressYes\nquit\n", user);
        Assert.Contains("MessageBoxPopup(Clone)/m_message: Do you wish to delete the save Camp?", delete);
        // The real save is Camp.PM20SAVE; after Yes it is gone from the Saves folder.
        Assert.False(File.Exists(Path.Combine(user, "Saves", "Camp.PM20SAVE")));
    }

    [Fact]
    public void HelpPopupDontShowAgainKeepsItHidden()
    {
        // Ticks the option on the first help popup, saves, returns to the title and loads the
        // save; once the loaded game's report is closed, another screen is printed.
        string output = StartRun.Run(NewGame + "screen\nclick Toggle.set_isOn True\nclick HelpPopup.OnDoneButton\n" + OpenSaves +
            "click InputField.set_text Camp\nclick LoadGamePopup.onClickButton_Save\nclick OptionsPopup.onClickButton_MainMenu\n" +
            "click MessageBox.OnPressYes\nuntil TitleScreenWnd\nclick TitleScreenWnd.onClickButton_LoadGame\n" +
            "click ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Load\nuntil MainGameWnd\nwait 2\n" +
            "click QuarterlyReportPopup.onClickButton_Done\nwait 1\nscreen\nquit\n");
        Assert.Contains("HelpPopup(Clone)/m_image: (PopTut_Move)", output);
        // The help image is printed once, from the screen before the tick; the screen after the
        // load has none.
        Assert.Single(output.Split('\n'), line => line.Contains("HelpPopup(Clone)/m_image"));
    }

    [Fact]
    public void DebugKeysWorkInDebugMode()
    {
        string user = StartRun.NewFolder();
        // Written before the first run, so the game starts with debug mode and cheats on.
        File.WriteAllText(PrefsFile(user), "<PrefsData><EnableDebugMode>true</EnableDebugMode><EnableCheats>true</EnableCheats></PrefsData>");
        // The key combination is pressed on the title; NewGame is then cut from its first click,
        // dropping its leading until, which has already happened. Shift+P and a fundraiser follow,
        // and the screen must then show 1000 ideology points.
        string output = StartRun.Run("until TitleScreenWnd\nkey LeftControl+LeftShift+Space\n" + NewGame.Substring(NewGame.IndexOf("click")) +
            "click HelpPopup.OnDoneButton\nkey LeftShift+P\nclick MainGameWnd.onRightClick_Fundraiser\nwait 2\nscreen\nquit\n", user);
        Assert.Contains("m_LocalCandidateIdeologyPoints: Ideology Points:   1000", output);
    }

    /// <summary>
    /// Prints the player's state details, then closes them.
    /// </summary>
    const string StateInfo = "click MainGameWnd.onClickButton_PlayerStateInfo\nwait 2\nscreen\nclick StateDetailsPopup.onClickButton_Done\n";
    /// <summary>
    /// Loads the top entry and closes the report popup the loaded game shows.
    /// </summary>
    const string LoadFirst = "click ListboxManager.SelectEntry 0 True\nclick LoadGamePopup.onClickButton_Load\nuntil MainGameWnd\nwait 2\n" +
        "click QuarterlyReportPopup.onClickButton_Done\n";

    [Fact]
    public void SpinDoctorStandingIsSavedAndNotCarriedIntoANewGame()
    {
        // Hires operative 3 and saves, goes to the title, starts a new game and reads the state,
        // then loads the save and reads the state again.
        string output = StartRun.Run(NewGame + "click HelpPopup.OnDoneButton\nclick MainGameWnd.onClickButtonHireOperatives\nuntil HireOperativePopup\n" +
            "click HireOperativePopup.OnClickButton_ChooseOperative 3\nclick HireOperativePopup.onClickButton_Hire\nwait 5\n" + OpenSaves +
            "click InputField.set_text Camp\nclick LoadGamePopup.onClickButton_Save\nclick OptionsPopup.onClickButton_MainMenu\n" +
            "click MessageBox.OnPressYes\n" + NewGame + StateInfo + OpenSaves + LoadFirst + StateInfo + "quit\n");
        // Alpha: 52/11/37 in a new game, 55/11/34 with the spin doctor hired before the save.
        string[] left = Regex.Matches(output, @"Party Panel/Value: (\d+)").Cast<Match>().Select(m => m.Groups[1].Value).Where((v, i) => i % 3 == 0).ToArray();
        // The regex picks up every Party Panel value, and i % 3 == 0 keeps the first of each
        // screen's three, so the pair is the new game's value then the loaded game's.
        Assert.Equal(new[] { "52", "55" }, left);
    }

    [Fact]
    public void HQUpgradedAfterALoadReplacesItsPiece()
    {
        // One HQ upgrade, run once before the save and again after loading it.
        string upgrade = "click MainGameWnd.onClickButton_BuildHQ\nuntil UpgradeHQPopup\nclick UpgradeHQPopup.OnClickButton_UpgradeHQ\nwait 5\n";
        string output = StartRun.Run(NewGame + "click HelpPopup.OnDoneButton\n" + upgrade + OpenSaves +
            "click InputField.set_text Camp\nclick LoadGamePopup.onClickButton_Save\nclick OptionsPopup.onClickButton_SaveLoad\n" + LoadFirst +
            upgrade + "click MainGameWnd.onClickButton_PlayerAssetsList\nwait 2\nscreen\nquit\n");
        Assert.Contains("AssetListEntry(Clone)/m_TitleText: Political Operative", output);
        // After two upgrades, one on each side of the load, there is still exactly one Campaign HQ
        // row, so the second upgrade found and replaced the loaded piece.
        Assert.Single(output.Split('\n'), line => line.Contains("AssetListEntry(Clone)/m_TitleText: Campaign HQ"));
    }

    // Rules, in this process.

    static string SavesDir()
    {
        // Resolves the Saves folder through the game's own helper, which is where the tests below
        // write and GetSaveGameInfo looks by bare file name.
        string dir = Helpers.GetUserDataDir("/Saves");
        // CreateDirectory does nothing if the folder is already there.
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void WholeSaveGameDataSurvivesTheSaveFile()
    {
        string path = Path.Combine(SavesDir(), "RoundTrip.PM20SAVE");
        // Every reference field gets a non-null value, because the loop below only checks
        // reference fields for null after the round trip.
        var data = new SaveAndLoadGame.SaveGameData
        {
            // A player needs the map scene to be made; the save keeps it as it stands.
            playerInfo = new List<CPlayerInfo> { (CPlayerInfo)FormatterServices.GetUninitializedObject(typeof(CPlayerInfo)) },
            currentPlayer = 1, currentWeek = 7, weekGoal = 21, m_difficulty = 3, m_startingFundsMultiplier = 1.5f, gameSpeed = 2,
            weeklyPollingData = new[] { new PollingData() },
            mapIssueImportanceModifiers = new Dictionary<int, Dictionary<string, IssueImportanceModifiers>> { { 2, new Dictionary<string, IssueImportanceModifiers> { { "ECONOMY", new IssueImportanceModifiers() } } } },
            mapOperativeAdjustments = new Dictionary<int, OperativeAdjustments> { { 2, new OperativeAdjustments() } },
            adList = new List<CAd> { new CAd() },
            activistList = new List<CPoliticalActivist> { Helpers.CreateActivist(PA_TYPE.PA_FIXER) },
            operativeList = new List<COperative> { new COperative(1, 2, "op") },
            newsItems = new List<NewsItem> { new NewsItem() },
            randomEvents = new List<CRandomEvent>(DataManager.politicalOpportunities),
            mapEvents = new List<MapEvent> { new TownHallEvent(5, 2, 1, 0, 3, 4) },
            strategyMapData = new List<int> { 0, 1, 2 },
            winningCandidateEachWeek = new List<int> { 1 },
            cachedCoinFlips = new List<int> { 0, 1 },
        };
        SaveAndLoadGame.SaveGame(data, path);

        // The save file is read back by hand: its XML holds saveData, which is the Base64 form of
        // the data's BinaryFormatter bytes.
        var file = XMLLoader.LoadXML<SaveAndLoadGame.SaveGameFile>(path, false, false);
        var back = (SaveAndLoadGame.SaveGameData)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(file.saveData)));
        // Value fields must compare equal; reference fields only need to come back non-null, and
        // field.Name names the failing field in the message.
        foreach (var field in typeof(SaveAndLoadGame.SaveGameData).GetFields())
            Assert.True(field.FieldType.IsValueType ? field.GetValue(data).Equals(field.GetValue(back)) : field.GetValue(back) != null, field.Name);
        Assert.IsType<CPlayerInfo>(Assert.Single(back.playerInfo));
        // Every political opportunity copied in must still be there after the round trip.
        Assert.Equal(DataManager.politicalOpportunities.Count, back.randomEvents.Count);
        Assert.Equal(new[] { 0, 1, 2 }, back.strategyMapData);
        Assert.IsType<TownHallEvent>(back.mapEvents[0]);
        Assert.IsType<IssueImportanceModifiers>(back.mapIssueImportanceModifiers[2]["ECONOMY"]);
    }

    [Fact]
    public void SaveHeaderGivesVersionsAndOnlySavesAreKnown()
    {
        string dir = SavesDir();
        // Default data is enough for a file whose header is all the test reads.
        SaveAndLoadGame.SaveGame(new SaveAndLoadGame.SaveGameData(), Path.Combine(dir, "Header.PM20SAVE"));
        File.WriteAllText(Path.Combine(dir, "Legacy.PMSAVE"), "x");
        File.WriteAllText(Path.Combine(dir, "Other.txt"), "x");

        // A current save reports the running application version and save version 1; the legacy
        // extension gives -1 and any other file -2, though both of those hold the same text.
        SaveAndLoadGame.GetSaveGameInfo("Header.PM20SAVE", out string version, out int saveVersion);
        Assert.Equal(Application.version, version);
        Assert.Equal(1, saveVersion);
        SaveAndLoadGame.GetSaveGameInfo("Legacy.PMSAVE", out version, out saveVersion);
        Assert.Equal(-1, saveVersion);
        SaveAndLoadGame.GetSaveGameInfo("Other.txt", out version, out saveVersion);
        Assert.Equal(-2, saveVersion);
    }
}
