/*
 * Drives two or three game processes from xunit to check multiplayer from the lobby list to the
 * campaign. Each Player writes commands to its process's standard input and collects everything
 * the process prints; WaitFor keeps running frames on one process, and on the one it depends on,
 * until a regex shows up in its output. Mark and Since limit a check to output printed after some
 * point. InLobby and the static steps (CreateLobby, ListAndJoin, ChooseCandidate, StartCampaign)
 * must run in that order, since each one waits for the screen the step before it leaves.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Two players: two processes of the start with their own user folder and Steam user id and one shared Steam folder,
// fed their commands step by step (each waits for what the other has done).
public class MultiplayerTests
{
    /// <summary>
    /// One game process. The process writes its output on other threads, so its printed lines are
    /// read under a lock on m_output while WaitFor polls them.
    /// </summary>
    sealed class Player : IDisposable
    {
        readonly Process m_process;
        readonly StringBuilder m_output = new StringBuilder();
        /// <summary>
        /// Offset into m_output where Since begins. It starts at 0, so before any Mark, Since
        /// returns everything printed.
        /// </summary>
        int m_mark;

        public Player(string steamDir, string id, string name, string args = "")
        {
            m_process = Process.Start(StartRun.StartInfo(null, steamDir, id, name, args));
            // Standard error goes into the same buffer, so an exception's text can be found with
            // Since just like screen text.
            m_process.OutputDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
            m_process.ErrorDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();
        }

        public void Send(params string[] commands)
        {
            foreach (string command in commands)
                m_process.StandardInput.WriteLine(command);
            // Flushing makes each batch of commands reach the process at once instead of waiting
            // in the pipe's buffer.
            m_process.StandardInput.Flush();
        }

        /// <summary>What it printed since the last Mark.</summary>
        public string Since()
        {
            lock (m_output) return m_output.ToString().Substring(m_mark);
        }

        public void Mark()
        {
            lock (m_output) m_mark = m_output.Length;
        }

        /// <summary>Runs frames on this player (looking at its screen) and the other until the screen shows the pattern.</summary>
        public string WaitFor(string pattern, Player other = null)
        {
            // 600 rounds of 100 ms sleep allow about a minute plus the frame time. Each round runs
            // five more frames and asks for a new screen dump. The other player also gets five
            // frames, so a step that waits on a network reply from it can move on.
            for (int i = 0; i < 600; i++)
            {
                Match match = Regex.Match(Since(), pattern);
                if (match.Success)
                    return match.Value;
                Send("wait 5", "screen");
                // The other player gets no "screen", so this loop adds nothing to what that player
                // prints.
                other?.Send("wait 5");
                Thread.Sleep(100);
            }
            // The failure message holds all the output since Mark, so a failing test shows what
            // the screen held.
            throw new Exception("no \"" + pattern + "\" in:\n" + Since());
        }

        public void Dispose()
        {
            // If the process has already exited, writing "quit" to it can throw IOException. That
            // is ignored, and the wait below still runs.
            try { Send("quit"); } catch (IOException) { }
            if (!m_process.WaitForExit(10000))
                m_process.Kill();
        }
    }

    /// <summary>
    /// Steam user ids handed to the two processes. The invite test checks lobby member folders by
    /// these names.
    /// </summary>
    const string Host = "1001", Guest = "1002";

    static void CreateLobby(Player host, bool isPrivate = false, string name = "Alice")
    {
        host.Send("until TitleScreenWnd", "click TitleScreenWnd.onClickButton_Multiplayer", "until LobbySelectionWnd", "click LobbySelectionWnd.onClickButton_Create");
        // A private game sets its password to "secret", which the private-lobby test types later.
        if (isPrivate)
            host.Send("click NewGameScreenController.OnClickPrivateGame", "click InputField.set_text secret");
        // Three OnNextButton clicks lead from the game setup to the host's lobby window. The step
        // waits until the host's name shows there.
        host.Send("click NewGameScreenController.OnNextButton", "click NewGameScreenController.OnNextButton", "click NewGameScreenController.OnNextButton", "until LobbyWnd");
        host.WaitFor("Lobby/m_hostNameText: " + name);
    }

    static void ListAndJoin(Player guest, Player host)
    {
        guest.Send("until TitleScreenWnd", "click TitleScreenWnd.onClickButton_Multiplayer", "until LobbySelectionWnd");
        // The host runs frames too, so that its lobby is published while the guest's list
        // refreshes. Index 0 in the next line works only because this host's lobby is the one in
        // the list.
        guest.WaitFor("LobbyListEntry\\(Clone\\): My Campaign - Alice", host);
        guest.Send("click LobbySelectionWnd.OnSelectLobby 0", "click LobbySelectionWnd.onClickButton_Join");
    }

    static void ChooseCandidate(Player guest, Player host)
    {
        // After Join, the guest reaches the candidate screen. Only then do both lobby windows show
        // both names, each checked while the other side runs frames.
        guest.WaitFor("Select Your Candidate", host);
        guest.Send("click NewGameScreenController.OnNextButton");
        guest.WaitFor("Lobby/m_hostNameText: Alice", host);
        host.WaitFor("Lobby/m_guestNameText: Bob", guest);
    }

    static void InLobby(Action<Player, Player> then)
    {
        string steam = StartRun.NewFolder();
        // Both processes share one Steam folder, so they can see each other's lobbies. At the end,
        // the using blocks dispose the guest first and then the host.
        using (var host = new Player(steam, Host, "Alice"))
        using (var guest = new Player(steam, Guest, "Bob"))
        {
            CreateLobby(host);
            ListAndJoin(guest, host);
            ChooseCandidate(guest, host);
            // After the marks, the test body's checks see only what was printed once both players
            // were in the lobby.
            host.Mark();
            guest.Mark();
            then(host, guest);
        }
    }

    [Fact]
    public void GuestListsAndJoinsTheHostsLobby()
    {
        InLobby((host, guest) =>
        {
            Assert.Contains("Lobby/m_guestCandidateText: Bob Baker", host.WaitFor("Lobby/m_guestCandidateText: .*"));
            Assert.Contains("Ann Able", guest.WaitFor("Lobby/m_hostCandidateText: .*"));
        });
    }

    [Fact]
    public void PrivateLobbyRefusesAWrongPasswordAndTakesTheRightOne()
    {
        string steam = StartRun.NewFolder();
        using (var host = new Player(steam, Host, "Alice"))
        using (var guest = new Player(steam, Guest, "Bob"))
        {
            CreateLobby(host, true);
            // Anyone who lists lobbies can read their data, so the password must not stand there.
            string[] posted = Directory.GetFiles(steam, "GamePassword", SearchOption.AllDirectories);
            Assert.NotEmpty(posted);
            Assert.All(posted, file => Assert.DoesNotContain("secret", File.ReadAllText(file)));
            ListAndJoin(guest, host);
            // After a wrong password the password window stays open with the game's name. Because
            // the guest was not marked after joining, the assertion below checks all of its output
            // for the candidate screen.
            guest.Send("click InputField.set_text wrong", "click PasswordEntryWnd.InputPassword", "wait 5", "screen");
            guest.WaitFor("PasswordEntry/gameNameText: My Campaign");
            Assert.DoesNotContain("Select Your Candidate", guest.Since());
            // The right password closes the window and goes on to the candidate screen like a
            // public join.
            guest.Send("click InputField.set_text secret", "click PasswordEntryWnd.InputPassword");
            ChooseCandidate(guest, host);
        }
    }

    static void StartCampaign(Player host, Player guest)
    {
        host.Send("click LobbyWnd.onClickButton_Ready");
        guest.Send("click LobbyWnd.onClickButton_Ready");
        // Start does nothing until both ready flags have come back to the host. The guest runs no frames meanwhile, so
        // it reads the start and the host's first map pieces together.
        for (int i = 0; i < 150 && !host.Since().Contains("m_CurrentWeek"); i++)
        {
            host.Send("click LobbyWnd.onClickButton_Start", "wait 5", "screen");
            Thread.Sleep(200);
        }
        // "until MainGameWnd" lets the guest run frames until the main window exists. After that,
        // both must show week 1, and the guest must have printed no exception while reading the
        // start.
        guest.Send("until MainGameWnd");
        Assert.Contains("Week 1/", host.WaitFor("m_CurrentWeek: .*", guest));
        Assert.Contains("Week 1/", guest.WaitFor("m_CurrentWeek: .*", host));
        Assert.DoesNotContain("Exception", guest.Since());
    }

    [Fact]
    public void BothReadyStartTheCampaignAndChatBothWays()
    {
        InLobby((host, guest) =>
        {
            StartCampaign(host, guest);
            host.Send("click MainGameWnd.onClickButton_ShowChat", "click InputField.set_text HelloBob", "click ChatBoxWnd.onClickButton_Send");
            guest.Send("click MainGameWnd.onClickButton_ShowChat");
            // Each line reaches both players in the order it was sent; the guest answers once it has the host's.
            guest.WaitFor("[Mm]essageLog: Ann Able: HelloBob", host);
            guest.Send("click InputField.set_text HiAlice", "click ChatBoxWnd.onClickButton_Send");
            host.WaitFor("[Mm]essageLog: Ann Able: HelloBob / Bob Baker: HiAlice", guest);
            guest.WaitFor("[Mm]essageLog: Ann Able: HelloBob / Bob Baker: HiAlice", host);
        });
    }

    [Fact]
    public void WeekAdvancesWhenBothAskAndEachSeesTheOthersAction()
    {
        InLobby((host, guest) =>
        {
            StartCampaign(host, guest);
            host.Send("click MainGameWnd.onRightClick_Fundraiser");
            guest.Send("click MainGameWnd.onClickButton_Travel", "click USAMap/GA_Base/Interactable.TriggerCursorRightClick");
            guest.WaitFor("m_StateInfo_StateName: Gamma", host);
            // The mark makes the next week check look only at frames after the host's own
            // NextTurn.
            host.Mark();
            host.Send("click MainGameWnd.onClickButton_NextTurn", "wait 20", "screen");
            // With only the host having asked, the week must still be 1 after 20 frames. Once the
            // guest asks as well, both move on to week 2.
            Assert.Contains("Week 1/", host.WaitFor("m_CurrentWeek: .*"));
            guest.Mark();
            guest.Send("click MainGameWnd.onClickButton_NextTurn");
            host.WaitFor("m_CurrentWeek: Week 2/", guest);
            guest.WaitFor("m_CurrentWeek: Week 2/", host);
            host.Send("click MainGameWnd.onClickButton_PlayerAssetsList", "wait 2", "click AssetsPopup.onClick_OpponentAssetsBtn");
            // The opponent's assets list must show the guest's candidate in Gamma, the state the
            // guest travelled to.
            host.WaitFor("m_TitleText: Bob Baker\\s+\\S+m_SubText: Gamma");
            guest.Send("click MainGameWnd.onClickButton_News", "wait 2", "click WeeklyNewsWnd.onClickWeekBtn_Left");
            guest.WaitFor("m_ParagraphText: Ann Able holds a first fundraiser in Alpha");
            // an attack ad shows its newspaper to the player it targets
            host.Send("click AssetsPopup.onClickDoneBtn", "click MainGameWnd.onClickButton_CreateAd", "until CreateAdPopup",
                "click SelectAnIssueSubWnd.onEntrySelected 1", "click m_ISupportToggle/Toggle.set_isOn False",
                "click m_TheyOpposeToggle/Toggle.set_isOn True", "click CreateAdPopup.onClickButton_CreateAd");
            guest.WaitFor("m_HeaderText: Able Blasts Baker", host);
        });
    }

    [Fact]
    public void AfterASimulationTheHostsMultiplayerGameLetsItTravel()
    {
        string steam = StartRun.NewFolder();
        using (var host = new Player(steam, Host, "Alice"))
        using (var guest = new Player(steam, Guest, "Bob"))
        {
            // The host plays a single-player simulation first and goes back to the main menu. The
            // multiplayer game that follows must not carry over any of that game's state.
            host.Send("until TitleScreenWnd", "click TitleScreenWnd.onClickButton_Simulate", "until NewGameScreenController",
                "click NewGameScreenController.OnSelectParty 0", "click NewGameScreenController.OnNextButton", "wait 2",
                "click NewGameScreenController.OnNextButton", "wait 2", "click NewGameScreenController.OnNextButton", "until MainGameWnd",
                "key Escape", "wait 2", "click OptionsPopup.onClickButton_MainMenu", "wait 2", "click MessageBox.OnPressYes");
            CreateLobby(host);
            ListAndJoin(guest, host);
            ChooseCandidate(guest, host);
            // Marking before the campaign starts means the quarterly report checked at the end
            // belongs to the new campaign.
            host.Mark();
            StartCampaign(host, guest);
            host.Send("click MainGameWnd.onClickButton_Travel", "click USAMap/BE_Base/Interactable.TriggerCursorRightClick");
            host.WaitFor("m_StateInfo_StateName: Beta", guest);
            Assert.Contains("QuarterlyReportPopup(Clone)/m_HeadlineText: The Race Begins", host.Since());
        }
    }

    [Fact]
    public void KickedGuestIsToldAndBackAtTheList()
    {
        InLobby((host, guest) =>
        {
            host.Send("click LobbyWnd.onClickButton_Kick");
            guest.WaitFor("m_message: You were removed from the lobby.", host);
            guest.WaitFor("LobbyListEntry\\(Clone\\): My Campaign - Alice", host);
        });
    }

    [Fact]
    public void HostIsToldWhenTheGuestLeaves()
    {
        InLobby((host, guest) =>
        {
            guest.Send("click LobbyWnd.onClickButton_Leave");
            host.WaitFor("m_message: The other player left the game.", guest);
        });
    }

    [Fact]
    public void ConnectLobbyArgumentAsksAndJoins()
    {
        string steam = StartRun.NewFolder();
        using (var host = new Player(steam, Host, "Alice"))
        {
            CreateLobby(host);
            // Each lobby is a folder under "lobbies" in the shared Steam folder. With one host,
            // Single returns the id that is passed as the connect argument.
            string lobby = Path.GetFileName(Directory.GetDirectories(Path.Combine(steam, "lobbies")).Single());
            using (var guest = new Player(steam, Guest, "Bob", "+connect_lobby " + lobby))
            {
                guest.Send("until TitleScreenWnd");
                guest.WaitFor("m_message: Alice invites you to a game.", host);
                guest.Send("click MessageBox.OnPressYes");
                ChooseCandidate(guest, host);
            }
        }
    }

    // Bob, a guest in Alice's lobby, accepts Carol's invite: he ends up in Carol's lobby only, and Alice is told.
    [Fact]
    public void AcceptingAnInviteLeavesTheOldLobbyForTheInvitingOne()
    {
        string steam = StartRun.NewFolder();
        using (var host = new Player(steam, Host, "Alice"))
        using (var guest = new Player(steam, Guest, "Bob"))
        using (var inviter = new Player(steam, "1003", "Carol"))
        {
            CreateLobby(host);
            ListAndJoin(guest, host);
            ChooseCandidate(guest, host);
            CreateLobby(inviter, false, "Carol");
            guest.Mark();
            inviter.Send("click LobbyWnd.onClickButton_Invite");
            guest.WaitFor("m_message: Carol invites you to a game.", host);
            guest.Send("click MessageBox.OnPressYes");
            guest.WaitFor("Select Your Candidate", inviter);
            guest.Send("click NewGameScreenController.OnNextButton");
            guest.WaitFor("Lobby/m_hostNameText: Carol", inviter);
            inviter.WaitFor("Lobby/m_guestCandidateText: Bob Baker", guest);
            host.WaitFor("m_message: The other player left the game.", guest);
            // Each lobby folder is reduced to its member ids, sorted and joined with commas, and
            // the lobbies are then sorted. Alice's lobby must be left with only 1001, and Carol's
            // must hold Bob and Carol.
            Assert.Equal(new[] { "1001", "1002,1003" }, Directory.GetDirectories(Path.Combine(steam, "lobbies"))
                .Select(lobby => string.Join(",", Directory.GetFileSystemEntries(Path.Combine(lobby, "members")).Select(Path.GetFileName).OrderBy(id => id)))
                .OrderBy(ids => ids));
        }
    }
}
