using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Assets.Code;
using PLAYERTYPES = PlayerTypes;
using PoliticalActivists = PA_TYPE;

/// <summary>
/// Only one instance survives (see Awake), and other classes reach it through g_World. Many methods
/// assume exactly two players stored at indices 0 and 1 of m_lPlayers, and find the opponent of
/// player n as 1 - n.
/// </summary>
public class World : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first World to wake. Later copies destroy themselves, so this field keeps
    /// pointing at the same object across scene loads.
    /// </summary>
    public static World g_World = null;

    // World data
    private List<CPlayerInfo> m_lPlayers;       // Information about the two players in the match
    /// <summary>
    /// Index (0 or 1) of the player this client treats as its own. GetCurrentOpponentID and
    /// GetLocalOpponentID both derive the other side as 1 minus this value, and SetCurrentPlayerID
    /// refuses anything of 2 or more.
    /// </summary>
    private int ulCurrentPlayer;                  // Current player
    /// <summary>
    /// IsPostElection compares this with ulWeekGoal. Once the week reaches the goal, every Validate
    /// method below refuses new actions and EndTurn requests the election.
    /// </summary>
    private int ulCurrentWeek;                  // Current week of the game (ranging from zero to Game Length-1)
    /// <summary>
    /// The 26 here does not survive: Clear sets the goal to 0. The real value comes from
    /// SetWeekGoal when a new game starts, or from LoadState.
    /// </summary>
    private int ulWeekGoal = 26;                   // Number of weeks in the game until an election ends it all
    /// <summary>
    /// This class only stores and returns this value through its getter and setter; StartGame
    /// resets it to 0 for a new game.
    /// </summary>
    private float fWeekFraction;                // Number between 0 and 1 representing how far along the game is in the Current Week
    /// <summary>
    /// Filled from Helpers.GetTurnSpeed when a new game starts and saved with the game. This class
    /// itself only stores it.
    /// </summary>
    private int ulGameSpeed;                    // Speed in which things happen in the game
    /// <summary>
    /// Quarter indices that UpdateQuarterlyNewsItems uses as slots in aulWinningCandidate, so the
    /// four values must stay 0 to 3 and contiguous for the padding loop there to work.
    /// </summary>
    public static int GAMESTATUS_FIRSTQUARTER = 0;
    public static int GAMESTATUS_SECONDQUARTER = 1;
    public static int GAMESTATUS_THIRDQUARTER = 2;
    public static int GAMESTATUS_LASTWEEK = 3;
    /// <summary>
    /// One national poll per week, indexed by week number. StartGame allocates 200 slots, so every
    /// week read through GetPollingData or written through SetPollingData must stay below 200. A
    /// loaded game takes the saved array as it is.
    /// </summary>
    private PollingData[] m_WeeklyPollingData;

    // Cache Data
    int m_ulMinElectoralVote;
    /// <summary>
    /// Minimum, maximum and rounded mean of state electoral votes, computed once by
    /// CalculateAverageElectoralVotes at game start. The mean decides which states may host town
    /// halls in InitializeTownHallSpawns.
    /// </summary>
    int m_ulMaxElectoralVote;
    int m_ulAvgElectoralVote;
    /// <summary>
    /// The same three statistics for state wealth, filled by CalculateAverageWealth. Within this
    /// class they are only read back through the getters near the end.
    /// </summary>
    int m_ulMinWealth;
    int m_ulMaxWealth;
    int m_ulAvgWealth;

    // Game data
    private Dictionary<int, int> m_ppStateVotesFor;        // int [ StateID ] [ PlayerID ]
    /// <summary>
    /// The outer key is the state ID. Entries are created on demand by
    /// GetIssueImportanceModifiersForState when a call is not read-only, so a state or issue
    /// missing here simply has no stored modifiers yet.
    /// </summary>
    private Dictionary<int, Dictionary<string, IssueImportanceModifiers>> m_mapIssueImportanceModifiers; // Dictionary of dictionary of issue importance modifiers. Issue tag is the key into the latter.
    /// <summary>
    /// Per-state operative adjustment objects keyed by state ID. SetOperativeAdjustment fills it
    /// lazily, and it is saved and loaded with the game.
    /// </summary>
    private Dictionary<int, OperativeAdjustments> m_mapOperativeAdjustments;

    // Events
    private List<CAd> m_adList = null;        // This is the list of ads that have been bought in the game
    /// <summary>
    /// Looked up by UID through GetActivist. ValidateHireActivist relies on that lookup to reject a
    /// hire whose UID is already taken.
    /// </summary>
    private List<CPoliticalActivist> m_activistList; // List of all bought activists
    /// <summary>
    /// Also holds running mates, which NewOperative flags with SetIsVP. GetNumActivistsInState
    /// skips the flagged entries.
    /// </summary>
    private List<COperative> m_operativeList;       // List of all bought operatives
    /// <summary>
    /// Random events, each with a triggering turn. On a non-election turn, EndTurn starts at most
    /// one event whose turn equals the current week.
    /// </summary>
    private List<CRandomEvent> m_randomEvents;
    /// <summary>
    /// Interviews, town halls and political opportunities, each with a triggering turn and a
    /// duration. They are scheduled at game start or, on a non-host multiplayer client, stored
    /// through AddMapEvent.
    /// </summary>
    private List<MapEvent> m_mapEvents;

    // Strategy mode
    private List<int> m_strategyMapData;
    /// <summary>
    /// The leading player per quarter slot (a GAMESTATUS_* index). Quarters not yet reached are
    /// padded with -1.
    /// </summary>
    private List<int> aulWinningCandidate;

    // News
    private List<NewsItem> m_newsItems = null;

    // Cached data
    private bool m_bStateVotesDirty;
    /// <summary>
    /// One 0 or 1 per state, rolled when a new game starts and passed to Game.SynchronizeCoinFlips
    /// in multiplayer. GetCachedCoinFlipForState extends the list with fresh rolls if asked for a
    /// state past its end.
    /// </summary>
    private List<int> m_cachedCoinFlips = new List<int>();

    /// <summary>
    /// Per-state winners handed in by PerformElection. GetElectionData reads aWinner from here when
    /// asked for actual rather than estimated results.
    /// </summary>
    private GAMEMSG_ELECTIONRESULTSDATA electionResults;
    /// <summary>
    /// On election night the camera pan speed is m_electionPanSpeedMult times distance / 300. A
    /// 600-unit pan with multiplier 1 therefore runs at speed 2.
    /// </summary>
    private const float m_electionPanDistanceDivider = 300.0f;
    public float m_electionPanSpeedMult = 1.0f;
    /// <summary>
    /// Speed given to each TintShift that fades an uncontested state to its winner's color during
    /// the reveal.
    /// </summary>
    public float m_electionStateTintShiftSpeed = 0.2f;
    /// <summary>
    /// Zoom distance that every election-night pan targets. It is also fed to
    /// CameraMovement.GetZoomAngle to pick the facing angle.
    /// </summary>
    public float m_electionZoomDistance = 500.0f;

    // Other state flags
    private int m_difficulty = 0;
    /// <summary>
    /// Factor taken from Helpers.GetStartingFundsFactor for a new game and saved with it. This
    /// class only stores and returns it.
    /// </summary>
    private float m_startingFundsMultiplier = 0.0f;
    private bool m_bAutoRun;            // Used to override autorun from the editor
    /// <summary>
    /// Set by PerformElection. m_finishedAnimatingGameOver follows once the last state has been
    /// revealed and the results popup has opened.
    /// </summary>
    public bool m_gameIsOver = false;
    public bool m_finishedAnimatingGameOver = false;
    public bool m_bIsLoadedGame = false;
    /// <summary>
    /// Flipped by TogglePause; no other method in this class reads it.
    /// </summary>
    public bool m_bIsPaused = false;
    /// <summary>
    /// A running count per player that NewOperative appends to operative UIDs, so each new
    /// operative gets a distinct UID. Clear replaces it with zeros.
    /// </summary>
    private int[] operativeCounter = new int[2];

    /// <summary>
    /// Lights found on WorldLight objects at the end of StartGame. DisableLights turns them off
    /// when a local human starts an interview.
    /// </summary>
    private List<Light> m_lights = new List<Light>();

    /// <summary>
    /// Tracks the progress of the camera as it pans from state to state on election night.
    /// </summary>
    private struct ElectionPanningInfo
    {
        /// <summary>
        /// The winning player index for each state, in the same order as m_states. That is the
        /// sorted reveal order, not state ID order.
        /// </summary>
        public int[] m_stateWinners;
        /// <summary>
        /// Lists and arrays are references, so every copy of this struct shares the same state list
        /// and winner array.
        /// </summary>
        public List<CState> m_states;
        /// <summary>
        /// Position of the state being revealed. The struct is a value type boxed into each
        /// animation's userData, so every callback unboxes its own copy. Progress only moves
        /// forward because StateColorFinishedUpdating hands its incremented copy to the next
        /// CameraPan.
        /// </summary>
        public int m_curState;
        /// <summary>
        /// Running electoral-vote totals for players 0 and 1 over the states revealed so far. They
        /// are carried forward the same way m_curState is.
        /// </summary>
        public int m_curP1Votes;
        public int m_curP2Votes;

        /// <summary>
        /// Sizes both collections for numStates entries.
        /// </summary>
        public ElectionPanningInfo(int numStates)
        {
            m_stateWinners = new int[numStates];
            m_states = new List<CState>();
            m_curState = 0;
            m_curP1Votes = 0;
            m_curP2Votes = 0;
            for (int i = 0; i < numStates; i++)
            {
                // Pre-filled with nulls so PerformElection can assign m_states[i] by index, which
                // List<T> does not allow at or past Count.
                m_states.Add(null);
            }
        }
    }

    // MAP DATA

    /// <summary>
    /// Maintains the current tint mode for the map. This is the way the players can switch between the
    /// different game modes.
    /// </summary>
    public MAP_TINT_MODE m_eCurrentTintMode = MAP_TINT_MODE.POLLINGDATA;
    
    /// <summary>
    /// Tint modes for the map
    /// </summary>
    public enum MAP_TINT_MODE
    {
        /// <summary>
        /// Normal rendering
        /// </summary>
        NONE,

        /// <summary>
        /// Default tint for all states
        /// </summary>
        NEUTRAL,

        /// <summary>
        /// Enthusiasm for the races is mapped with states for brighter colors
        /// </summary>
        ENTHUSIASM,

        /// <summary>
        /// States are colored from red (poor) to green (rich)
        /// </summary>
        WEALTH,

        /// <summary>
        /// States are colored by the number of electoral votes they contain.  Larger states are brighter.
        /// </summary>
        ELECTORALVOTES,

        /// <summary>
        /// States are colored by polling data, where they are red/blue and shaded between candidates
        /// </summary>
        POLLINGDATA,

        /// <summary>
        /// For selecting where you want to place headquarters and where you want to deploy operatives
        /// </summary>
        STRATEGY,
    };

    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //  GAME CONTROL

    void Awake()
    {
        // Uses Unity's implicit bool on the existing instance, which is true while a live World
        // exists. A World placed in a later scene therefore removes itself instead of replacing
        // the first.
        if (g_World)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            g_World = this;
            // Keeps this object alive across scene loads, which is why Clear has to be called
            // explicitly when a game closes.
            DontDestroyOnLoad(gameObject);
            Clear();
        }
    }

    /// <summary>
    /// Clear out the data in the world.  This performs the same operation as the object being destroyed.
    /// Because some objects may exist outside the game scene, we can't rely on the method to be called a
    /// sufficient number of times, so we should call this on a Game.CloseGame()
    /// </summary>
    public void Clear()
    {
        // Each collection is replaced with a new object instead of being emptied. Save data built
        // by CreateSaveState holds the old references, so it keeps its contents.
        m_lPlayers = new List<CPlayerInfo>();
        m_newsItems = new List<NewsItem>();
        m_ppStateVotesFor = new Dictionary<int, int>();
        m_mapIssueImportanceModifiers = new Dictionary<int, Dictionary<string, IssueImportanceModifiers>>();
        m_mapOperativeAdjustments = new Dictionary<int, OperativeAdjustments>();
        m_adList = new List<CAd>();
        m_activistList = new List<CPoliticalActivist>();
        m_operativeList = new List<COperative>();
        m_randomEvents = new List<CRandomEvent>();
        m_strategyMapData = new List<int>();
        aulWinningCandidate = new List<int>();
        m_newsItems = new List<NewsItem>();
        m_mapEvents = new List<MapEvent>();
        // Fresh empty results, so GetElectionData for actual results reads no winners left over
        // from an earlier match.
        electionResults = new GAMEMSG_ELECTIONRESULTSDATA();

        // Left false here. StartGame raises it again right after calling Clear, so the first
        // CalcStateVotes of a match covers every state.
        m_bStateVotesDirty = false;

        m_finishedAnimatingGameOver = false;
        m_gameIsOver = false;

        m_difficulty = 0;

        m_bAutoRun = false;
        m_bIsLoadedGame = false;
        m_eCurrentTintMode = MAP_TINT_MODE.POLLINGDATA;

        m_ulMinElectoralVote = 0;
        m_ulMaxElectoralVote = 0;
        m_ulAvgElectoralVote = 0;

        m_ulMinWealth = 0;
        m_ulMaxWealth = 0;
        m_ulAvgWealth = 0;
        ulCurrentPlayer = 0;
        ulCurrentWeek = 0;
        // With the goal at 0, IsPostElection (week >= goal) is true. Every Validate method
        // therefore refuses actions until SetWeekGoal or LoadState supplies a real goal.
        ulWeekGoal = 0;
        fWeekFraction = 0;
        ulGameSpeed = 0;
        operativeCounter = new int[2];

        // StartGame collects the lights again at its end, so none carry over from an earlier
        // scene.
        m_lights.Clear();

        // SetCachedCoinFlips stores whatever list it is given, so the field can be null here.
        // Otherwise the existing list is emptied in place.
        if (m_cachedCoinFlips == null)
        {
            m_cachedCoinFlips = new List<int>();
        }
        else
        {
            m_cachedCoinFlips.Clear();
        }
    }

    /// <summary>
    /// Copies the list of flips into the world.
    /// </summary>
    /// <param name="flips">List of ints (which represent parties) indicating who won the coin flip
    /// in a given state</param>
    public void SetCachedCoinFlips(List<int> flips)
    {
        // Stores the caller's list itself, not a copy. Flips later appended by
        // GetCachedCoinFlipForState therefore also appear in the caller's list.
        m_cachedCoinFlips = flips;
    }

    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //  FRAME UPDATE

    /// <summary>
    /// Main Update function, this will have all timers and what not
    /// </summary>
    public void Update()
    {
        // Runs every frame, but only while a session is active, so menus without a running game do
        // no map work.
        if (Game.g_game != null && Game.IsGameSessionInProgress())
        {
            // Recolors every state each frame according to m_eCurrentTintMode. PerformElection
            // switches the mode to NONE so this stops touching states during the reveal.
            UpdateMapTint();

            // Make sure the polling data is updated in the main window
            PollingData polls = CalcPollingData();
            // CalcPollingData walks every state and recalculates its important issues on each
            // call, so this line repeats that work once per frame.
            MainGameWnd.g_MainGameWnd.UpdatePollNumbers ( polls );
        }
    }

    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //  GAME BEGINNING DATA

    // Start a game with the following intializeing data
    /// <summary>
    /// Begins a game session to begin a match.  You can likewise load a game saved from the SaveAndLoadGame system to this
    /// method as well.
    /// </summary>
    /// <param name="isLoadedGame">If this is true, then a stateSave is required.</param>
    /// <param name="gameDataIn">A game setup data object that contains information about how the game should be initialized.  This is provided
    /// by the NewGameScreenController.</param>
    /// <param name="saveStateData">A state save of the game that is meant to be loaded from a the SaveAndLoadGame system.</param>
    public void StartGame(GameSetupData gameDataIn, bool isLoadedGame=false, SaveAndLoadGame.SaveGameData saveStateData=null)
    {
        // Clearing first lets the same World host several matches in a row. The dirty flag set
        // next makes the CalcStateVotes call near the end compute every state rather than only
        // flagged ones.
        Clear();
        int players = 0;
        m_bStateVotesDirty = true;
        m_gameIsOver = false;
        // Both caches must be filled before InitializeTownHallSpawns, which keeps only the states
        // below the average electoral vote.
        CalculateAverageElectoralVotes();
        CalculateAverageWealth();
        // Clear has already set POLLINGDATA, so this call cannot take the STRATEGY-leaving branch
        // of SetMapTintMode.
        SetMapTintMode(World.MAP_TINT_MODE.POLLINGDATA);
        // New-game branch. SetWeekGoal runs first because the interview, town hall, political
        // opportunity and random event schedulers all size their schedules from GetWeekGoal. In
        // multiplayer, interviews and random events are not scheduled, while town halls and
        // opportunities are built only on the host. A non-host client stores map events through
        // AddMapEvent, which accepts them only on such clients.
        if (isLoadedGame == false)
        {
            // Setup game
            SetWeekGoal(gameDataIn.iCampaignLength);
            
            // Setup random interviews for game
            if (!Game.g_game.IsMultiplayer())
            {
                g_World.InitializeInterviews();
            }

            // Setup town halls randomly for game
            if (!Game.g_game.IsMultiplayer() || Game.g_game.IsHost())
            {
                g_World.InitializeTownHallSpawns();
            }

            // Setup Political Opportunities
            if (!Game.g_game.IsMultiplayer() || Game.g_game.IsHost())
            {
                g_World.InitializePoliticalOpportunities();
            }

            // Setup Random Events
            if (!Game.g_game.IsMultiplayer())
            {
                g_World.ChooseRandomEventsForGameStart(GetWeekGoal());
            }

            SetCurrentWeek(0);
            SetWeekFraction(0);
            SetDifficulty(gameDataIn.iDifficulty);
            SetStartingFundsFactor(Helpers.GetStartingFundsFactor((StartingFundsCategories)gameDataIn.startingFunds));
            SetGameSpeed(Helpers.GetTurnSpeed((GameSpeedCategories)gameDataIn.iGameSpeed));

            // Slot i holds the candidate chosen in playerSettings[i]. Slot 0 becomes player 0
            // because NewPlayer numbers players in creation order.
            CCandidateInfo[] playerCandidate = new CCandidateInfo[2];
            CCandidateInfo[] RunningMateCandidate = new CCandidateInfo[2];
            for (int i = 0; i < 2; ++i)
            {
                PlayerSettings players_setting = gameDataIn.playerSettings[i];

                CCandidateInfo candidate = DataManager.GetCandidateInfo(players_setting.szCandidateID);
                if (candidate != null)
                {
                    // The match works on its own CCandidateInfo, filled through Copy, rather than
                    // on the DataManager record. If the candidate ID is unknown the slot stays
                    // null. The running mate is used exactly as DataManager returns it.
                    playerCandidate[i] = new CCandidateInfo();
                    playerCandidate[i].Copy(candidate);
                }
                RunningMateCandidate[i] = DataManager.GetCandidateInfo(players_setting.iRunningMateID);
            }

            // Player types depend on the mode: multiplayer has two humans, simulation has two AIs,
            // and a normal game puts a human as player 0 against an AI as player 1.
            if (Game.g_game.IsMultiplayer())
            {
                NewPlayer(playerCandidate[0], RunningMateCandidate[0], (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN);
                NewPlayer(playerCandidate[1], RunningMateCandidate[1], (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN);

                // The host controls player 0 and the client player 1, so on each side
                // GetCurrentPlayer returns that side's own candidate.
                SetCurrentPlayerID(Game.g_game.IsHost() ? 0 : 1);
                MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(false);
                // Names come from the multiplayer adapter: this side's name goes to the current
                // player and the other side's to the opponent.
                GetCurrentPlayer().SetPlayerName(MPAdapter.GetInstance().GetPlayerName());
                GetCurrentOpponent().SetPlayerName(MPAdapter.GetInstance().GetOtherName());
                MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.STARTMPGAME);
                MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(false);

            }
            else if ( Game.g_game.isSimulationMode == true )
            {
                // Simulation mode makes both sides AI and treats player 0 as current. The turn,
                // planting and bottom-bar controls are hidden, and the pause button is shown.
                NewPlayer(playerCandidate[0], RunningMateCandidate[0], (Int32)PLAYERTYPES.PLAYERTYPE_AI);
                NewPlayer(playerCandidate[1], RunningMateCandidate[1], (Int32)PLAYERTYPES.PLAYERTYPE_AI);
                
                SetCurrentPlayerID(0);
                MainGameWnd.g_MainGameWnd.m_bottomBarButtons.SetActive(false);
                MainGameWnd.g_MainGameWnd.m_unplantedOperativeButton.SetActive(false);
                MainGameWnd.g_MainGameWnd.m_nextTurnButton.gameObject.SetActive(false);
                MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(true);
            }
            else
            {
                NewPlayer(playerCandidate[0], RunningMateCandidate[0], (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN);
                NewPlayer(playerCandidate[1], RunningMateCandidate[1], (Int32)PLAYERTYPES.PLAYERTYPE_AI);

                SetCurrentPlayerID(0);
                MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(false);
            }

            // Starting position for each player. InitializeStateValues adds 5 enthusiasm in every
            // state, and the home state then gets 15 more, so 20 in total comes from setup there.
            // The home state also gets a home HQ, counted in the player's headquarters and drawn
            // on the map.
            for (players = 0; players < 2; players++)
            {
                CPlayerInfo CurrPlayer = GetPlayer(players);
                InitializeStateValues(players);

                // Also initialize your campaign headquarters
                //
                int iHomeID = CurrPlayer.GetCandidate().m_homeState;
                CurrPlayer.AdjustEnthusiasmInState(15.0f, iHomeID);
                CurrPlayer.SetHQTypeInState(iHomeID, (int)HQTYPES.HQTYPE_HOME);
                CurrPlayer.AdjustNumHeadquarters((int)HQTYPES.HQTYPE_HOME, 1);

                // Create an icon for the HQ
                MAP_ICON_DATA IconData = CPMGamePieceManager.CreateHQIconData((int)HQTYPES.HQTYPE_HOME, iHomeID, players);
                // Setup icons are placed silently; only icons created during play keep their
                // sound.
                IconData.playSound = false;
                Game.g_game.AddIcon(IconData);
            }

            // Room for 200 weekly polls; a week at or past that index cannot be stored.
            m_WeeklyPollingData = new PollingData[200];

            // Week 0 gets a poll before any EndTurn, so GetPollingData and IsDeadHeat have data
            // from the first frame.
            SetPollingData(0, CalcPollingData());

            // Needs both players to exist, because it reads the current player's party and the
            // opponent. It appends to the list that Clear emptied.
            ClearStrategyData();

            // Set up the starting news
            CGameStatusNewsItem CampaignUpdate = new CGameStatusNewsItem();
            CampaignUpdate.SetTopEntryText ( "Election Begins" );
            // The movement help popup opens from the quarterly report's callback, so it appears
            // after the report has been dismissed. Simulation mode shows neither popup.
            CampaignUpdate.CalcGameUpdateDescription();
            if (!Game.g_game.isSimulationMode)
            {
                PopupManager.UnhidePopup_QuarterlyReport(CampaignUpdate, () =>
                {
                    PopupManager.UnhidePopup_Help(AssetBundleManager.LoadAsset<Sprite>("PopTut_Move", "uiassets"), Constants.HELP_MOVEMENT);
                });
            }

            {
                // One random 0 or 1 per state, rolled now so every later coin-flip lookup for a
                // state reads the same value.
                int numStates = CMap.g_CMap.GetNumStates();
                for (int i = 0; i < numStates; ++i)
                {
                    m_cachedCoinFlips.Add(UnityEngine.Random.Range(0, 2));
                }
            }

            if (Game.g_game.IsMultiplayer())
            {
                // In multiplayer the rolled list is passed to Game.SynchronizeCoinFlips.
                // SetCachedCoinFlips is the setter that can install such a list on this World.
                Game.g_game.SynchronizeCoinFlips(m_cachedCoinFlips);
            }
        }
        // Load branch. LoadState adopts the saved references, then everything that exists only in
        // the scene (AI controllers, map icons and popups) is rebuilt from that data.
        if (isLoadedGame)
        {
            // Load game state from the saved state
            LoadState(saveStateData);
            {
                // Recreate AI Controllers.
                int numLocalPlayers = 0;
                // Each AI player gets a new CompPlayer bound to its ID, the same wiring NewPlayer
                // does for new games. Any other player type counts as local.
                foreach (CPlayerInfo player in m_lPlayers)
                {
                    if (player.GetPlayerType() == (int)PLAYERTYPES.PLAYERTYPE_AI)
                    {
                        GameObject go = new GameObject("AIController");
                        CompPlayer AI = UnityEngine.Object.Instantiate(go).AddComponent<CompPlayer>();
                        AI.SetPlayerID(player.GetID());
                        AI.SetPlayer(m_lPlayers[player.GetID()]);
                        player.SetPlayerAIController(AI);
                    }
                    else
                    {
                        ++numLocalPlayers;
                    }

                    // Every state where the player owns an HQ gets its icon back.
                    for (int i = 0; i < CMap.g_CMap.GetNumStates(); ++i)
                    {
                        if (player.GetHQTypeInState(i) != (Int32)HQTYPES.HQTYPE_NONE)
                        {
                            // Create an icon for the HQ
                            MAP_ICON_DATA IconData = CPMGamePieceManager.CreateHQIconData(player.GetHQTypeInState(i), i, player.GetID());
                            // The UID is the icon type minus the HQ level plus 1. UpgradeHQInState
                            // builds an upgraded icon's UID as the new type minus the old level.
                            // When the level has risen by one along with the type, both give the
                            // same value, for example type 7 at level 2 gives 6 either way.
                            IconData.strIconUID = Helpers.CreatePieceUID(IconData.iType - player.GetHQLevelInState(i) + 1, player.GetID(), i, 0);
                            IconData.playSound = false;
                            Game.g_game.AddIcon(IconData);
                        }
                    }
                }
                
                // Any local player turns simulation mode off. A save holding only AI players
                // resumes as a simulation, with the turn and planting controls hidden.
                if (numLocalPlayers >= 1)
                {
                    MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(false);
                    Game.g_game.isSimulationMode = false;
                }
                else
                {
                    MainGameWnd.g_MainGameWnd.m_bottomBarButtons.SetActive(false);
                    MainGameWnd.g_MainGameWnd.m_unplantedOperativeButton.SetActive(false);
                    MainGameWnd.g_MainGameWnd.m_nextTurnButton.gameObject.SetActive(false);
                    MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(true);
                    Game.g_game.isSimulationMode = true;
                }
            }

            // Ads, operatives and activists are recreated as icons from their stored IDs, owners
            // and states, so later lookups by piece UID can still reach them.
            foreach(CAd ad in m_adList)
            {
                MAP_ICON_DATA adData = CPMGamePieceManager.CreateAdIcon(ad.GetWhoCreated(), ad.IsSingleState(), ad.GetCurrentState(), ad.GetID());

                adData.playSound = false;
                Game.g_game.AddIcon(adData);
            }

            foreach (COperative op in m_operativeList)
            {
                MAP_ICON_DATA oprData = CPMGamePieceManager.CreateOperativeIconData(GetPlayer(op.GetOwningPlayer()), op.GetState(), op.GetID());
                oprData.playSound = false;
                Game.g_game.AddIcon(oprData);
            }

            foreach (CPoliticalActivist act in m_activistList)
            {
                MAP_ICON_DATA actData = CPMGamePieceManager.CreateActivistIconData(GetPlayer(act.GetOwner()), act.GetState(), act.GetActivistType(), act.GetID());
                actData.playSound = false;
                Game.g_game.AddIcon(actData);
            }

            // Only events still marked active get their icons back. The cast follows the event
            // type, and other types are skipped.
            foreach (MapEvent evDesc in m_mapEvents)
            {
                if (evDesc.isActive)
                {
                    if (evDesc.GetEventType() == MapEventType.Interview)
                    {
                        ((InterviewEvent)evDesc).CreateIcon();
                    }
                    else if (evDesc.GetEventType() == MapEventType.TownHall)
                    {
                        ((TownHallEvent)evDesc).CreateIcon();
                    }
                    else if (evDesc.GetEventType() == MapEventType.PoliticalOpportunity)
                    {
                        ((PoliticalOpportunityEvent)evDesc).CreateIcon();
                    }
                }
            }
            // A save made in week 0 replays the opening report. Any later week goes through
            // UpdateQuarterlyNewsItems, which shows a report only when the week is a quarter mark.
            if (GetCurrentWeek() == 0)
            {
                CGameStatusNewsItem CampaignUpdate = new CGameStatusNewsItem();
                CampaignUpdate.SetTopEntryText("Election Begins");
                CampaignUpdate.CalcGameUpdateDescription();
                if (!Game.g_game.isSimulationMode)
                {
                    PopupManager.UnhidePopup_QuarterlyReport(CampaignUpdate, () =>
                    {
                        PopupManager.UnhidePopup_Help(AssetBundleManager.LoadAsset<Sprite>("PopTut_Move", "uiassets"), Constants.HELP_MOVEMENT);
                    });
                }
            }
            else
            {
                UpdateQuarterlyNewsItems();
            }
        }


        // Create the pieces for the candidates
        for (players = 0; players < 2; players++)
        {
            // Runs for both new and loaded games. A loaded candidate starts where it was saved and
            // a new one in its home state. The icon UID is stored on the player for
            // GetPlayerFromCandidate, SelectLocalPlayerCandidate and the delayed deselect below.
            CPlayerInfo pPlayer = GetPlayer(players);
            CCandidateInfo candidate = pPlayer.GetCandidate();
            if (candidate != null)
            {
                int startState = candidate.m_homeState;
                if (isLoadedGame)
                {
                    startState = pPlayer.GetCurrentState();
                }
                
                MAP_ICON_DATA IconData = CPMGamePieceManager.CreateCandidateIconData(candidate, startState);
                pPlayer.SetCandidatePieceUID(IconData.strIconUID);
                IconData.playSound = false;
                Game.g_game.AddIcon(IconData);

                pPlayer.IsLocalPlayer();
            }
        }

        // Because the dirty flag was raised at the top of StartGame, this CalcStateVotes pass
        // computes every state.
        MainGameWnd.SetMapInfoDirty();
        this.CalcStateVotes();

        // Do this AFTER icons are placed
        MainGameWnd.OnNewTurn();

        // Set up lights list
        foreach (WorldLight worldLight in FindObjectsOfType<WorldLight>())
        {
            // Lights are gathered after the rest of setup. DisableLights and EnableLights act only
            // on this list.
            Light light = worldLight.GetComponent<Light>();
            if (light != null)
            {
                m_lights.Add(light);
            }
        }

        // Deselection waits until the current player's candidate piece exists in the piece
        // manager, since the piece may not be registered yet when StartGame returns.
        Game.g_game.DelayFunctionUntil(
            () =>
            {
                SelectedObjectPanel.DeselectGamePiece();
            },
            () =>
            {
                return g_World != null && g_World.GetCurrentPlayer() != null && CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(g_World.GetCurrentPlayer().GetCandidatePieceUID()) != null;
            });

    }

    /// <summary>
    /// This initializes the state voters to be in favor of a given candidate.
    /// </summary>
    /// <param name="playerID">Candidate (0 or 1)</param>
    public void InitializeStateValues(int playerID)
    {
        // Adds 5 enthusiasm for this player in each state the map returns. CState is tested with
        // Unity's implicit bool, so missing or destroyed states are skipped.
        int iNumStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < iNumStates; i++)
        {
            if (CMap.g_CMap.GetState(i))
            {
                GetPlayer(playerID).AdjustEnthusiasmInState(5.0f, i);
            }
        }

    }

    /// <summary>
    /// This clears strategy data - toggling it into a unitialized form.
    /// </summary>
    public void ClearStrategyData()
    {
        // Appends one value per state, so it relies on Clear having emptied m_strategyMapData
        // first. A second call without Clear would double the list's length.
        CPlayerInfo opponent = GetCurrentOpponent();
        // A left-party player starts with the states flagged strategy-default-left set to
        // PARTY_LEFT, and a right-party player with the states flagged default-right set to
        // PARTY_RIGHT. Every other state gets the opponent's party. With no opponent the list
        // stays empty.
        bool isLeftParty = GetCurrentPlayer().GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT;
        bool isOppositionParty = false;

        if (opponent != null)
        {
            for (int i = 0; i < CMap.g_CMap.GetNumStates(); i++)
            {
                if (isOppositionParty == true)
                {
                    m_strategyMapData.Add((Int32)opponent.GetPoliticalParty());
                }
                else if ((isLeftParty == true) && (CMap.g_CMap.GetState(i).GetStrategyDefaultLeft() == true ))
                {
                    m_strategyMapData.Add((Int32)PartyCategories.PARTY_LEFT);
                }
                else if ((isLeftParty == false) && (CMap.g_CMap.GetState(i).GetStrategyDefaultRight() == true))
                {
                    m_strategyMapData.Add((Int32)PartyCategories.PARTY_RIGHT);
                }
                else
                {
                    m_strategyMapData.Add((Int32)opponent.GetPoliticalParty());
                }
            }
        }
    }

    /// <summary>
    /// Initializes the game values.  Not currently used, but subject to be.
    /// </summary>
    public void InitializeGameValues()
    {
        // Resets only the player index and the player list, leaving every other collection as it
        // was.
        ulCurrentPlayer = 0;
        m_lPlayers = new List<CPlayerInfo>();
    }

    // Create a save state from the current game
    public SaveAndLoadGame.SaveGameData CreateSaveState()
    {
        // Stores references to the live collections, not copies, so the state object sees later
        // changes until Clear swaps in new lists. Derived caches such as m_ppStateVotesFor are not
        // saved; StartGame rebuilds them through CalcStateVotes after a load.
        SaveAndLoadGame.SaveGameData state = new SaveAndLoadGame.SaveGameData();
        state.playerInfo = m_lPlayers;
        state.currentPlayer = ulCurrentPlayer;
        state.currentWeek = ulCurrentWeek;
        state.weekGoal = ulWeekGoal;
        state.m_difficulty = m_difficulty;
        state.m_startingFundsMultiplier = m_startingFundsMultiplier;
        state.gameSpeed = ulGameSpeed;
        state.weeklyPollingData = m_WeeklyPollingData;
        state.mapIssueImportanceModifiers = m_mapIssueImportanceModifiers;
        state.mapOperativeAdjustments = m_mapOperativeAdjustments;
        state.adList = m_adList;
        state.activistList = m_activistList;
        state.operativeList = m_operativeList;
        state.newsItems = m_newsItems;
        state.randomEvents = m_randomEvents;
        state.mapEvents = m_mapEvents;
        state.strategyMapData = m_strategyMapData;
        state.winningCandidateEachWeek = aulWinningCandidate;
        state.cachedCoinFlips = m_cachedCoinFlips;

        return state;
    }

    // Load from existing state
    public void LoadState(SaveAndLoadGame.SaveGameData stateToLoad)
    {
        // Adopts the saved objects directly. StartGame then rebuilds the AI controllers, icons and
        // vote cache around them.
        m_lPlayers = stateToLoad.playerInfo;
        ulCurrentPlayer = stateToLoad.currentPlayer;
        ulCurrentWeek = stateToLoad.currentWeek;
        ulWeekGoal = stateToLoad.weekGoal;
        m_difficulty = stateToLoad.m_difficulty;
        m_startingFundsMultiplier = stateToLoad.m_startingFundsMultiplier;
        ulGameSpeed = stateToLoad.gameSpeed;
        m_WeeklyPollingData = stateToLoad.weeklyPollingData;
        m_mapIssueImportanceModifiers = stateToLoad.mapIssueImportanceModifiers;
        m_mapOperativeAdjustments = stateToLoad.mapOperativeAdjustments;
        m_adList = stateToLoad.adList;
        m_activistList = stateToLoad.activistList;
        m_operativeList = stateToLoad.operativeList;
        m_newsItems = stateToLoad.newsItems;
        m_randomEvents = stateToLoad.randomEvents;
        m_mapEvents = stateToLoad.mapEvents;
        m_strategyMapData = stateToLoad.strategyMapData;
        aulWinningCandidate = stateToLoad.winningCandidateEachWeek;
        m_cachedCoinFlips = stateToLoad.cachedCoinFlips;
        // A save without flips gets an empty list, which GetCachedCoinFlipForState then fills on
        // demand.
        if (m_cachedCoinFlips == null)
        {
            m_cachedCoinFlips = new List<int>();
        }
    }

    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //  PLAYER

    public void NewPlayer(CCandidateInfo candidate, CCandidateInfo runningMate, int iPlayerType)
    {
        // The new player's ID is its position in the list, so the first call gives ID 0 and the
        // second ID 1. IDs are used as list indices everywhere else.
        int playerID = m_lPlayers.Count;

        m_lPlayers.Add(new CPlayerInfo(playerID, candidate, runningMate, iPlayerType));

        if (iPlayerType == (Int32)PLAYERTYPES.PLAYERTYPE_AI)
        {
            // An AI player gets a CompPlayer on an instantiated object. It is bound to the new ID
            // and player, and stored on the player for later AI calls such as AISelectRunningMate.
            GameObject go = new GameObject("AIController");
            CompPlayer AI = UnityEngine.Object.Instantiate(go).AddComponent<CompPlayer>();
            AI.SetPlayerID(playerID);
            AI.SetPlayer(m_lPlayers[playerID]);
            m_lPlayers[m_lPlayers.Count-1].SetPlayerAIController ( AI );
        }
    }

    /// <summary>
    /// Wipes out all player data - not used.
    /// </summary>
    public void ClearPlayers()
    {
        // Replaces only the player list. GetCurrentPlayer returns null afterwards until NewPlayer
        // runs again.
        m_lPlayers = new List<CPlayerInfo>();
    }

    public CPlayerInfo GetPlayer(int iIndex)
    {
        // Returns null for an index at or past Count; this test does not catch a negative index.
        if (m_lPlayers.Count > iIndex)
        {
            return m_lPlayers[iIndex];
        }
        return null;
    }

    public Int32 GetPlayerIDFromParty(PartyCategories party)
    {
        // Returns 1 whenever player 0 is not in the party, without looking at player 1.
        if (m_lPlayers[0].GetPoliticalParty() == (Int32)party)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public CState GetStatePlayerIsIn(int iIndex)
    {
        CState StateControl = null;
        CPlayerInfo PlayerInfo = GetPlayer(iIndex);
        if (PlayerInfo != null)
        {
            // Uses the candidate's m_iCurrentState, which MovePiece updates as soon as the
            // candidate starts moving to another state.
            StateControl = CMap.g_CMap.GetState(PlayerInfo.GetCandidate().m_iCurrentState);
        }
        return StateControl;
    }

    // Game setup functions
    /// <summary>
    /// Setter for the difficulty
    /// </summary>
    /// <param name="difficultyLevel">[0,5]</param>
    public void SetDifficulty(int difficultyLevel)
    {
        // AttendTownHall reads this back through GetDifficulty to size the AI bonus.
        m_difficulty = difficultyLevel;
    }

    public int GetDifficulty()
    {
        return m_difficulty;
    }

    /// <summary>
    /// Getter for the funds factor
    /// </summary>
    /// <returns>Value to be multiplied against the player's score.</returns>
    public float GetStartingFundsFactor()
    {
        return m_startingFundsMultiplier;
    }

    public void SetStartingFundsFactor(float newValue)
    {
        m_startingFundsMultiplier = newValue;
    }

    public void TogglePause()
    {
        m_bIsPaused = !m_bIsPaused;
    }

    //////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////
    //  CYCLES

    public void EndTurn()
    {
        // Kept for the bankruptcy check near the end, which tests only this player's money.
        CPlayerInfo pLocationPlayer = GetCurrentPlayer();
        // Every state left in a player's no-presence list loses this 1 enthusiasm. The candidate's
        // current state gains the 3 set on the next line.
        float fEnthusiasmLoss = 1.0f;
        float fHQLevelThreeEnthusiasmBonus = 3.0f;

        // Get list of all states that do not have headquarters in them
        List<List<int>> alNoHQ = new List<List<int>>(2);
        // alNoHQ[p] starts as every state ID for player p. States where p has an HQ, an operative
        // or the candidate, or where an ad targets p, are removed, and the rest decay.
        int iNumStates = CMap.g_CMap.GetNumStates();
        alNoHQ.Add(new List<int>(iNumStates));
        alNoHQ.Add(new List<int>(iNumStates));


        for (int i = 0; i < iNumStates; i++)
        {
            alNoHQ[0].Add(i);
            alNoHQ[1].Add(i);
        }

        for (int i = 0; i < iNumStates; i++)
        {
            CState Estado = CMap.g_CMap.GetState(i);
            if (Estado != null)
            {
                // HQLEVEL_NONE means no HQ, so any other level keeps that state out of the
                // player's decay list.
                if (g_World.GetPlayer(0).GetHQLevelInState(i) != (Int32)HQLEVELS.HQLEVEL_NONE)
                {
                    alNoHQ[0].Remove(i);
                }
                if (g_World.GetPlayer(1).GetHQLevelInState(i) != (Int32)HQLEVELS.HQLEVEL_NONE)
                {
                    alNoHQ[1].Remove(i);
                }

                // HQ bonuses come first, then each player's ideology-based enthusiasm score for
                // this state.
                ApplyHQBonusesInState(i);

                // Apply Ideological-based enthusiasm bonus
                g_World.GetPlayer(0).AdjustEnthusiasmInState(g_World.GetPlayer(0).GetPoliticalScore(Constants.IS_ENTHUSIASMBONUS, i), i);
                g_World.GetPlayer(1).AdjustEnthusiasmInState(g_World.GetPlayer(1).GetPoliticalScore(Constants.IS_ENTHUSIASMBONUS, i), i);

                int iNumOfIssues = CMap.g_CMap.GetNumIssues();
                CIssueList CurrentList = new CIssueList();
                Estado.GetImportantIssues(PartyCategories.NUM_PARTY_CATEGORIES, ref CurrentList, iNumOfIssues);
            }
        }

        // Calc operative duties here
        for (int i = 0; i < m_operativeList.Count; ++i)
        {
            // Each operative applies its effect and shields its state from decay for its owner.
            // List<int>.Remove drops the first match and does nothing if the state was already
            // removed.
            COperative op = m_operativeList[i];
            if (op != null)
            {
                op.Apply();

                alNoHQ[op.GetOwningPlayer()].Remove(op.GetState());
            }
        }

        // Add all staff to their campaign HQs    
        for (int i = 0; i < 2; i++)
        {
            // The state holding each candidate is spared from decay and gets +3 enthusiasm for
            // that player.
            CPlayerInfo pPlayer = g_World.GetPlayer(i);
            CState pState = CMap.g_CMap.GetState(pPlayer.GetCurrentState());

            if (pState)
            {
                alNoHQ[i].Remove(pState.GetStateID());
                pPlayer.AdjustEnthusiasmInState(fHQLevelThreeEnthusiasmBonus, pState.GetStateID());
            }
        }

        // Increment the timer for all ads in the game
        foreach(CAd ad in m_adList)
        {
            // Each ad ages by one week and applies. Its state is removed from the decay list of
            // the player it targets, not of its creator.
            ad.IncrementTimeInState(1);
            ad.ApplyAd();

            // Also, any ad that has contributed to state during this last cycle, must shore up enthusiasm loss
            alNoHQ[ad.GetWhoTargeted().GetID()].Remove(ad.GetCurrentState());
        }

        // Lose enthusiasm in states with no headquarters
        for (int i = 0; i < alNoHQ.Count; i++)
        {
            for (int j = 0; j < alNoHQ[i].Count; j++)
            {
                // Whatever is left loses 1 enthusiasm. For example, with 50 states, HQs in 3,
                // operatives in 2 others, the candidate in a sixth and an ad in a seventh, 43
                // states each lose 1.
                int stateID = alNoHQ[i][j];
                {
                    g_World.GetPlayer(i).AdjustEnthusiasmInState(-fEnthusiasmLoss, stateID);
                }
            }
        }

        // The national poll after this turn's effects is stored under the current week index.
        SetPollingData(GetCurrentWeek(), CalcPollingData());


        // do end turn logic for AI's i.e. budget for ad staffers 
        for (int i = 0; i < 2; i++)
        {
            if (g_World.GetPlayer(i) != null)
            {
                // Per-player end-of-turn work, such as AI budgeting, runs before the election
                // check.
                g_World.GetPlayer(i).PerformEndTurnLogic();
                int playerType = g_World.GetPlayer(i).GetPlayerType();
            }
        }

        // When the week has reached the goal, the turn ends in an election: each state's
        // WhoWouldWin result goes out through Game.RequestElection. Vote recalculation, event
        // triggers and bankruptcy handling are then skipped.
        if (GetCurrentWeek() == GetWeekGoal())
        {
            GAMEMSG_ELECTIONRESULTSDATA msg = new GAMEMSG_ELECTIONRESULTSDATA();
            iNumStates = CMap.g_CMap.GetNumStates();

            for (int i = 0; i < iNumStates; ++i)
            {
                CState pState = CMap.g_CMap.GetState(i);
                msg.aWinner[i] = pState.WhoWouldWin();
            }

            Game.g_game.RequestElection(msg);
        }
        else
        {
            // Recomputes votes only for states flagged dirty, unless the global flag is set.
            CalcStateVotes();


            // For each of the random events, check if they are triggered
            for (int i = 0; i < m_randomEvents.Count; ++i)
            {
                // Because of the break, only the first random event scheduled for this week fires;
                // others on the same week are not started.
                if (m_randomEvents[i].GetTriggeringTurn() == GetCurrentWeek())
                {
                    Game.g_game.CreateRandomEvent(m_randomEvents[i]);
                    break;
                }
            }

            // Check for any events that need to become active/inactive
            for (int i = 0; i < m_mapEvents.Count; i++)
            {
                // An event starts on its triggering turn and ends when the week equals trigger +
                // duration. An event at week 5 with duration 1 therefore shows its icon in week 5
                // and loses it in week 6. Interviews are applied straight to their target player,
                // and ending an interview does nothing here.
                if (m_mapEvents[i].GetTriggeringTurn() == GetCurrentWeek())
                {
                    // Event should be active and is part of the settings
                    switch (m_mapEvents[i].GetEventType())
                    {
                        case MapEventType.Interview:
                            ((InterviewEvent)m_mapEvents[i]).Apply(m_mapEvents[i].iTargetPlayer);
                            break;
                        case MapEventType.TownHall:
                            ((TownHallEvent)m_mapEvents[i]).CreateIcon();
                            break;
                        case MapEventType.PoliticalOpportunity:
                            ((PoliticalOpportunityEvent)m_mapEvents[i]).CreateIcon();
                            break;
                    }
                }
                if ((m_mapEvents[i].GetTriggeringTurn() + m_mapEvents[i].GetDuration()) == GetCurrentWeek())
                {
                    // Event should be inactive and is part of the settings
                    switch (m_mapEvents[i].GetEventType())
                    {
                        case MapEventType.Interview:
                            break;
                        case MapEventType.RandomEvent:
                            break;
                        case MapEventType.TownHall:
                            ((TownHallEvent)m_mapEvents[i]).DestroyIcon();
                            break;
                        case MapEventType.PoliticalOpportunity:
                            ((PoliticalOpportunityEvent)m_mapEvents[i]).DestroyIcon();
                            break;
                    }
                }
            }

            // A negative balance shows a message (outside simulation) and asks Game for the
            // bankruptcy donor. The penalty text is m_BankruptcyCount + 2 percent, so a count of 0
            // reads -2% and a count of 1 reads -3%.
            if (pLocationPlayer.GetMoney() < 0)
            {
                MessageBox.MessageBoxInfo info = new MessageBox.MessageBoxInfo();
                info.isYesNo = false;
                info.title = "Unpopular Donor";
                info.message = "You've run out of money, but a donor has stepped forward to bail out your campaign. The good news is that you now have $100,000 in you war chest to continue your campaign. The bad news is that many voters distrust anyone associated with this donor - which now includes you.";
                info.details = "+$100,000\r\n-";
                info.details += (pLocationPlayer.m_BankruptcyCount + 2).ToString();
                info.details += "% National Enthusiasm Penalty";
                if (!Game.g_game.isSimulationMode)
                {
                    PopupManager.UnhidePopup_MessageBox(info);
                }

                Game.g_game.RequestPlayerBankruptcyDonor(pLocationPlayer.GetID());
            }
        }
        

        // Runs after the election check as well, so quarter and last-week reports appear on the
        // matching weeks.
        UpdateQuarterlyNewsItems();

        // Select your running mate this turn
        if (GetCurrentWeek() == GetWeekGoal() / 2)
        {
            // The running mate is chosen when the week equals half the goal in integer math, for
            // example week 13 of 26 or week 10 of 21. A human gets the candidate screen loaded
            // additively over the hidden main window, with world updates paused through
            // RunningMateController.g_bPause; an AI picks directly.
            if (GetCurrentPlayer().GetPlayerType() == (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN)
            {
                // Send message that we should NOT update the world state while the running mate is being selected
                RunningMateController.g_bPause = true;

                // Open the running mate selection screen
                NewGameScreenController.g_isRunningMateMode = true;
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("NewGameScene", LoadSceneMode.Additive);
                MainGameWnd.g_MainGameWnd.transform.root.gameObject.SetActive(false);
                // Unsubscribing before subscribing keeps exactly one RunningMateSelected handler
                // registered, even if this branch runs more than once.
                NewGameScreenController.OnRunningMateSelected -= new NewGameScreenController.CandidateSelectedDelegate(this.RunningMateSelected);
                NewGameScreenController.OnRunningMateSelected += new NewGameScreenController.CandidateSelectedDelegate(this.RunningMateSelected);
            }
            else
            {
                GetCurrentPlayer().GetPlayerAIController().AISelectRunningMate();
            }

            CPlayerInfo pPlayer2 = GetCurrentOpponent();
            // An AI opponent also chooses its running mate on this turn; this branch does nothing
            // for a human opponent.
            if (pPlayer2.GetPlayerType() == (Int32)PLAYERTYPES.PLAYERTYPE_AI)
            {
                pPlayer2.GetPlayerAIController().AISelectRunningMate();
            }
        }

        if (Game.g_game.IsMultiplayer() && Game.g_game.IsInDebugMode())
        {
            Game.g_game.SendDataSyncMessage(World.g_World.CalcPollingData());
        }

        // Main UI needs updating, adjust polling numbers
        MainGameWnd.OnNewTurn();

        // Clear out the newsticker
        NewsTicker.Instance.ClearTicker();

        // Reselects the local candidate without sound, so the new turn starts with it active.
        SelectLocalPlayerCandidate(false);

    }

    /// <summary>
    /// Callback function when the running mate is selected for the local player.
    /// </summary>
    private void RunningMateSelected (string candidateInternalName)
    {
        // Undoes what EndTurn did when it opened the screen: shows the main window again and turns
        // running-mate mode off. World updates resume only after the choice has been requested.
        MainGameWnd.g_MainGameWnd.transform.root.gameObject.SetActive(true);
        NewGameScreenController.g_isRunningMateMode = false;
        Game.g_game.RequestSetRunningMate((Int32)GetCurrentPlayerID(),
                                          candidateInternalName);
        RunningMateController.g_bPause = false;
    }

    // Does calculations of enthusiasm bonuses
    public void ApplyHQBonusesInState(Int32 StateID)
    {
        // EndTurn calls this once per state for both players.
        CPlayerInfo TabulatePlayer;
        CState Tstate = CMap.g_CMap.GetState(StateID);

        for (int i = 0; i < 2; i++)
        {
            // Candidate based
            TabulatePlayer = g_World.GetPlayer(i);
            if (TabulatePlayer != null)
            {
                float fCampaignScaleFactor = 0;
                float fIdeologyScaleFactor = 0;

                int nHQType = TabulatePlayer.GetHQTypeInState(StateID);
                // The base bonus for the HQ type comes from DataManager. Both scale factors are 0,
                // so the next line leaves fHQBonus unchanged.
                float fHQBonus = DataManager.GetHQEnthusiasmBonus(nHQType);

                fHQBonus += fHQBonus * fCampaignScaleFactor + fHQBonus * fIdeologyScaleFactor;

                // Level-1 HQ types (plain, ad and fundraising) also pay their money bonus. Every
                // level adds the bonus in its own state and a third of it in each adjacent state,
                // so a bonus of 6 gives +6 here and +2 in each neighbour. HQ types in none of the
                // three groups, such as the home HQ, get nothing from this method.
                if (nHQType == (int)HQTYPES.HQTYPE_LEVEL1 || nHQType == (int)HQTYPES.HQTYPE_LEVEL1_AD || nHQType == (int)HQTYPES.HQTYPE_LEVEL1_FUNDRAISE)
                {
                    TabulatePlayer.AdjustMoney(DataManager.GetHQMoneyBonus(nHQType));
                    TabulatePlayer.AdjustEnthusiasmInState(fHQBonus, Tstate.GetStateID());
                    g_World.AdjustPlayerEnthusiasmInAdjacentStates(Tstate.GetStateID(), fHQBonus / 3.0f, i);
                }
                else if (nHQType == (int)HQTYPES.HQTYPE_LEVEL2 || nHQType == (int)HQTYPES.HQTYPE_LEVEL2_AD || nHQType == (int)HQTYPES.HQTYPE_LEVEL2_FUNDRAISE)
                {
                    TabulatePlayer.AdjustEnthusiasmInState(fHQBonus, Tstate.GetStateID());
                    g_World.AdjustPlayerEnthusiasmInAdjacentStates(Tstate.GetStateID(), fHQBonus / 3.0f, i);
                }
                else if (nHQType == (int)HQTYPES.HQTYPE_LEVEL3 || nHQType == (int)HQTYPES.HQTYPE_LEVEL3_AD || nHQType == (int)HQTYPES.HQTYPE_LEVEL3_FUNDRAISE)
                {
                    TabulatePlayer.AdjustEnthusiasmInState(fHQBonus, Tstate.GetStateID());
                    g_World.AdjustPlayerEnthusiasmInAdjacentStates(Tstate.GetStateID(), fHQBonus / 3.0f, i);
                }

            }
        }
    }

    /// <summary>
    /// Adds the same bonus in each listed neighbour; a state with no adjacent states leads to no
    /// change.
    /// </summary>
    public void AdjustPlayerEnthusiasmInAdjacentStates(Int32 StateID, float fEnthusiasmBonus, int iPlayerID)
    {
        CState cTargState = CMap.g_CMap.GetState(StateID);
        CPlayerInfo cPlayer = g_World.GetPlayer(iPlayerID);
        for (int i = 0; i < cTargState.GetNumAdjacentStates(); ++i)
        {
            cPlayer.AdjustEnthusiasmInState(fEnthusiasmBonus, cTargState.GetAdjacentStates()[i]);
        }
    }


    /// <summary>
    /// Raises the global dirty flag because the change touches every state's issue weighting. It
    /// then recalculates that party's important issues in each state.
    /// </summary>
    public void AdjustNationalIdeologyModifier(string strIssueTag, Int32 iPartyID, float fAdjustment)
    {
        SetStateVotesDirty();

        int iNumStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < iNumStates; ++i)
        {
            IssueImportanceModifiers issueImportance = GetIssueImportanceModifiersForState(i, strIssueTag);
            if (issueImportance != null)
            {
                issueImportance.AdjustIdeologyModiferImportance(iPartyID, fAdjustment);
            }
            CMap.g_CMap.GetState(i).ReCalcImportantIssues(iPartyID);
        }
    }


    /// <summary>
    /// Unlike the modifier change above, this does not mark votes dirty. It only changes the bonus
    /// that GetIdeologyAdEnthusiasmBonus later reads.
    /// </summary>
    public void AdjustNationalIdeologyAdEnthusiasmBonus(string strIssueTag, Int32 iPartyID, float fAdjustment)
    {
        int iNumStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < iNumStates; ++i)
        {
            IssueImportanceModifiers issueImportance = GetIssueImportanceModifiersForState(i, strIssueTag);
            if (issueImportance != null)
            {
                issueImportance.AdjustIdeologyAdEnthusiasmBonus(iPartyID, fAdjustment);
            }
        }
    }

    /// <summary>
    /// A read-only lookup, so querying a state or issue without modifiers does not add entries to
    /// the dictionary.
    /// </summary>
    public float GetIdeologyAdEnthusiasmBonus(string strIssueTag, int iStateID, Int32 iPartyID)
    {
        IssueImportanceModifiers issueImportance = GetIssueImportanceModifiersForState(iStateID, strIssueTag, true);
        if (issueImportance != null)
        {
            return issueImportance.GetIdeologyAdEnthusiasmBonus(iPartyID);
        }
        return 0.0f;
    }

    /// <summary>
    /// Candidates and operatives need enough stamina and a different destination state, activists
    /// need only stamina, and any other piece type passes. A piece that is already moving is
    /// rejected.
    /// </summary>
    public bool ValidateMove(GAMEMSG_ICONMOVEDATA rData)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        bool bCanMove = true;

        CPMGamePiece pIcon = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(rData.strUID);
        if (pIcon.IsMoving())
            return false;

        CPlayerInfo pPlayer = g_World.GetPlayerFromIcon(pIcon);

        //check for stamina
        bool bMoveSameState = false;
        if (pIcon.IsCandidate() || pIcon.IsOperative())
        {
            // bMoveSameState holds true when the destination differs from the piece's current
            // state.
            bMoveSameState = pIcon.m_iStateID != rData.lStateID;
            bCanMove = pPlayer.HasEnoughStamina(rData.lStaminaCost) & bMoveSameState;
        }
        else if (pIcon.IsActivist())
        {
            bCanMove = pPlayer.HasEnoughStamina(rData.lStaminaCost);
        }

        // The stamina message appears only when a move to another state failed and the mover is
        // the local player. A candidate dropped back in its own state, or an activist short of
        // stamina, is refused without a message.
        if (!bCanMove && bMoveSameState)
        {
            if (pPlayer.GetID() == g_World.GetCurrentPlayerID())
            {
                if (!Game.g_game.isSimulationMode)
                {
                    PopupManager.UnhidePopup_MessageBox(
                        new MessageBox.MessageBoxInfo
                        {
                            title = Localization.GetString("MainUIWindow", "NotEnoughStaminaTitle"),
                            message = Localization.GetString("MainUIWindow", "NotEnoughStaminaMessage")
                        });
                }
            }
        }

        return bCanMove;
    }

    public bool ValidateFundRaiser(GAMEMSG_FUNDRAISEDATA data)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        bool bCanFundRaise = false;

        // Needs 3 stamina, the same amount PerformFundRaising takes.
        if (GetPlayer(data.ulPlayerID).HasEnoughStamina(3))
        {
            bCanFundRaise = true;
        }
        return bCanFundRaise;
    }

    public bool ValidateHQUpgrade(GAMEMSG_HQDATA rData)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        bool bCanUpgrade = false;
        CPlayerInfo pPlayer = g_World.GetPlayer(rData.ulPlayerID);
        CState pState = CMap.g_CMap.GetState(rData.ulStateID);

        if (pPlayer != null && pState != null)
        {
            int iHQType = pPlayer.GetHQTypeInState(pState.GetStateID());
            int iCurrLevel = pPlayer.GetHQLevelInState(pState.GetStateID());

            // Needs 4 stamina, matching BuildHQ's cost, and a current level below HQLEVEL_3. A
            // missing player or state refuses the upgrade.
            bCanUpgrade = pPlayer.HasEnoughStamina(4) &&
                          iCurrLevel < (int)HQLEVELS.HQLEVEL_3;
        }

        return bCanUpgrade;
    }

    /// <summary>
    /// Purchase cost of the given HQ type from DataManager.HQData; the index must be a valid HQ
    /// type.
    /// </summary>
    public float GetHQUpgradeCost(int iHQType)
    {
        return (DataManager.HQData[iHQType].iPurchaseCost);
    }

    // turn_num    amount
    //    1        10,000
    //   12        22,000
    //   24        32,000
    //   36        80,000
    //   47       150,000

    public bool ValidateAd(GAMEMSG_ADDATA data)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        CPlayerInfo pCreator = g_World.GetPlayer(data.AdData.iPlayerWhoCreated);

        int iCost = CAd.CalcInitialCost ( pCreator.GetCandidate().m_iCurrentState, data.AdData.iPlayerWhoCreated );

        // Single-state ads pass without a stamina check, and NewAdvertisement charges them neither
        // stamina nor money. Multi-state ads need the 4 stamina NewAdvertisement takes.
        return data.AdData.singleStateOnly ? true : pCreator.HasEnoughStamina(4);
    }

    public bool ValidateSpeech(GAMEMSG_SPEECHDATA data)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        // Needs 5 stamina, which PerformSpeech takes from a candidate; running-mate speeches are
        // not charged.
        return g_World.GetPlayer(data.ulPlayerID).HasEnoughStamina(5);
    }

    public bool ValidateHireActivist(GAMEMSG_ACTIVISTDATA data)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        // Placing a running mate skips both the money check and the UID check.
        if (data.paType == (int)PoliticalActivists.PA_RUNNINGMATE)
        {
            return true;
        }

        // Check to make sure the player has enough money
        if (g_World.GetPlayer(data.ulOwnerID).HasEnoughMoney(data.iCost) == false)
        {
            return false;
        }

        // Ensure the activist UID is unique
        if (g_World.GetActivist(data.strID) != null)
        {
            // GetActivist returning an object means this UID is already in use.
            return false;
        }

        return true;
    }

    public bool ValidateSetRunningMate(GAMEMSG_RUNNINGMATEDATA data)
    {
        if (IsPostElection() == true)
        {
            return false; 
        }

        // The message must carry the set-running-mate type, the owner must exist, and the chosen
        // candidate must exist and belong to the owner's party.
        if (data.iType != (int)GAMEMSG.GAMEMSG_SET_RUNNING_MATE)
        {
            return false;
        }

        CPlayerInfo playerInfo = g_World.GetPlayer(data.ulOwnerID);
        if (playerInfo == null)
        {
            return false;
        }
        CCandidateInfo runningMate = DataManager.GetCandidateInfo(data.candidateID);
        if (runningMate == null ||
            runningMate.m_politicalParty != playerInfo.GetPoliticalParty())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validator for when you want to buy another ideology.
    /// </summary>
    public bool ValidateIdeologyPurchase(GAMEMSG_PURCHASEIDEOLOGY data)
    {
        if (IsPostElection() == true)
        {
            return false;
        }

        CPlayerInfo pPlayer = g_World.GetPlayer(data.iPlayerPurchaser);

        // Each player can buy an ideology once; after that only the ideology-point balance is
        // checked.
        if ( pPlayer.HasPurchasedIdeology(data.strIdeologyTag) == true )
        {
            return false;
        }

        return pPlayer.HasEnoughIdeologyPoints(data.iPurchaseCost);
    }

    public void AddPiece(GAMEMSG_ICONDATA iconDataMsg)
    {
        MAP_ICON_DATA iconData = iconDataMsg.IconData;
        CPMGamePiece icon = CPMGamePieceManager.g_GameObjectManager.AddPiece(iconData);
        // Types 30 and 31 are the running-mate icon types NewOperative assigns: 31 for a
        // left-party running mate, 30 for right. The owner is found by party: if the current
        // player's side differs from the icon's, the icon belongs to the opponent. For example,
        // with a right-party current player, type 31 gives the opponent the RunningMateController.
        if (iconData.iType == 30 ||
            iconData.iType == 31)
        {
            // Set up the dragging of the running mate
            CPlayerInfo player = GetCurrentPlayer();
            bool isLeftRunningMate = (iconData.iType == 31);
            if ((player.GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT) != isLeftRunningMate)
            {
                player = GetCurrentOpponent();
            }
            icon.gameObject.AddComponent<RunningMateController>().Setup(player, icon);
        }
    }

    public void MovePiece(GAMEMSG_ICONMOVEDATA pData)
    {
        // Stamina and money are charged when the move starts, not when it ends. The owner is found
        // from the piece's party.
        CPMGamePiece icon = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(pData.strUID);
        CPlayerInfo player = g_World.GetPlayerFromIcon(icon);

        player.AdjustStamina(-pData.lStaminaCost);
        player.AdjustMoney(-pData.lMonetaryCost);

        // Captured before m_iStateID is overwritten below, so MoveCompleteCallback can tell
        // whether the piece changed state.
        int initialState = icon.m_iStateID;

        UnityAction moveCompleteCallback = delegate ()
        {
            MoveCompleteCallback(pData, initialState);
        };

        if (icon.IsActivist())
        {
            CPoliticalActivist pActivist = g_World.GetActivist(icon.m_uid);
            // A plantable activist is planted by its first move, and its icon becomes visible.
            // Every moving activist is disabled during the trip and re-enabled by
            // MoveCompleteCallback.
            if (pActivist.IsPlantable() && !pActivist.IsPlanted())
            {
                pActivist.SetPlanted(true);
                CPMGamePieceManager.g_GameObjectManager.SetPieceVisible(icon.gameObject);

                MainGameWnd.SetLocalPlayerInfoDirty();
            }

            pActivist.Enable(false);
            pActivist.SetState(pData.lStateID);
        }

        if ( icon.m_iStateID != pData.lStateID )
        {
            bool bIsCandidate = icon.IsCandidate();
            bool bIsOperative = icon.IsOperative();


            // A candidate's own state changes immediately. The map-event check is chained onto the
            // completion callback, so interviews, town halls and opportunities trigger only after
            // the piece arrives.
            if (bIsCandidate == true)
            {
                player.GetCandidate().m_iCurrentState = pData.lStateID;

                // now check to see if there are any state events
                moveCompleteCallback += delegate ()
                {
                    CheckForMapEvents(player.GetID (), pData.lStateID);
                };
            }
            else if (bIsOperative == true)
            {
                // An operative's state is updated on its COperative record as well as on the
                // piece.
                COperative pOperative = g_World.GetOperative(icon.m_uid);

                if (pOperative != null)
                {
                    pOperative.SetState(pData.lStateID);
                }
            }

            icon.m_iStateID = pData.lStateID;
        }

        // The piece manager animates the piece and then invokes moveCompleteCallback. For a
        // candidate that callback also carries the chained map-event check.
        CPMGamePieceManager.g_GameObjectManager.MovePiece(icon, (Vector3)pData.vDestPos, pData.lStateID, moveCompleteCallback);

        if (icon.IsCandidate() && player.IsLocalPlayer())
        {
            MainGameWnd.SetLocalPlayerInfoDirty();
        }
    }

    public void MoveCompleteCallback(GAMEMSG_ICONMOVEDATA pData, int initialState)
    {
        CPMGamePiece icon = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(pData.strUID);
        CPlayerInfo player = g_World.GetPlayerFromIcon(icon);
        
        // Arriving in a new state gives +2 enthusiasm for a candidate and +1 for an operative.
        // Activists, and moves within the same state, give none.
        if (initialState != pData.lStateID)
        {
            bool bIsCandidate = icon.IsCandidate();
            bool bIsOperative = icon.IsOperative();
                
            if (bIsCandidate || bIsOperative)
            {
                int multiplier = bIsCandidate ? 2 : 1;
                player.AdjustEnthusiasmInState((float)multiplier, pData.lStateID);
            }
        }

        if (icon.IsActivist())
        {
            CPoliticalActivist pActivist = g_World.GetActivist(icon.m_uid);
            pActivist.Enable(true);
        }
    }

    /// <summary>
    /// Called after state events are created so that they can happen after the
    /// state movement is complete. 
    /// </summary>
    public void CheckForMapEvents(int playerID, Int32 stateID)
    {
        // An event fires for this player when it is active this week, targets this player or -1
        // (anyone), sits in the arrival state and is still unclaimed.
        Int32 curTurn = GetCurrentWeek();
        for (int i = 0; i < m_mapEvents.Count; ++i)
        {
            if (m_mapEvents[i].CheckIfActive(curTurn) == true)
            {
                if (m_mapEvents[i].GetTargetPlayer() == -1 || 
                    m_mapEvents[i].GetTargetPlayer() == playerID)
                {
                    if (m_mapEvents[i].GetTargetState() == stateID &&
                        m_mapEvents[i].IsClaimed() == false)
                    {
                        switch (m_mapEvents[i].GetEventType())
                        {
                            case MapEventType.Interview:
                                ((InterviewEvent)m_mapEvents[i]).Apply(playerID);
                                break;
                            case MapEventType.TownHall:
                                ((TownHallEvent)m_mapEvents[i]).Apply(playerID);
                                break;
                            case MapEventType.PoliticalOpportunity:
                                ((PoliticalOpportunityEvent)m_mapEvents[i]).Apply(playerID);
                                break;
                        }
                    }
                }
            }
        }
    }

    // World information functions
    public Int32 GetCurrentWeek ()
    {
        return ulCurrentWeek;
    }

    public float GetWeekFraction ()
    {
        return fWeekFraction;
    }

    public void SetCurrentWeek(Int32 ulValueIn)
    {
        ulCurrentWeek = ulValueIn;
    }

    public void SetWeekFraction (float fPercentDone)
    {
        fWeekFraction = fPercentDone;
    }

    public Int32 GetWeekGoal()
    {
        return ulWeekGoal;
    }

    public void SetWeekGoal (Int32 ulValueIn)
    {
        ulWeekGoal = ulValueIn;
    }

    public Int32 GetGameSpeed()
    {
        return ulGameSpeed;
    }

    public void SetGameSpeed(Int32 valueIn)
    {
        ulGameSpeed = valueIn;
    }

    private void UpdateQuarterlyNewsItems()
    {
        // Show the past quarter progress, and emphasize if you win.

        int iQuarterly = 0;

        // Quarter weeks come from integer division of the goal: for a 26-week game they are 6, 13,
        // 19 and 25, the last week. Any other week returns without a report. If two marks fall on
        // the same week, the earlier branch wins.
        if (GetCurrentWeek() == (GetWeekGoal() / 4))
        {
            iQuarterly = GAMESTATUS_FIRSTQUARTER;
        }
        else if (GetCurrentWeek() == (GetWeekGoal() / 2))
        {
            iQuarterly = GAMESTATUS_SECONDQUARTER;
        }
        else if (GetCurrentWeek() == (GetWeekGoal() * 3 / 4))
        {
            iQuarterly = GAMESTATUS_THIRDQUARTER;
        }
        else if (GetCurrentWeek() == GetWeekGoal() - 1)
        {
            iQuarterly = GAMESTATUS_LASTWEEK;
        }
        else
        {
            return;
        }

        CCandidateInfo pCandidate = GetCurrentPlayer().GetCandidate();
        CCandidateInfo pOpponent = GetCurrentOpponent().GetCandidate();
        PollingData pDataNow = GetPollingData(GetCurrentWeek());

        int ulWinner2;
        // Compares the two candidates' party shares in this week's poll. On a tie the current
        // player counts as leading.
        if (pDataNow[pCandidate.m_politicalParty] >= pDataNow[pOpponent.m_politicalParty])
        {
            ulWinner2 = GetCurrentPlayerID();
        }
        else
        {
            ulWinner2 = GetCurrentOpponentID();
        }

        // Cache data, in case we have to go back in time
        while (aulWinningCandidate.Count <= iQuarterly)
        {
            // Pads the list with -1 so the quarter index can be assigned directly, keeping one
            // winner per quarter for GetWinningCandidate.
            aulWinningCandidate.Add(-1);
        }
        aulWinningCandidate[iQuarterly] = ulWinner2;

        CGameStatusNewsItem GameUpdate = new CGameStatusNewsItem();
        GameUpdate.SetPlayerID(GetCurrentPlayerID());
        GameUpdate.SetCurWeekAsBirthdate();

        // Details
        GameUpdate.CalcGameUpdateDescription();

        // The report is built in every mode but shown only outside simulation.
        if (!Game.g_game.isSimulationMode)
        {
            PopupManager.UnhidePopup_QuarterlyReport(GameUpdate, null);
        }
    }

    /// <summary>
    /// With the default argument, or any quarter not yet stored, this returns the latest stored
    /// winner. With nothing stored it returns a fresh random 0 or 1, which can differ between
    /// calls.
    /// </summary>
    public int GetWinningCandidate(Int32 quarter = Int32.MaxValue)
    {
        if (quarter >= aulWinningCandidate.Count)
        {
            if (aulWinningCandidate.Count == 0)
            {
                return UnityEngine.Random.Range(0, 2);
            }
            return aulWinningCandidate[aulWinningCandidate.Count - 1];
        }

        return aulWinningCandidate[quarter];
    }

    /// <summary>
    /// Compares indices 1 and 0 of this week's poll. The gap is truncated to an int before the
    /// test, so 48.6 against 45.0 (gap 3.6, truncated to 3) is a dead heat, while a gap of 4.0 is
    /// not.
    /// </summary>
    public bool IsDeadHeat()
    {
        PollingData dataNow = GetPollingData(GetCurrentWeek());
        float fCurrWeekSupportMargin_2 = dataNow[1];
        float fCurrWeekSupportMargin_1 = dataNow[0];
        return Mathf.Abs((Int32)(fCurrWeekSupportMargin_2 - fCurrWeekSupportMargin_1)) < 4;
    }

    /// <summary>
    /// Null when no players exist yet, for example after Clear or ClearPlayers.
    /// </summary>
    public CPlayerInfo GetCurrentPlayer()
    {
        if (m_lPlayers == null)
        {
            return null;
        }

        if (m_lPlayers.Count > 0)
        {
            return m_lPlayers[(Int32)ulCurrentPlayer];
        }
        return null;
    }

    public Int32 GetCurrentPlayerID()
    {
        return ulCurrentPlayer;
    }

    /// <summary>
    /// Reads index 1 - ulCurrentPlayer, so once the list is non-empty both players must exist.
    /// </summary>
    public CPlayerInfo GetCurrentOpponent()
    {
        // If the players vector is not empty, return the player
        if (m_lPlayers == null)
        {
            return null;
        }

        if (m_lPlayers.Count > 0)
        {
            return m_lPlayers[1 - (Int32)ulCurrentPlayer];
        }
        return null;
    }

    public Int32 GetCurrentOpponentID()
    {
        return 1 - ulCurrentPlayer;
    }

    /// <summary>
    /// Values of 2 or more are ignored, and the current index stays as it was.
    /// </summary>
    public void SetCurrentPlayerID(Int32 ulValueIn)
    {
        if (ulValueIn < 2)
        {
            ulCurrentPlayer = ulValueIn;
        }
    }

    /// <summary>
    /// Gives the same result as GetCurrentOpponentID for indices 0 and 1.
    /// </summary>
    public int GetLocalOpponentID()
    {
        if (ulCurrentPlayer == (Int32)1)
        {
            return (Int32)0;
        }
        return 1;
    }

    //////////////////////////////////////////////////////////////////////
    public CPlayerInfo GetPlayerFromCandidate(String szIconUID)
    {
        // Matches the candidate piece UID stored by StartGame; null when no player owns that UID.
        for (int i = 0; i < m_lPlayers.Count; i++)
        {
            if (m_lPlayers[i].GetCandidatePieceUID() == szIconUID)
            {
                return m_lPlayers[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Ownership is by party: a piece not in player 0's party is treated as player 1's.
    /// </summary>
    public CPlayerInfo GetPlayerFromIcon(CPMGamePiece icon)
    {
        int party = (int)icon.GetParty();
        CPlayerInfo player;
        if ((int)g_World.GetPlayerParty(0) == party)
        {
            player = g_World.GetPlayer(0);
        }
        else
        {
            player = g_World.GetPlayer(1);
        }

        return player;
    }

    /// <summary>
    /// Returns a player given a party
    /// </summary>
    /// <param name="partyIn">Party to get (left or right)</param>
    /// <returns>Player info object, or if left isn't found, then right will be returned</returns>
    public CPlayerInfo GetPlayerFromParty(PartyCategories partyIn)
    {
        // Falls back to player 1 whenever player 0 is not in the requested party.
        if (m_lPlayers[0].GetPoliticalParty() == (int)partyIn)
        {
            return m_lPlayers[0];
        }
        else
        {
            return m_lPlayers[1];
        }
    }

    public PartyCategories GetPlayerParty(int intID)
    {
        return (PartyCategories)m_lPlayers[intID].GetPoliticalParty();
    }

    /// <summary>
    /// Linear search by party; -1 when no player belongs to it.
    /// </summary>
    public int FindPlayerByParty ( Int32 partyID )
    {
        for ( int i = 0; i < m_lPlayers.Count; i ++ )
        {
            if ( m_lPlayers[i].GetPoliticalParty() == partyID )
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Raises the bankruptcy count that EndTurn uses for its penalty text, and resets the player's
    /// money to 100.
    /// </summary>
    public void onPlayerWentBankrupt(int playerID)
    {
        CPlayerInfo pPlayer = GetPlayer(playerID);
        if (pPlayer != null)
        {
            pPlayer.m_BankruptcyCount += 1;
            pPlayer.SetMoney(100);
        }
    }

    /// <summary>
    /// Does nothing if the candidate is already the active piece. The select calls also skip a
    /// piece that cannot be found.
    /// </summary>
    public void SelectLocalPlayerCandidate(bool playSound = true)
    {
        CPlayerInfo CurPlayer = GetCurrentPlayer();
        if (CurPlayer != null)
        {
            CPMGamePiece gamePiece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(CurPlayer.GetCandidatePieceUID());
            if (gamePiece != CPMGamePieceManager.g_GameObjectManager.GetActivePiece ())
            {
                if (playSound)
                {
                    if (gamePiece != null) { gamePiece.Select(); }
                }
                else
                {
                    if (gamePiece != null) { gamePiece.SelectNoSound(); }
                }
            }
        }
    }

    // News updates


    public void AddToNewsCreateAd(CPlayerInfo playerIn, CAd pAd)
    {
        // Builds an AdNewsItem stamped with the current week, adds it to m_newsItems (which is
        // saved with the game) and posts its details title to the ticker.
        String szAdDescription = "";
        CState pProgressState = CMap.g_CMap.GetState(playerIn.GetCurrentState());

        // Ticker Text
        String TickerText = Localization.GetString("TickerMessages", "AdCampaign");
        List<TextTagReplacement> replacements = new List<TextTagReplacement>();
        replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = playerIn.GetCandidate().m_lastName });
        replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pProgressState.GetName() });
        TextTagReplacer.ReplaceTags(TickerText, replacements);



        AdNewsItem NewsUpdate = new AdNewsItem();
        NewsUpdate.SetCurWeekAsBirthdate();

        // Details
        NewsUpdate.InitFromAd(pAd);
        // The display image comes from the ad when one is passed.
        if (pAd != null)
        {
            pAd.GetAdImage(ref szAdDescription);
            NewsUpdate.SetDisplayImage(szAdDescription);
        }

        NewsUpdate.CalcDescription();

        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNewsFundraise(CPlayerInfo pPlayer, GAMEMSG_FUNDRAISEDATA fundraiserDataIn)
    {
        // Files a FundraiserNewsItem carrying the candidate, state and amount raised, and posts
        // its title to the ticker.
        String TickerText;
        CState pProgressState = CMap.g_CMap.GetState(pPlayer.GetCurrentState());
        CCandidateInfo pCandidate = pPlayer.GetCandidate();

        // Returns without a news item when the candidate's current state is missing.
        if (pProgressState == null || pPlayer == null)
        {
            return;
        }

        // Ticket text
        if ( pCandidate.m_fundraisingAbility < 3 )
        {
            // Fundraising ability below 3 picks a weak-ability ticker key, above 7 a strong one,
            // and anything else a medium one. Each key gets a random suffix from 0 to 4, since
            // Random.Range with ints excludes the top value, so ability 8 uses one of
            // Fundraiser_StrongAbil0 to Fundraiser_StrongAbil4.
            TickerText = "Fundraiser_WeakAbil" + UnityEngine.Random.Range(0, 5);
        }
        else if (pCandidate.m_fundraisingAbility > 7)
        {
            TickerText = "Fundraiser_StrongAbil" + UnityEngine.Random.Range(0, 5);
        }
        else
        {
            TickerText = "Fundraiser_MedAbil" + UnityEngine.Random.Range(0, 5);
        }
        TickerText = Localization.GetString("TickerMessages", TickerText);
        List<TextTagReplacement> replacements = new List<TextTagReplacement>();
        replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = pCandidate.CalcFullname() });
        replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pProgressState.GetName() });
        replacements.Add(new TextTagReplacement { tag = "MoneyRaised", qualifier = -1, replacement = fundraiserDataIn.lNewFunds.ToString() });
        TextTagReplacer.ReplaceTags(TickerText, replacements);

        FundraiserNewsItem NewsUpdate = new FundraiserNewsItem(pCandidate, pProgressState, fundraiserDataIn.lNewFunds);
        NewsUpdate.CalcDescription();
        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNewsCampaignSpeech(CPlayerInfo pCandidateIn, GAMEMSG_SPEECHDATA campaignDataIn)
    {
        String TickerText;
        CState pFocusState = CMap.g_CMap.GetState(pCandidateIn.GetCurrentState());
        CPlayerInfo pCampaignPlayer = g_World.GetPlayer(campaignDataIn.ulPlayerID);
        CPlayerInfo pTargetPlayer = g_World.GetPlayer(campaignDataIn.ulTargetID);
        CIssue pCampaignIssue = CMap.g_CMap.GetIssue(campaignDataIn.szIssue);

        // The speaker is the running mate for running-mate speeches. The ticker key depends on
        // whether the target is the opponent (Opp) or the speaker's own side (Cand), and on for or
        // against, with a random suffix from 0 to 2.
        CCandidateInfo cSpeaker = pCampaignPlayer.GetCandidate();
        if ( campaignDataIn.bIsRunningMate ) 
        { 
            cSpeaker = pCampaignPlayer.GetRunningMate(); 
        }

        if (pTargetPlayer != pCampaignPlayer)
        {
            if (campaignDataIn.bPosition == false)
            {
                TickerText = "CampaignSpeech_Opp_Against" + UnityEngine.Random.Range(0, 3);
            }
            else
            {
                TickerText = "CampaignSpeech_Opp_For" + UnityEngine.Random.Range(0, 3);
            }
        }
        else
        {
            if (campaignDataIn.bPosition == false)
            {
                TickerText = "CampaignSpeech_Cand_Against" + UnityEngine.Random.Range(0, 3);
            }
            else
            {
                TickerText = "CampaignSpeech_Cand_For" + UnityEngine.Random.Range(0, 3);
            }
        }
        TickerText = Localization.GetString("TickerMessages", TickerText);
        List<TextTagReplacement> replacements = new List<TextTagReplacement>();
        replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = cSpeaker.CalcFullname() });
        replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pFocusState.GetName() });
        replacements.Add(new TextTagReplacement { tag = "IssueName", qualifier = -1, replacement = pCampaignIssue.GetDisplayName() });
        replacements.Add(new TextTagReplacement { tag = "TargetName", qualifier = -1, replacement = pTargetPlayer.GetCandidate().CalcFullname() });
        TextTagReplacer.ReplaceTags(TickerText, replacements);

        CampaignNewsItem NewsUpdate = new CampaignNewsItem();
        NewsUpdate.SetCurWeekAsBirthdate();
        NewsUpdate.InitFromSpeechData(campaignDataIn);
        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNewsCampaignHQ(CPlayerInfo pPlayer, GAMEMSG_HQDATA hqDataIn)
    {
        CState pState = CMap.g_CMap.GetState(hqDataIn.ulStateID);
        CCandidateInfo pCandidate = pPlayer.GetCandidate();
        CHeadquarters pHQ = DataManager.HQData[hqDataIn.ulHQType];
        HQUpgradeNewsItem NewsUpdate = new HQUpgradeNewsItem();

        // A level-1 HQ is reported as new and any higher level as an upgrade. BuildHQ calls this
        // after the HQ change, so the level and type stored below are the new ones.
        if (pHQ.iHQLevel == (int)HQLEVELS.HQLEVEL_1)
        {
            // Ticker Text
            String TickerText = Localization.GetString("TickerMessages", "NewHQ");
            List<TextTagReplacement> replacements = new List<TextTagReplacement>();
            replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = pPlayer.GetCandidate().CalcFullname() });
            replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName() });
            replacements.Add(new TextTagReplacement { tag = "HQName", qualifier = -1, replacement = pHQ.strName });
            TextTagReplacer.ReplaceTags(TickerText, replacements);

            NewsUpdate.SetTopEntryText("New HQ");
            NewsUpdate.SetDetailsTitleText("New HQ");
        }
        else
        {
            // Ticker Text
            String TickerText = Localization.GetString("TickerMessages", "UpgradeHQ");
            List<TextTagReplacement> replacements = new List<TextTagReplacement>();
            replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = pPlayer.GetCandidate().CalcFullname() });
            replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName() });
            replacements.Add(new TextTagReplacement { tag = "HQName", qualifier = -1, replacement = pHQ.strName });
            TextTagReplacer.ReplaceTags(TickerText, replacements);
            NewsUpdate.SetTopEntryText("HQ Upgrade");
            NewsUpdate.SetDetailsTitleText("HQ Upgrade");
        }

        NewsUpdate.SetCurWeekAsBirthdate();
        NewsUpdate.SetIconImage ( "" );

        // Details
        NewsUpdate.SetDisplayImage ( "" );
        NewsUpdate.SetBottomEntryText(pCandidate.CalcFullname());
        NewsUpdate.SetBackgroundImage("");
        NewsUpdate.SetHQLevel(pPlayer.GetHQLevelInState(hqDataIn.ulStateID));
        NewsUpdate.SetHQType(pPlayer.GetHQTypeInState(hqDataIn.ulStateID));
        NewsUpdate.SetPlayerID(hqDataIn.ulPlayerID);
        NewsUpdate.SetStateID(hqDataIn.ulStateID);
        NewsUpdate.CalcDescription();

        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNewsInterview ( CPlayerInfo pPlayer, String szForumName, float responseQuality)
    {
        // Filed for every interview. The newspaper popup opens only for the local player outside
        // simulation.
        InterviewNewsItem NewsUpdate = new InterviewNewsItem(szForumName, responseQuality);

        NewsUpdate.SetCurWeekAsBirthdate();
        NewsUpdate.SetIconImage ( "" );
        NewsUpdate.SetPlayerID(pPlayer.GetID());
        NewsUpdate.SetDisplayImage ( "" );
        NewsUpdate.SetTopEntryText("Interview");
        NewsUpdate.SetBottomEntryText(szForumName);
        NewsUpdate.CalcDescription();

        m_newsItems.Add(NewsUpdate);

        if (pPlayer.IsLocalPlayer() && !Game.g_game.isSimulationMode)
        {
            PopupManager.UnhidePopup_Newspaper_Interview(szForumName, pPlayer, responseQuality);
        }

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNews_PurchaseIdeology(CPlayerInfo playerIn, GAMEMSG_PURCHASEIDEOLOGY dataIn)
    {
        // PurchaseIdeology calls this only after FindIdeologyForPlayer has returned an ideology,
        // so on that path the lookup here succeeds.
        Ideology ideologyPurchased = FindIdeologyForPlayer(dataIn.iPlayerPurchaser, dataIn.strIdeologyTag);


        NewsItem NewsUpdate = new NewsItem("", -1, -1);
        NewsUpdate.SetCurWeekAsBirthdate();
        NewsUpdate.SetIconImage("");

        // Details
        NewsUpdate.SetDisplayImage("");
        NewsUpdate.SetTopEntryText(playerIn.GetCandidate().m_lastName + " Fully Supports " + ideologyPurchased.GetDisplayNameFor());
        NewsUpdate.SetBottomEntryText(playerIn.GetCandidate().CalcFullname());

        NewsUpdate.SetDetailsTitleText(playerIn.GetCandidate().m_lastName + " makes Support for " + ideologyPurchased.GetDisplayNameFor() + " a Campaign Cornerstone!");

        // The tags in angle brackets are replaced with the candidate's full name, last name and
        // possessive pronoun and the ideology's display name before the text is stored.
        String details = "<CandidateName> has placed another Ideological plank in <CandidateHisHer> growing campaign platform, today throwing full support behind '<IdeologyName>'. National importance of this issue will be sure to rise, while <CandidateLastName> can look forward to a strong boost in voter enthusiasm and turnout on Election Day.";
        List<TextTagReplacement> replacements = new List<TextTagReplacement>();
        replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = playerIn.GetCandidate().CalcFullname() });
        replacements.Add(new TextTagReplacement { tag = "CandidateLastName", qualifier = -1, replacement = playerIn.GetCandidate().m_lastName });
        replacements.Add(new TextTagReplacement { tag = "CandidateHisHer", qualifier = -1, replacement = playerIn.GetCandidate().GetGenderText_HisHer() });
        replacements.Add(new TextTagReplacement { tag = "IdeologyName", qualifier = -1, replacement = ideologyPurchased.GetDisplayNameFor() });
        details = TextTagReplacer.ReplaceTags(details, replacements);
        NewsUpdate.SetDetailsText(details);

        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    public void AddToNews_AttendTownHall(CPlayerInfo playerIn, GAMEMSG_TOWNHALL_ATTEND dataIn, int pointsIn)
    {
        CState pState = CMap.g_CMap.GetState(dataIn.iState);

        NewsItem NewsUpdate = new NewsItem("", -1, -1);
        NewsUpdate.SetCurWeekAsBirthdate();
        NewsUpdate.SetIconImage ( "" );

        // Details
        NewsUpdate.SetDisplayImage ( "" );
        NewsUpdate.SetTopEntryText ( "Attended Town Hall" );
        NewsUpdate.SetBottomEntryText ( playerIn.GetCandidate().CalcFullname() );

        // Reports the ideology points granted at the town hall; pointsIn reaches the details text
        // through the IdeologyPts tag.
        NewsUpdate.SetDetailsTitleText (playerIn.GetCandidate().m_lastName + " Attends a Town Hall in " + pState.GetName());


        // Details
        String details = "<CandidateName> made the most of <CandidateHisHer> time in <StateName>, engaging with voters in a productive Town Hall. While laying out <CandidateHisHer> vision for the country, <CandidateLastName> took just as much time to listen to voters in attendance. If you were to quantify the event, political experts figure the candidate earned <IdeologyPts> 'Ideology Points' at the Town Hall, which he'll be able to use when shaping his vision for America. It'll be interesting to see how <CandidateLastName> utilizes this newfound messaging muscle.";
        List<TextTagReplacement> replacements = new List<TextTagReplacement>();
        replacements.Add(new TextTagReplacement { tag = "CandidateName", qualifier = -1, replacement = playerIn.GetCandidate().CalcFullname() });
        replacements.Add(new TextTagReplacement { tag = "CandidateLastName", qualifier = -1, replacement = playerIn.GetCandidate().m_lastName });
        replacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName() });
        replacements.Add(new TextTagReplacement { tag = "CandidateHisHer", qualifier = -1, replacement = playerIn.GetCandidate().GetGenderText_HisHer() });
        replacements.Add(new TextTagReplacement { tag = "IdeologyPts", qualifier = -1, replacement = pointsIn.ToString() });
        details = TextTagReplacer.ReplaceTags(details, replacements);

        NewsUpdate.SetDetailsText(details);

        m_newsItems.Add(NewsUpdate);

        NewsTicker.Instance.AddToTicker(NewsUpdate.GetDetailsTitleText());
    }

    /// <summary>
    /// Linear scan that returns the news items stamped with the given week; the list is empty when
    /// none match.
    /// </summary>
    public List<NewsItem> GetNewsItemsByWeek(int week)
    {
        List<NewsItem> items = new List<NewsItem>();
        for (int i = 0; i < m_newsItems.Count; ++i)
        {
            if (m_newsItems[i].GetBirthWeek() == week)
            {
                items.Add(m_newsItems[i]);
            }
        }
        return items;
    }

    /// <summary>
    /// Issues and traits share one index space, issues first and then traits, so this count bounds
    /// GetIssue(int).
    /// </summary>
    public int GetNumIssues ()
    {
        return CMap.g_CMap.GetNumIssues() + CMap.g_CMap.GetNumTraits();
    }

    /// <summary>
    /// With 10 issues and 4 traits, for example, index 3 is issue 3, index 12 is trait 2 and index
    /// 14 returns null.
    /// </summary>
    public CIssue GetIssue(int issueIndex)
    {
        if (issueIndex >= CMap.g_CMap.GetNumIssues())
        {
            issueIndex -= CMap.g_CMap.GetNumIssues();
            if (issueIndex >= CMap.g_CMap.GetNumTraits())
            {
                return null;
            }
            else
            {
                return CMap.g_CMap.GetTrait(issueIndex);
            }
        }
        else
        {
            return CMap.g_CMap.GetIssue(issueIndex);
        }
    }

    /// <summary>
    /// Tries the trait lookup first and feeds its index to GetIssue(int). If that yields nothing,
    /// the issue lookup is tried.
    /// </summary>
    public CIssue GetIssue(string issueTag)
    {
        int index = CMap.g_CMap.FindTraitByTag(issueTag);
        CIssue pIssue = null;
        if (index != -1)
        {
            // It's a trait
            pIssue = GetIssue(index);
        }
        
        if (pIssue == null)
        {
            // It's an issue
            index = CMap.g_CMap.FindIssueByTag(issueTag);
            pIssue = GetIssue(index);
        }
        return pIssue;
    }

    // Player actions
    public bool PerformFundRaising(ref GAMEMSG_FUNDRAISEDATA fundraiseDataOut)
    {
        // Clears the amount first, so a call that fails because the player is in no state leaves 0
        // in the message.
        fundraiseDataOut.lNewFunds = 0;
        CPlayerInfo pPlayer = GetPlayer(fundraiseDataOut.ulPlayerID);
        CCandidateInfo pCandidate = pPlayer.GetCandidate();
        CState pState = GetStatePlayerIsIn(fundraiseDataOut.ulPlayerID);
        if (pState == null)
        {
            return false;
        }

        float fPartyAffiliationFactor = 1.0f;
        PollingData outPolling = new PollingData();
        
        if (pState.GetPollingData(ref outPolling, false))
        {
            outPolling.EvenOutData();
            // The player's party share of the state poll, as a fraction. Without poll data the
            // factor stays at 1.
            fPartyAffiliationFactor = outPolling.fPercents[pPlayer.GetPoliticalParty()] / 100.0f;
        }

        // Worked example with wealth 2,000,000, ability 6, a 40% party share, enthusiasm 45 and
        // two earlier fundraisers here. Base is 400,000; M2 = 400,000 * 0.6 * 0.5 = 120,000; M3 =
        // 48,000; M4 = 24,000; the multiplier is 0.8. That gives 592,000 * 0.8 / 1000 = 473.6,
        // which becomes 473 without an ideology bonus.
        float BaseAmount = pState.GetWealth() * 0.2f;
        float M2 = BaseAmount * (pCandidate.m_fundraisingAbility / 10.0f) * 0.5f;
        float M3 = M2 * fPartyAffiliationFactor;
        // Enthusiasm below 25 makes this term negative, so low enthusiasm reduces the total.
        float M4 = M2 * ((pState.GetPlayerEnthusiasm(fundraiseDataOut.ulPlayerID) - 25.0f) / 100.0f);
        float NumTimesFundraised = pState.GetNumTimesFundraised(fundraiseDataOut.ulPlayerID);
        // Each earlier fundraiser in this state cuts 10%, down to a floor of 12.5% once there have
        // been nine or more.
        float multM5 = Mathf.Max(0.125f, 1.0f - 0.1f * NumTimesFundraised);

        float newFunds = (BaseAmount + M2 + M3 + M4) * multM5 / 1000.0f;
        // The ideology score is a fraction added to 1, so a score of 0.25 raises the amount by a
        // quarter.
        float fIdeologyBonus = 1.0f + pPlayer.GetPoliticalScore(Constants.IS_FUNDRAISINGPERCENT, pState.GetStateID());
        newFunds *= fIdeologyBonus;
        // Truncated to whole units, with a floor of 10.
        fundraiseDataOut.lNewFunds = Mathf.Max(10, (int)newFunds);

        pPlayer.AdjustMoney(fundraiseDataOut.lNewFunds);
        pPlayer.AdjustStamina(-3);
        // Counts this fundraiser, so the next one in the same state gets a smaller multiplier.
        pPlayer.AdjustNumTimesFundraisedInState(pState.GetStateID());

        if (fundraiseDataOut.ulPlayerID == World.g_World.GetCurrentPlayerID() && FundraisingPopup.IsVisible() == true)
        {
            FundraisingPopup.FillWithFundraisingData(fundraiseDataOut);
        }

        // The achievement goes only to the local non-AI player, and only for more than 400 raised
        // at once.
        if (fundraiseDataOut.ulPlayerID == World.g_World.GetCurrentPlayerID() &&
            pPlayer.GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI &&
            fundraiseDataOut.lNewFunds > 400)
        {
            MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.SINGLE_FUNDRAISER_400k);
        }
    
        // Fundraising VFX
        UnityEngine.Object vfx = AssetBundleManager.LoadAsset("vFX_Fundraising", "vfx");

        if (vfx != null)
        {
            // The effect spawns 25 units above the candidate piece and 25 units toward negative z.
            Vector3 pos = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(pPlayer.GetCandidatePieceUID()).gameObject.transform.position;
            pos.y += 25.0f;
            pos.z -= 25.0f;

            Instantiate ( (GameObject) vfx, pos, Quaternion.identity );
        }

        AddToNewsFundraise(pPlayer, fundraiseDataOut);

        return true;
    }

    public void BuildHQ(GAMEMSG_HQDATA pData)
    {
        // A state with no HQ gets a new one of the requested type; otherwise the existing HQ is
        // upgraded one step. Both paths cost 4 stamina plus the purchase cost of pData.ulHQType.
        CPlayerInfo pPlayer = g_World.GetPlayer(pData.ulPlayerID);
        CCandidateInfo pCandidate = pPlayer.GetCandidate();
        CState pState = CMap.g_CMap.GetState(pData.ulStateID);

        if (pPlayer.GetHQTypeInState(pState.GetStateID()) == (int)HQTYPES.HQTYPE_NONE)
        {
            CreateHQInState(pData.ulPlayerID, pData.ulHQType, pState.GetStateID());
            pPlayer.AdjustStamina(-4);
            pPlayer.AdjustMoney(-DataManager.HQData[pData.ulHQType].iPurchaseCost);
        }
        else
        {
            // Computed before the upgrade, so it is the level the HQ is about to reach. At
            // HQLEVEL_3 the operative is created together with its icon and, for the local human,
            // an achievement.
            int nextLevel = pPlayer.GetHQLevelInState(pState.GetStateID()) + 1;
            pPlayer.AdjustStamina(-4);
            pPlayer.AdjustMoney(-DataManager.HQData[pData.ulHQType].iPurchaseCost);
            UpgradeHQInState(pData.ulPlayerID, pData.ulStateID);
            if (nextLevel == (int)HQLEVELS.HQLEVEL_3)
            {
                // Reaching level 3 grants a free operative
                COperative op = NewOperative(pData.ulPlayerID, pData.ulStateID, false);
                MAP_ICON_DATA iconData = CPMGamePieceManager.CreateOperativeIconData(pPlayer, pData.ulStateID, op.GetID());
                Game.g_game.AddIcon(iconData);
                if (World.g_World.GetCurrentPlayerID() == pData.ulPlayerID && pPlayer.GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI)
                {
                    MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.UPGRADEBUILDINGTOMAX);
                }

            }
        }

        // Filed after the change, so the news reads the new level and type.
        AddToNewsCampaignHQ(pPlayer, pData);
    }

    public void CreateHQInState(Int32 iPlayerIn, Int32 iHQType, Int32 iStateID)
    {
        // HQTYPE_NONE clears the state's HQ type without touching counts or icons. Any other type
        // sets the type, counts it and adds its icon.
        if (iHQType == (Int32)HQTYPES.HQTYPE_NONE)
        {
            g_World.GetPlayer(iPlayerIn).SetHQTypeInState(iStateID, (Int32)HQTYPES.HQTYPE_NONE);
        }
        else
        {
            CPlayerInfo player = g_World.GetPlayer(iPlayerIn);
            player.SetHQTypeInState(iStateID, iHQType);
            player.AdjustNumHeadquarters(iHQType, 1);

            MAP_ICON_DATA IconData = CPMGamePieceManager.CreateHQIconData(iHQType, iStateID, iPlayerIn);
            Game.g_game.AddIcon(IconData);
        }
    }

    public void UpgradeHQInState(Int32 iPlayerIn, Int32 iStateID)
    {
        CPlayerInfo player = g_World.GetPlayer(iPlayerIn);
        // The upgraded type is the old type + 1, so the HQ type values of one family must be
        // consecutive by level. The new piece's UID uses the new type minus the old level, and the
        // headquarters count moves from the old type to the new one.
        int oldHQType = player.GetHQTypeInState(iStateID);
        int oldHQLevel = player.GetHQLevelInState(iStateID);
        player.SetHQTypeInState(iStateID, oldHQType + 1);
        MAP_ICON_DATA iconData = CPMGamePieceManager.CreateHQIconData(oldHQType + 1, iStateID, iPlayerIn);
        iconData.strIconUID = Helpers.CreatePieceUID(iconData.iType - oldHQLevel, iPlayerIn, iStateID, 0);
        // The piece goes straight to the piece manager rather than through Game.AddIcon.
        CPMGamePieceManager.g_GameObjectManager.AddPiece(iconData);
        player.AdjustNumHeadquarters(oldHQType, -1);
        player.AdjustNumHeadquarters(oldHQType + 1, 1);
    }

    public void NewAdvertisement(GAMEMSG_ADDATA msgData)
    {
        // The ad is stored before its icon exists. SetID then gives it the icon UID, so
        // GetAdFromGamePiece can match pieces to ads.
        CAd pAd = new CAd(msgData.AdData);
        m_adList.Add(pAd);
        CPlayerInfo player = g_World.GetPlayer(msgData.AdData.iPlayerWhoCreated);

        // Single-state ads, such as the ones PerformSpeech requests, cost nothing.
        if (msgData.AdData.singleStateOnly == false)
        {
            player.AdjustStamina(-4);
            player.AdjustMoney(-pAd.GetInitialCost());
        }

        MAP_ICON_DATA adData = CPMGamePieceManager.CreateAdIcon(player, msgData.AdData.singleStateOnly, msgData.AdData.stateID, msgData.ulAdID);
        pAd.SetID(adData.strIconUID);

        Game.g_game.AddIcon(adData);

        // The attack-ad achievement and stat go to the local non-AI player when creator and target
        // differ.
        if (pAd.GetWhoCreatedID() == World.g_World.GetCurrentPlayerID() && pAd.GetWhoCreatedID() != pAd.GetWhoTargetedID() &&
            player.GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI)
        {
            MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.ATTACKOPPONENT);
            MPAdapter.GetInstance().IncrementStat(NetStats.Enum.ATTACKADS, 1);
        }

        if ( msgData.shouldAddToNews == true )
        {
            // Ads requested with shouldAddToNews false skip both the news item and the newspaper
            // popup. The popup opens only when the opponent targets the local player outside
            // simulation.
            AddToNewsCreateAd ( player, pAd );

            // Show the newspaper if the other player created an ad targeting me
            if (msgData.AdData.iPlayerTargeted != msgData.AdData.iPlayerWhoCreated &&
                msgData.AdData.iPlayerTargeted == GetCurrentPlayerID() &&
                Game.g_game.isSimulationMode == false)
            {
                PopupManager.UnhidePopup_Newspaper(msgData);
            }
        }
    }

    public List<CAd> GetPlayerAds ( Int32 playerID )
    {
        // A new list of this player's ads, in creation order; empty if the player has none.
        List<CAd> ret = new List<CAd>();
        foreach(CAd ad in m_adList)
        {
            if(ad.GetWhoCreatedID() == playerID)
            {
                ret.Add(ad);
            }
        }
        return ret;
    }

    public CAd GetAdFromGamePiece(CPMGamePiece piece)
    {
        // Matches the piece UID against the ad IDs set in NewAdvertisement; null when no ad owns
        // that piece.
        foreach ( CAd ad in m_adList )
        {
            if ( ad.GetID() == piece.m_uid )
            {
                return ad;
            }
        }
        return null;
    }

    //bForSupport = net focus on "i agree"
    //              or "i agree, but you are wrong" (translates to focus on "i disagree")
    //
    //bForTarget  = focus is on the target player
    //
    //
    // a campaign speech/speak out consists of the following four combinations
    // 
    // bForSupport   bForTarget
    // ---------------------------
    // true          false       speak out in support
    // true          true        oppostion or self idelogical campaign speech in support of issue
    // false         false       speak out in oppostion (disagreeing with opponent's position)
    // false         true        self idelogical campaign speech opposed (disagreeing with my own position)
    public void PerformSpeech(GAMEMSG_SPEECHDATA speechData)
    {
        // Resets the stance change. The method then fills the stance, per-party score and
        // enthusiasm changes in speechData and applies them to the target and the state.
        speechData.fChangeInStance = 0;
        CPlayerInfo pTarget = GetPlayer(speechData.ulTargetID);
        CPlayerInfo pPlayer = GetPlayer(speechData.ulPlayerID);
        CCandidateInfo pPlayerCandidate = pTarget.GetCandidate();
        CState pState = CMap.g_CMap.GetState(speechData.ulStateID);
        CIssue pIssue = CMap.g_CMap.GetIssue(speechData.szIssue);
        float fPositionBefore = pTarget.GetPoliticalScore(speechData.szIssue, speechData.ulStateID);
        float fFactor = 0;

        // we need to determine what our stance is towards target before all that jazz
        int eStance = GetStance(speechData.ulPlayerID, speechData.ulTargetID, speechData.bPosition);

        // Stance codes from GetStance: supporting (0 or 2) gives a factor of +1, and opposing (1
        // or 3) gives -1.
        if (eStance == 0)
        {
            // supporting own position
            fFactor = 1;
        }
        else if (eStance == 1)
        {
            // against own position
            fFactor = -1;
        }
        else if (eStance == 2)
        {
            // supporting opponent's position
            fFactor = 1;
        }
        else
        {
            // against opponent's position
            fFactor = -1;
        }

        // Push swing votes a little bit in your direction
        float fCampaignDiff = 0.0f;
        // The target candidate's charisma drives the swing. Against the opponent, the credibility
        // gap shrinks the factor: speaker credibility 8 against target 5 gives 0.03, so a factor
        // of 1 becomes 0.97 and -1 becomes -0.97.
        float fCharisma = pTarget.GetPoliticalScore("_CHARISMA", Int32.MaxValue);

        if (pTarget != pPlayer)
        {
            float fPlayerCred = pPlayer.GetPoliticalScore("_CREDIBILITY", Int32.MaxValue);
            float fTargetCred = pTarget.GetPoliticalScore("_CREDIBILITY", Int32.MaxValue);
            fCampaignDiff = (fPlayerCred - fTargetCred) * 0.01f;
        }

        fFactor -= fFactor * fCampaignDiff;

        fCharisma += pTarget.GetPoliticalScore("_COMELINESS", Int32.MaxValue) * 0.05f;

        // Charisma plus 5% of comeliness is mapped from the range 4 to 7 onto 0 to 1 (clamped),
        // then onto 0.5 to 1. Charisma 5.5 with comeliness 6 gives 5.8, an InverseLerp of 0.6 and
        // a factor of 0.8; times 0.97, the change score is 0.776.
        float fChangeFactor = Mathf.InverseLerp(4.0f, 7.0f, fCharisma);
        fChangeFactor = fChangeFactor / 2.0f + 0.5f;
        float fChangeScore = fChangeFactor * fFactor;

        float fChangeScoreD = fChangeScore;
        float fChangeScoreR = fChangeScore;
        float fChangeScoreI = fChangeScore;

        if (pPlayer.GetID() == World.g_World.GetCurrentPlayerID() &&
            pTarget != pPlayer && pPlayer.GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI)
        {
            MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.ATTACKOPPONENT);
        }

        // The score column of the party opposite the speaker is halved. Enthusiasm gain is 1 or 5:
        // for a speech about oneself it is 5 unless the own-party score is negative, and against
        // the opponent it is 5 unless the opposite party's score is positive.
        if (pPlayer.GetPoliticalParty() == (Int32)PartyCategories.PARTY_RIGHT)
        {
            fChangeScoreD /= 2.0f;
            if (pPlayer == pTarget)
            {
                if (fChangeScoreR < 0)
                {
                    speechData.fChangeInEnthusiasm = 1;
                }
                else
                {
                    speechData.fChangeInEnthusiasm = 5;
                }
            }
            else
            {
                if (fChangeScoreD > 0)
                {
                    speechData.fChangeInEnthusiasm = 1;
                }
                else
                {
                    speechData.fChangeInEnthusiasm = 5;
                }
            }
        }
        else
        {
            fChangeScoreR /= 2.0f;
            if (pPlayer == pTarget)
            {
                if (fChangeScoreD < 0)
                {
                    speechData.fChangeInEnthusiasm = 1;
                }
                else
                {
                    speechData.fChangeInEnthusiasm = 5;
                }
            }
            else
            {
                if (fChangeScoreR > 0)
                {
                    speechData.fChangeInEnthusiasm = 1;
                }
                else
                {
                    speechData.fChangeInEnthusiasm = 5;
                }
            }
        }

        // Each score is pushed to at least 1.5 in size before rounding, so a non-negative score
        // yields at least 2 and a negative one at most -2; 0.776 becomes 2. The stance change
        // rounds 0.8 * 1.5 * 0.97 = 1.164 to 1, and the target's position then moves by 10 times
        // that.
        speechData.fChangeInStance = Mathf.RoundToInt(fChangeFactor * 1.5f * fFactor);
        speechData.fChangeInScoreD = Mathf.RoundToInt(fChangeScoreD >= 0.0f ? Mathf.Max(1.5f, fChangeScoreD) : Mathf.Min(-1.5f, fChangeScoreD));
        speechData.fChangeInScoreR = Mathf.RoundToInt(fChangeScoreR >= 0.0f ? Mathf.Max(1.5f, fChangeScoreR) : Mathf.Min(-1.5f, fChangeScoreR));
        speechData.fChangeInScoreI = Mathf.RoundToInt(fChangeScoreI >= 0.0f ? Mathf.Max(1.5f, fChangeScoreI) : Mathf.Min(-1.5f, fChangeScoreI));

        // apply changes to target's position and tell convention/debate what changes for us
        pTarget.AdjustPoliticalPosition(pIssue.GetTag(),
                                             pState.GetStateID(),
                                             10 * speechData.fChangeInStance );

        // dont tax as many campaign stamina for running mate
        if (!speechData.bIsRunningMate)
        {
            // Reduce stamina
            pPlayer.AdjustStamina(-5);
        }

        // Campaign Speech sections, overall position and importance
        float fMockD;
        // The speech's score changes become importance changes for each voter group. Positions
        // move by a tenth of the state's current position plus the same score.
        PollingData POpinion = new PollingData();

        // Get the "Overall Issue" Importance
        pIssue.GetStateImportance(pState.GetStateID(), (Int32)PartyCategories.PARTY_LEFT);
        pIssue.GetStateImportance(pState.GetStateID(), (Int32)PartyCategories.PARTY_INDEPENDENT);
        pIssue.GetStateImportance(pState.GetStateID(), (Int32)PartyCategories.PARTY_RIGHT);
        fMockD = pIssue.GetStatePosition(pState.GetStateID(), (Int32)PartyCategories.PARTY_LEFT);
        float fMockI = pIssue.GetStatePosition(pState.GetStateID(), (Int32)PartyCategories.PARTY_INDEPENDENT);
        float fMockR = pIssue.GetStatePosition(pState.GetStateID(), (Int32)PartyCategories.PARTY_RIGHT);

        // Change the speech data in the state
        pState.AdjustIssueSpeechImportance(pIssue.GetTag(), (Int32)PartyCategories.PARTY_LEFT, speechData.fChangeInScoreD);
        pState.AdjustIssueSpeechImportance(pIssue.GetTag(), (Int32)PartyCategories.PARTY_INDEPENDENT, speechData.fChangeInScoreI);
        pState.AdjustIssueSpeechImportance(pIssue.GetTag(), (Int32)PartyCategories.PARTY_RIGHT, speechData.fChangeInScoreR);

        // Change the speech position in the state
        pState.AdjustIssueSpeechPosition(pIssue.GetTag(), (Int32)PartyCategories.PARTY_LEFT, 0.1f*fMockD + speechData.fChangeInScoreD);
        pState.AdjustIssueSpeechPosition(pIssue.GetTag(), (Int32)PartyCategories.PARTY_INDEPENDENT, 0.1f*fMockI + speechData.fChangeInScoreI);
        pState.AdjustIssueSpeechPosition(pIssue.GetTag(), (Int32)PartyCategories.PARTY_RIGHT, 0.1f*fMockR + speechData.fChangeInScoreR);

        // Enthusiasm bump in local state
        pPlayer.AdjustEnthusiasmInState(speechData.fChangeInEnthusiasm, pState.GetStateID());

        // The effect spawns at the speaker's piece, or at the running mate's when bIsRunningMate
        // is set.
        Helpers.SpawnVFXAtCandidatePosition("vFX_GiveSpeech", speechData.ulPlayerID, 80.0f, 0.0f, speechData.bIsRunningMate);

        AddToNewsCampaignSpeech(pPlayer, speechData);

        // Coordinate campaign speech with "Issue_" tagged ads
        List<CAd> ads = GetPlayerAds(speechData.ulPlayerID);
        // Looks for a single-state ad by this speaker already in the speech's state.
        bool issueAdPresent = false;

        foreach(CAd ad in ads)
        {
            if(ad.GetCurrentState() == speechData.ulStateID && ad.IsSingleState())
            {
                issueAdPresent = true;
                break;
            }
        }

        // If there is none, single player or the host requests a free single-state ad on the same
        // issue, stance and target, with a new GUID as its ID and no news item.
        if (!Game.g_game.IsMultiplayer() || Game.g_game.IsHost())
        {
            if (!issueAdPresent)
            {
                AdSetupData newAdData = new AdSetupData();
                newAdData.bInSupportOfIssue = speechData.bPosition;
                newAdData.iPlayerTargeted = speechData.ulTargetID;
                newAdData.iPlayerWhoCreated = speechData.ulPlayerID;
                newAdData.stateID = speechData.ulStateID;
                newAdData.strIssueTag = speechData.szIssue;
                newAdData.singleStateOnly = true;
                newAdData.costModifier = 0.0f;
                newAdData.ideologyEnthusiasmBonus = 0.0f;

                GAMEMSG_ADDATA newAdMsgData = new GAMEMSG_ADDATA();
                newAdMsgData.AdData = newAdData;
                newAdMsgData.shouldAddToNews = false;
                newAdMsgData.ulAdID = System.Guid.NewGuid().ToString();

                Game.g_game.RequestNewAd(newAdMsgData);
            }
        }
    }

    public void PurchaseIdeology(GAMEMSG_PURCHASEIDEOLOGY data)
    {
        // When the tag is not in the player's ideology tree, only the sound at the end can happen.
        CPlayerInfo pPlayer = g_World.GetPlayer(data.iPlayerPurchaser);

        Ideology ideologyPurchased = FindIdeologyForPlayer(data.iPlayerPurchaser, data.strIdeologyTag);

        if ( ideologyPurchased != null )
        {
            // Points are spent and the tag recorded before the effects apply. UpdateMapTint then
            // redraws the map right away.
            pPlayer.AdjustIdeologyPoints(-data.iPurchaseCost);
            pPlayer.AddPurchasedIdeology(data.strIdeologyTag);
            ideologyPurchased.ApplyEffects(data.iPlayerPurchaser);
            AddToNews_PurchaseIdeology(pPlayer, data);
            UpdateMapTint();
            if (IdeologyPopup.IsVisible() == true)
            {
                IdeologyPopup.UpdateTree();
            }

            // The local human only gets a refreshed info panel. The purchased-ideology popup is
            // for purchases by the other player, or by a current player who is not human.
            if (data.iPlayerPurchaser == World.g_World.GetCurrentPlayerID() && 
                World.g_World.GetCurrentPlayer().GetPlayerType() ==  (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN)
            {
                MainGameWnd.SetLocalPlayerInfoDirty();
            }
            if (data.iPlayerPurchaser != World.g_World.GetCurrentPlayerID() || 
                World.g_World.GetPlayer(data.iPlayerPurchaser).GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN )
            {
                PopupManager.UnhidePopup_IdeologyPurchased(ideologyPurchased, data.iPlayerPurchaser);
            }
        }

        if (pPlayer.GetID() == GetCurrentPlayerID())
        {
            SoundSystem.PlaySound(SoundFxType.Ideology_Purchased);
        }
    }

    public Ideology FindIdeologyForPlayer(Int32 playerNum, String ideologyID)
    {
        // Linear search through the tree named by the player's candidate; null when no ideology
        // has that ID.
        IdeologyTree cTree = DataManager.GetIdeologyTree(GetPlayer(playerNum).GetCandidate().m_ideologyTree);
        List<Ideology> ideologies = cTree.GetIdeologies();
        foreach (Ideology i in ideologies)
        {
            if (i.GetID() == ideologyID)
            {
                return i;
            }
        }
        return null;
    }

    public IdeologyTree GetIdeologyTreeForPlayer(Int32 playerNum)
    {
        CCandidateInfo candidate = GetPlayer(playerNum).GetCandidate();
        return DataManager.GetIdeologyTree(candidate.m_ideologyTree);
    }

    public Int32 GetNumIdeologiesPurchased()
    {
        Int32 total = 0;
        total += GetNumPlayerIdeologiesPurchased(0);
        total += GetNumPlayerIdeologiesPurchased(1);
        return total;
    }

    public Int32 GetNumPlayerIdeologiesPurchased(Int32 playerNum)
    {
        // Counts the purchased ideology tags stored for that player.
        return g_World.GetPlayer(playerNum).GetIdeologiesPurchased().Count;
    }

    public Int32 GetStance(Int32 iPlayerID, Int32 iTargetID, bool support)
    {
        // Codes: 0 supports one's own position, 1 opposes it, 2 supports the opponent's position
        // and 3 opposes it. PerformSpeech turns even codes into +1 and odd codes into -1.
        if (iPlayerID == iTargetID)
        {
            // if target is me
            // 
            // if i support my own position target = 0
            // if i disagree with my own position target = 1
            //
            if (support)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            // else target is opponent
            //
            // for each stance add 2
            if (support)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
    }

    public COperative NewRunningMate(Int32 iOwningPlayer, string candidateID)
    {
        // The running mate starts in their home state, or in state 0 when the candidate ID is
        // unknown.
        Int32 iState = 0;
        CCandidateInfo candidate = DataManager.GetCandidateInfo(candidateID);
        CPlayerInfo playerInfo = GetPlayer(iOwningPlayer);
        if (candidate != null)
        {
            iState = candidate.m_homeState;
        }

        // Created as an operative flagged as running mate. The player then records the candidate,
        // and the operative UID as the running-mate piece.
        COperative pOp = g_World.NewOperative(iOwningPlayer, iState, true);

        if (pOp != null)
        {
            playerInfo.SetRunningMate(candidate);
            MAP_ICON_DATA iconData = CPMGamePieceManager.CreateOperativeIconData(playerInfo, iState, pOp.GetID());
            Game.g_game.AddIcon(iconData);
            playerInfo.SetRunningMatePieceUID(pOp.GetID());
        }

        return pOp;
    }

    // assigns an operative at a specific state
    public COperative NewOperative(Int32 iOwningPlayer, Int32 iStateID, bool isRunningMate)
    {
        Int32 ICONTYPE_OP;

        // Icon type by party and role: left running mate 31, left operative 29, right running mate
        // 30, right operative 28. AddPiece recognises 30 and 31 as running-mate pieces.
        if (g_World.GetPlayer(iOwningPlayer).GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT)
        {
            if (isRunningMate)
            {
                ICONTYPE_OP = 31;
            }
            else
            {
                ICONTYPE_OP = 29;
            }
        }
        else
        {
            if (isRunningMate)
            {
                ICONTYPE_OP = 30;
            }
            else
            {
                ICONTYPE_OP = 28;
            }
        }


        // Post-increment: a player's first operative uses 0 and the counter becomes 1, so UIDs for
        // the same player and state still differ.
        Int32 myOperativeCounter = operativeCounter[iOwningPlayer]++;

        string strUID = Helpers.CreatePieceUID(ICONTYPE_OP, iOwningPlayer, iStateID, myOperativeCounter);

        COperative pNewOperative = new COperative(iOwningPlayer, iStateID, strUID);
        pNewOperative.SetIsVP(isRunningMate);

        m_operativeList.Add(pNewOperative);

        return pNewOperative;
    }

    public COperative GetOperative(String strOperativeUID)
    {
        for (Int32 i = 0; i < m_operativeList.Count; ++i)
        {
            if (m_operativeList[i].GetID() == strOperativeUID)
            {
                return m_operativeList[i];
            }
        }
        return null;
    }

    public void GetPlayerOperatives(Int32 iPlayer, ref List<COperative> aOperatives)
    {
        // The caller's list is replaced with a new one, not appended to.
        aOperatives = new List<COperative>();
        for (int i = 0; i < m_operativeList.Count; ++i)
        {
            if (m_operativeList[i].GetOwningPlayer() == iPlayer)
            {
                aOperatives.Add(m_operativeList[i]);
            }
        }
    }

    public void RemoveOperative(string uid)
    {
        // Removes the map piece and the first operative with that UID. An unknown UID affects only
        // the piece manager call.
        CPMGamePieceManager.g_GameObjectManager.RemovePiece(uid);
        for (int i = 0; i < m_operativeList.Count; ++i)
        {
            if (m_operativeList[i].GetID() == uid)
            {
                m_operativeList.RemoveAt(i);
                break;
            }
        }
    }

    // Check to see how many events are required for the game setup
    public int GetNumRandomEvents ()
    {
        return CMap.g_CMap.GetNumRandomEvents();
    }

    // Choose random events for the current game. 
    public void ChooseRandomEventsForGameStart (int ulGameLength)
    {
        // Only one event is scheduled. Candidate weeks run from 12 to length - 1, so a 26-week
        // game offers weeks 12 to 25, and a game of 12 weeks or fewer gets no event.
        int numRandomEventsToSpawn = 1;
        
        // Generate times that the events will spawn and shuffle that list
        List<int> availableTimes = new List<int>();
        for ( int i = 12; i < ulGameLength; ++i )
        {
            availableTimes.Add(i);
        }
        Helpers.ShuffleList ( availableTimes );

        // Generate a list of events and shuffle it
        List<CRandomEvent> Events = CMap.g_CMap.GetRandomEvents();
        // Both lists are shuffled and paired by index, so the first event gets the first shuffled
        // week.
        Helpers.ShuffleList(Events);

        // For each time in the current list, generate an event out of the shuffled deck
        for (int i = 0; i < numRandomEventsToSpawn; ++i)
        {
            // Make sure we don't run outside the bounds of our shuffled lists
            if (i >= availableTimes.Count || i >= Events.Count)
            {
                break;
            }
            
            // Set the spawn parameters on the random event            
            Events[i].SetTriggeringTurn(availableTimes[i]);
            // Random events target the current player.
            Events[i].SetTargetPlayer(GetCurrentPlayerID());

            // Add this event to the master list of random events
            m_randomEvents.Add(Events[i]);
        }
    }

    /// <summary>
    /// Spawns a random event, based on its tag
    /// </summary>
    /// <param name="szRandomEvent">Tag of the random event</param>
    public void SpawnRandomEvent (String szRandomEvent)
    {
        // Adds the event without setting its triggering turn, so EndTurn fires it only if its
        // stored turn matches a later week.
        CRandomEvent eventSpawn = CMap.g_CMap.GetRandomEvent(szRandomEvent);
        m_randomEvents.Add(eventSpawn);
    }

    public void Cheat_SpawnRandomEvent()
    {
    }

    [ContextMenu("Test All Random Events")]
    public void TestRandomEvent()
    {
    }

    // Load a specific event based on its tag, set the target player
    //
    public void ShowRandomEventDialog(String szRandomEvent, Int32 ulTargetPlayerID)
    {
        CRandomEvent eventSpawn = CMap.g_CMap.GetRandomEvent(szRandomEvent);
        
        // set target player        
        eventSpawn.SetTargetPlayer(ulTargetPlayerID);
        // Applies the event to the given target at once. The popup appears only outside
        // simulation.
        eventSpawn.Apply();

        if (!Game.g_game.isSimulationMode)
        {
            MainGameWnd.ShowRandomEventPopup(eventSpawn);
        }
    }


    // Interviews below

    public void SpawnInterview(GAMEMSG_INTERVIEWSETUPDATA setupData)
    {
        // Adds the interview icon. If the attendee is already in that state, the interview applies
        // right away instead of waiting for a move.
        MAP_ICON_DATA InterviewIconData = CPMGamePieceManager.CreateInterviewIcon(setupData.ulAttendee, setupData.ulStateID);
        CPMGamePieceManager.g_GameObjectManager.AddPiece(InterviewIconData);

        if (World.g_World.GetPlayer(setupData.ulAttendee).GetCurrentState() == setupData.ulStateID)
        {
            InterviewEvent eventToApply = GetInterviewEvent(setupData.ulAttendee, setupData.ulStateID);
            if (eventToApply != null)
            {
                eventToApply.Apply(setupData.ulAttendee);
            }
        }
    }

    public void AskToStartInterview(int playerID, int stateID)
    {
        // Only the local player's client asks. Declining marks the event unclaimed, so
        // CheckForMapEvents, which skips claimed events, can offer it again on a later arrival.
        if ( World.g_World.GetCurrentPlayerID() != playerID )
        {
            return;
        }

        MessageBox.MessageBoxInfo mbInfo = new MessageBox.MessageBoxInfo();
        {
            InterviewEvent eventToApply = GetInterviewEvent(playerID, stateID);
            InterviewInfo pShow = DataManager.GetInterviewInfo(eventToApply.strShowTag);
            mbInfo.isYesNo = true;
            mbInfo.title = pShow.m_Title;
            mbInfo.message = Localization.GetString("TVShowPopupWnd", eventToApply.strShowTag);
            mbInfo.image = AssetBundleManager.LoadAsset<Sprite>(pShow.m_LogoPath, "uiassets");
            mbInfo.callback = delegate (bool wasYes)
            {
                if (wasYes)
                {
                    StartInterview(playerID, stateID);
                }
                else
                {
                    eventToApply.SetClaimed(false);
                }
            };
        }
        PopupManager.UnhidePopup_MessageBox(mbInfo);
    }

    // create our questionnaire from a random pool of questions
    // 
    public void StartInterview(Int32 iAttendee, Int32 iStateID)
    {
        InterviewEvent eventToApply = GetInterviewEvent(iAttendee, iStateID);
        if (eventToApply == null)
        {
            return;
        }

        // A local human gets the interview window with the lights disabled; anyone else goes
        // through the AI controller. The early returns leave the icon on the map.
        if (iAttendee == GetCurrentPlayerID() && GetCurrentPlayer().GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI)
        {
            // freeze light shows
            DisableLights();

            // The show is matched by its tag against the interview list.
            InterviewInfo pShow = DataManager.GetInterviewList().Find(x => x.m_Tag == eventToApply.GetShowTag());
            if (pShow == null)
            {
                return;
            }

            InterviewWnd interviewWnd = PopupManager.UnhidePopup_Interview().GetComponent<InterviewWnd>();
            if (interviewWnd == null)
            {
                return;
            }
            // A null issue tag is passed on as an empty string.
            interviewWnd.SetInterviewData(pShow, (eventToApply.GetIssueTag() == null) ? "" : eventToApply.GetIssueTag());
        }
        else
        {
            GetPlayer(iAttendee).GetPlayerAIController().AIDoInterview(GetPlayer(iAttendee), iStateID);
        }

        eventToApply.DestroyIcon();
    }

    public void ApplyResponse(Response response, Int32 playerID, Int32 stateID = Int32.MaxValue)
    {
        // stateID defaults to Int32.MaxValue, which means no state: the response then acts
        // nationally.
        CPlayerInfo pPlayer = g_World.GetPlayer(playerID);
        CState pState = null;
        if (stateID != Int32.MaxValue)
        {
            pState = CMap.g_CMap.GetState(stateID);
        }

        if (pPlayer == null || response == null)
        {
            return;
        }

        int iParty = pPlayer.GetPoliticalParty();
        foreach (ResponseIssueModifiers IM in response.m_IssueModifiers)
        {
            String strIssueTag = IM.m_IssueTag;
            // Comeliness counts 1.5% and media bias 3.5% per point. For comeliness 6 and media
            // bias 4 that is 0.09 + 0.14 = 0.23.
            float fComliness = pPlayer.GetPoliticalScore("_COMELINESS", Int32.MaxValue) * 0.015f;
            float fMediaBias = pPlayer.GetPoliticalScore("_MEDIABIAS", Int32.MaxValue) * 0.035f;
            float fAdjustment = IM.GetCandidateModifierForParty(iParty);
            float fImportanceMod = IM.GetStateImportanceModifierForParty(iParty);
            float fPositionMod = IM.GetStatePositionModifierForParty(iParty);

            // apply comliness to state rewriting
            if (pState != null)
            {
                // With a state, both the position shift and the importance change grow by that
                // amount, for example by a factor of 1.23, and apply to that state only.
                fAdjustment *= (1.0f + fComliness + fMediaBias);
                fImportanceMod *= (1.0f + fComliness + fMediaBias);

                pPlayer.AdjustPoliticalPosition(strIssueTag, pState.GetStateID(), fAdjustment);
                pState.AdjustIssueInterviewImportance(strIssueTag, iParty, fImportanceMod);
            }
            else
            {
                CIssue pIssue = CMap.g_CMap.GetIssue(IM.m_IssueTag);
                int statePosition = 0;
                int actualAlignment = 0;
                if (pIssue != null)
                {
                    statePosition = pIssue.GetDefaultStance(iParty);

                    // Nationally, the boost follows alignment with the party's default stance. The
                    // same sign (both ≤ 0 or both > 0) scales by 1 + 0.23, opposite signs by 1 -
                    // 0.23, and an unknown issue leaves the factor at 1. Importance is applied
                    // unscaled to every state.
                    if ( ((fAdjustment <= 0) && (statePosition <= 0)) || ((fAdjustment > 0) && (statePosition > 0)) )
                    {
                        actualAlignment = 1;
                    }
                    else
                    {
                        actualAlignment = -1;
                    }
                }

                fAdjustment *= (1.0f + actualAlignment*(fComliness + fMediaBias));
                pPlayer.AdjustPoliticalPosition(IM.m_IssueTag, Int32.MaxValue, fAdjustment);
                for (Int32 i = 0; i < CMap.g_CMap.GetNumStates(); ++i)
                {
                    CState cState = CMap.g_CMap.GetState(i);
                    if (cState != null)
                    {
                        cState.AdjustIssueInterviewImportance(IM.m_IssueTag, iParty, fImportanceMod);
                    }
                }
            }
        }
    }

    public void InitializeInterviews()
    {
        // Interview count by game length: 21 weeks give 2, 26 give 3, and any other length gives
        // 4.
        int numInterviews = 1;
        int gameLength = GetWeekGoal();
        if (gameLength == 21)
        {
            numInterviews = 2;
        }
        else if (gameLength == 26)
        {
            numInterviews = 3;
        }
        else
        {
            numInterviews = 4;
        }

        // Interviews spread over length - 3 weeks. For 26 weeks the range is 23, the tick 23 / 3.5
        // ≈ 6.57 and the jitter ≈ 2.19. Interview i falls between i*tick - jitter and just under
        // i*tick + jitter, so the first lands in week 4 to 8.
        float interviewRange = gameLength - 3;
        float interviewTick = interviewRange / (float)(numInterviews + 0.5f);
        float interviewJitterRange = interviewTick / 3.0f;

        List<int> weeks = new List<int>();
        for (int i = 1; i <= numInterviews; ++i)
        {
            float basePosition = ((float)(i) * interviewTick) - interviewJitterRange;
            basePosition += (UnityEngine.Random.Range(0, 200) * .01f * interviewJitterRange);
            int week = (int)basePosition;

            bool checkedLowFirst = false;
            while (weeks.FindIndex(x => x == week) != -1)
            {
                // A week already taken is bumped forward one at a time. Past the range it restarts
                // once at week 2 and climbs to the first free week.
                ++week;
                // Check to make sure we are within the bounds of the game
                // If we hit the end, reset back to the beginning and work upwards
                // This should drop us on the first free week that we overlapped
                if (week > interviewRange && ! checkedLowFirst)
                {
                    week = 2;
                    checkedLowFirst = true;
                }
            }

            // Adjust week so the actual weeks will stay within the game range
            // Even if game changes length at some future date, shouldn't have to change these formulas
            if (week > interviewRange)
            {
                // Clamped to weeks 2 through length - 3, so no interview lands in weeks 0 or 1 or
                // after week length - 3.
                week = (int)interviewRange;
            }
            else if (week <= 1)
            {
                week = 2;
            }

            weeks.Add(week);
        }
        weeks.Sort();
        
        // Templates rotate: a random starting template, then the next one for each following week,
        // wrapping around.
        int numInterviewTemplates = DataManager.GetInterviewList().Count;
        int interviewTemplate = UnityEngine.Random.Range(0, numInterviewTemplates);
        int lastState = -1;
        for (int i = 0; i < weeks.Count; ++i)
        {
            int week = weeks[i];

            // Each interview week gets one event per player (j is the target player). Each goes to
            // a random state different from the state chosen just before it.
            for (int j = 0; j < 2; ++j)
            {
                InterviewInfo interviewInfo = null;
                {
                    interviewInfo = DataManager.GetInterviewInfo(interviewTemplate);

                    if (interviewInfo != null)
                    {
                        string strShowTag = interviewInfo.m_Tag;
                        Int32 iTargetState = 0;

                        // With a single state the random pick is skipped and state 0 is used.
                        if (CMap.g_CMap.GetNumStates() > 1)
                        {
                            do
                            {
                                iTargetState = UnityEngine.Random.Range(0, CMap.g_CMap.GetNumStates());
                            } while (iTargetState == lastState);
                        }
                        // Duration 1 and an empty issue tag; the show tag comes from the template.
                        m_mapEvents.Add(new InterviewEvent(week, 1, iTargetState, j, "", (String)strShowTag));
                        lastState = iTargetState;
                    }
                }
            }
            interviewTemplate = ++interviewTemplate % numInterviewTemplates;
        }
    }

    public InterviewEvent GetInterviewEvent(int iAttendee, int iStateID)
    {
        for (int i = 0; i < m_mapEvents.Count; ++i)
        {
            // With integer weeks, the two turn tests mean the triggering turn equals the current
            // week, so an interview from another week is not returned.
            if (m_mapEvents[i].GetEventType() == MapEventType.Interview &&
                m_mapEvents[i].GetTargetState() == iStateID &&
                m_mapEvents[i].GetTargetPlayer() == iAttendee &&
                m_mapEvents[i].GetTriggeringTurn() >= World.g_World.GetCurrentWeek() &&
                m_mapEvents[i].GetTriggeringTurn() < (World.g_World.GetCurrentWeek() + 1))
            {
                // it's a match
                return (InterviewEvent)m_mapEvents[i];
            }
        }
        return null;
    }

    public void InitializeTownHallSpawns()
    {
        // Week 1 is always a town-hall week. A later week spawns when the chance beats
        // Random.Range(0, 1 - 0.33 * missedWeeks), and the range shrinks after each miss: 0 to 1,
        // then 0 to 0.67 (about 45%), 0 to 0.34 (about 88%), then 0 to 0.01, which the chance
        // always beats. A gap therefore lasts at most three weeks, and the same holds after the
        // halfway week, where the chance drops to 0.1.
        float chanceOfSpawning = 0.3f;
        float dampenChancePerSpawn = 0.33f;
        int numTownHallsInStartingPassover = 2;
        int initialPassover = 1;
        int passoverRange = 0;

        List<int> listOfPassovers = new List<int>();
        listOfPassovers.Add(initialPassover);
        for (int week = initialPassover + 1; week < GetWeekGoal(); week++)
        {
            float spawnChance = chanceOfSpawning;
            if (week > (GetWeekGoal() / 2))
            {
                spawnChance = chanceOfSpawning / 3;
            }
            if (spawnChance > UnityEngine.Random.Range(0f, 1f - (dampenChancePerSpawn * (float)passoverRange)))
            {
                passoverRange = 0;
                listOfPassovers.Add(week);
            }
            else
            {
                passoverRange++;
            }
        }

        // Guards against a null list; Clear leaves an empty one.
        if (m_mapEvents == null)
        {
            m_mapEvents = new List<MapEvent>();
        }

        // Grab a list of low electoral vote states, and there we go
        List<int> listOfAvailableStates = new List<int>();
        for (int i = 0; i < CMap.g_CMap.GetNumStates(); i++)
        {
            // Only states below the rounded average electoral vote can host town halls, which is
            // why StartGame computes that average first.
            if (CMap.g_CMap.GetState(i).GetElectoralVotes() < m_ulAvgElectoralVote)
                listOfAvailableStates.Add(i);
        }

        // Spawning events for each state in the game listOfPassovers.Count
        for (int i = 0; i < listOfPassovers.Count; i++)
        {
            // Each spawn week gets two town halls, one for player 0 and one for player 1, each in
            // a separately chosen state.
            int turnEventActive = numTownHallsInStartingPassover;
            int stateID = Helpers.ChooseRandomObjectFromList(listOfAvailableStates);
            TownHallEvent futureEvent = new TownHallEvent(listOfPassovers[i], 1, stateID, 0, 2, turnEventActive);
            m_mapEvents.Add(futureEvent);

            stateID = Helpers.ChooseRandomObjectFromList(listOfAvailableStates);
            futureEvent = new TownHallEvent(listOfPassovers[i], 1, stateID, 1, 2, turnEventActive);
            m_mapEvents.Add(futureEvent);
        }
    }

    public void AskToAttendTownHall(TownHallEvent townHall, int playerAttendee)
    {
        // Only the local player's client sends the attendance request through Game.
        if (World.g_World.GetCurrentPlayerID() != playerAttendee)
        {
            return;
        }

        MessageBox.MessageBoxInfo mbInfo = new MessageBox.MessageBoxInfo();
        mbInfo.title = Localization.GetString("TownHallPopupWnd", "Title");
        CPlayerInfo thisPlayer = World.g_World.GetPlayer(playerAttendee);
        CState state = CMap.g_CMap.GetState(townHall.GetTargetState());

        // Just make the request to attend the town hall
        Game.g_game.RequestAttendTownHall((TownHallEvent)townHall, playerAttendee);
    }

    public void AttendTownHall(GAMEMSG_TOWNHALL_ATTEND dataIn)
    {
        int iState = dataIn.iState;
        int iAttendingPlayer = dataIn.iAttendingPlayer;

        // If no active town hall matches that state, turn and player, nothing happens.
        TownHallEvent townHall = FindTownHallEvent(iState, dataIn.iTurnNum, iAttendingPlayer);
        if (townHall == null)
        {
            return;
        }

        CPlayerInfo pPlayer = g_World.GetPlayer(iAttendingPlayer);

        // Points grow with media bias: 3 * bias / 8, plus 1 more at bias 8 or above. For example,
        // 2 base points with bias 8 give 2 + 3 + 1 = 6.
        float ideologyPoints = townHall.GetIdeologyPointsGained();

        // Min: 0, Max: 4
        ideologyPoints += 3 * (pPlayer.GetCandidate().m_mediaBias / 8.0f);

        if (pPlayer.GetCandidate().m_mediaBias >= 8)
        {
            ideologyPoints += 1;
        }

        // Scaled by the stamina fraction: 6 points at 6 of 10 stamina give 3.6, which rounds to 4
        // and is clamped to 1 to 6. Attending also costs half the current stamina.
        float basePoints = (float)pPlayer.GetCurrentStamina() / (float)pPlayer.GetMaxStamina() * ideologyPoints;
        pPlayer.AdjustStamina(-pPlayer.GetCurrentStamina() / 2);

        int adjustment = Mathf.Clamp(Mathf.RoundToInt(basePoints), 1, 6);
        pPlayer.AdjustIdeologyPoints(adjustment);
        if (pPlayer.GetPlayerType() == (Int32)PLAYERTYPES.PLAYERTYPE_AI)
        {
            adjustment += Mathf.Max(0, (GetDifficulty() * 3) - 4);
        }


        if (pPlayer.GetID() == GetCurrentPlayerID())
        {
            MainGameWnd.SetLocalPlayerInfoDirty();

            // Ideology Points VFX
            Canvas mainCanvas = GameObject.Find("Canvas")?.GetComponent<Canvas>();
            if (mainCanvas != null)
            {
                // The effect prefab name embeds the point count, and a missing prefab just skips
                // the effect. The effect tracks a temporary anchor at the town hall piece, which
                // is destroyed 0.1 seconds after the effect's delay.
                String vfxToSpawn = String.Format("vFX_IdeologyPoints_{0}", adjustment);
                CPMGamePiece townHallGamePiece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(townHall.strIconUID);
                if (townHallGamePiece != null)
                {
                    GameObject ideologyPointEffectPrefab = AssetBundleManager.LoadAsset<GameObject>(vfxToSpawn, "vfx");
                    if (ideologyPointEffectPrefab != null)
                    {
                        IdeologyPointEffect effectInstantiated = GameObject.Instantiate(ideologyPointEffectPrefab, mainCanvas.transform).GetComponent<IdeologyPointEffect>();
                        if (effectInstantiated != null)
                        {
                            GameObject worldAnchor = new GameObject("WorldAnchor");
                            worldAnchor.transform.position = townHallGamePiece.transform.position;
                            GameObject.Destroy(worldAnchor, effectInstantiated.m_delay + 0.1f);
                            ScreenTrackObject track = effectInstantiated.GetComponent<ScreenTrackObject>();
                            if (track == null)
                            {
                                track = effectInstantiated.gameObject.AddComponent<ScreenTrackObject>();
                            }
                            SoundSystem.PlaySound(SoundFxType.Gong);
                            track.m_targetObject = worldAnchor.transform;
                        }
                    }
                }
            }
        }

        // The news item reports the adjusted figure and the icon is removed, for AI attendees as
        // well as humans.
        AddToNews_AttendTownHall(pPlayer, dataIn, adjustment);
        townHall.DestroyIcon();
    }

    public void CreateTownHallIcon(int iStateID, int turnNum=Int32.MaxValue, int targetPlayer=Int32.MaxValue)
    {
        TownHallEvent townHall = FindTownHallEvent(iStateID, turnNum, targetPlayer);
        if (townHall == null)
        {
            return;
        }

        // Check to see if a candidate is occupying our spot - if so, it will try the state below
        bool bHasColission;
        // While any candidate stands in the target state, the event moves to the next state ID,
        // wrapping at the end (state 9 of 10 becomes 0), and all players are checked again.
        do
        {
            bHasColission = false;
            for (int i = 0; i < m_lPlayers.Count; ++i)
            {
                if (m_lPlayers[i].GetCurrentState() == townHall.GetTargetState())
                {
                    bHasColission = true;
                    townHall.SetTargetState((townHall.GetTargetState() + 1) % CMap.g_CMap.GetNumStates());
                }
            }

        } while (bHasColission == true);

        MAP_ICON_DATA IconData;
        IconData = CPMGamePieceManager.CreateTownHallIcon(townHall.GetTargetPlayer(), townHall.GetTargetState(), townHall.GetIdeologyPointsGained());
        townHall.SetIconUID(IconData.strIconUID);
        // The town-hall help popup opens only for the local human.
        if (townHall.GetTargetPlayer() == World.g_World.GetCurrentPlayerID() &&
            World.g_World.GetCurrentPlayer().GetPlayerType() == (Int32)PLAYERTYPES.PLAYERTYPE_HUMAN)
        {
            PopupManager.UnhidePopup_Help(AssetBundleManager.LoadAsset<Sprite>("PopTut_TownHall", "uiassets"), "TownHall");
        }
        // The event, now carrying its icon UID, is sent through Game before the icon is added.
        Game.g_game.SendMapEvent(townHall);
        Game.g_game.AddIcon(IconData);
    }

    public void DestroyTownHallIcon(int iStateID, int turnNum=Int32.MaxValue)
    {
        TownHallEvent townHall = FindTownHallEvent(iStateID, turnNum);
        if (townHall == null)
        {
            return;
        }

        Game.g_game.RemoveIcon(townHall.strIconUID);
    }

    public TownHallEvent FindTownHallEvent(int iStateID, Int32 turnNum=Int32.MaxValue, Int32 targetPlayer=Int32.MaxValue)
    {
        // The default turn means this week and the default player means any player. The first
        // active town hall in the state is returned.
        if (turnNum == Int32.MaxValue)
        {
            turnNum = World.g_World.GetCurrentWeek();
        }

        for (int i = 0; i < m_mapEvents.Count; ++i)
        {
            if (m_mapEvents[i].GetEventType() == MapEventType.TownHall &&
                m_mapEvents[i].GetTargetState() == iStateID &&
                (targetPlayer == Int32.MaxValue || m_mapEvents[i].GetTargetPlayer() == targetPlayer) &&
                m_mapEvents[i].CheckIfActive(turnNum))
            {
                // it's a match
                return (TownHallEvent)m_mapEvents[i];
            }
        }
        return null;
    }

    public void InitializePoliticalOpportunities()
    {
        // Uses the same spawn-week scheme as town halls, but without the lower chance after
        // halfway. Every state may host one, with one opportunity per spawn week built from a
        // random template's tag.
        float chanceOfSpawning = 0.3f;
        float dampenChancePerSpawn = 0.33f;
        int initialPassover = 1;
        int passoverRange = 0;

        List<int> listOfPassovers = new List<int>();
        listOfPassovers.Add(initialPassover);
        for (int week = initialPassover + 1; week < GetWeekGoal(); week++)
        {
            if (chanceOfSpawning > UnityEngine.Random.Range(0f, 1f - (dampenChancePerSpawn * (float)passoverRange)))
            {
                passoverRange = 0;
                listOfPassovers.Add(week);
            }
            else
            {
                passoverRange++;
            }
        }

        if (m_mapEvents == null)
        {
            m_mapEvents = new List<MapEvent>();
        }

        // Grab a list of state IDs in the world
        List<int> listOfAvailableStates = new List<int>();
        for (int i = 0; i < CMap.g_CMap.GetNumStates(); i++)
        {
            listOfAvailableStates.Add(i);
        }

        // Spawning events for each state in the game listOfPassovers.Count
        for (int i = 0; i < listOfPassovers.Count; i++)
        {
            CRandomEvent eventTemplate = Helpers.ChooseRandomObjectFromList( DataManager.GetPoliticalOpportunities() );
            int stateID = Helpers.ChooseRandomObjectFromList(listOfAvailableStates);

            PoliticalOpportunityEvent futureEvent = new PoliticalOpportunityEvent(listOfPassovers[i], 1, stateID, eventTemplate.GetTag());
            m_mapEvents.Add(futureEvent);
        }
    }

    public void CreatePoliticalOpportunityIcon(MapEvent politicalOpportunityEvent)
    {
        // Check to see if a candidate is occupying our spot - if so, it will try the state below
        bool bHasColission;
        do
        {
            bHasColission = false;
            for (int i = 0; i < m_lPlayers.Count; ++i)
            {
                if (m_lPlayers[i].GetCurrentState() == politicalOpportunityEvent.GetTargetState())
                {
                    bHasColission = true;
                    // Uses the same relocation rule as CreateTownHallIcon: step to the next state,
                    // wrapping, while a candidate occupies it.
                    politicalOpportunityEvent.SetTargetState((politicalOpportunityEvent.GetTargetState() + 1) % CMap.g_CMap.GetNumStates());
                }
            }

        } while (bHasColission == true);

        MAP_ICON_DATA IconData;
        IconData = CPMGamePieceManager.CreatePoliticalOpportunityIcon(politicalOpportunityEvent.GetTargetPlayer(), politicalOpportunityEvent.GetTargetState());
        politicalOpportunityEvent.SetIconUID(IconData.strIconUID);
        Game.g_game.SendMapEvent(politicalOpportunityEvent);
        Game.g_game.AddIcon(IconData);
    }

    public void DestroyPoliticalOpportunityIcon(MapEvent politicalOpportunityEvent)
    {
        Game.g_game.RemoveIcon(politicalOpportunityEvent.strIconUID);
    }

    public PoliticalOpportunityEvent FindPoliticalOpportunity(int iStateID, Int32 turnNum = Int32.MaxValue)
    {
        if (turnNum == Int32.MaxValue)
        {
            // The default turn is the current week, and any target player matches.
            turnNum = World.g_World.GetCurrentWeek();
        }

        for (int i = 0; i < m_mapEvents.Count; ++i)
        {
            if (m_mapEvents[i].GetEventType() == MapEventType.PoliticalOpportunity &&
                m_mapEvents[i].GetTargetState() == iStateID &&
                m_mapEvents[i].CheckIfActive(turnNum))
            {
                // it's a match
                return (PoliticalOpportunityEvent)m_mapEvents[i];
            }
        }
        return null;
    }


    // Assign an activist position
    public CPoliticalActivist NewActivist(Int32 iStateID, Int32 iActivistType, Int32 iOwningPlayer,
                                          Int32 iCost, string strUID)
    {
        // The cost is charged before the activist is set up. A plantable activist starts
        // unplanted, so its first MovePiece plants it.
        CPoliticalActivist pPolActivist = Helpers.CreateActivist((PA_TYPE)iActivistType);

        CPlayerInfo playerInfo = GetPlayer(iOwningPlayer);
        playerInfo.AdjustMoney(-iCost);

        // set up basic info                        
        if (pPolActivist != null)
        {
            pPolActivist.SetState(iStateID);
            pPolActivist.SetID(strUID);
            pPolActivist.SetOwner(iOwningPlayer);
            pPolActivist.Enable(true);
            if (pPolActivist.IsPlantable())
            {
                pPolActivist.SetPlanted(false);
            }
        }

        // The icon and list entry are added on every call.
        MAP_ICON_DATA iconData = CPMGamePieceManager.CreateActivistIconData(GetPlayer(iOwningPlayer), iStateID, iActivistType, strUID);
        Game.g_game.AddIcon(iconData);
        m_activistList.Add(pPolActivist);

        playerInfo.IncrementOperativePurchasedCount(iActivistType);
        if (playerInfo.GetID() == GetCurrentPlayerID())
        {
            MainGameWnd.SetLocalPlayerInfoDirty();

            Boolean didHireAllOps = true;
            // The achievement goes to the local non-AI player once at least one of every activist
            // type from 0 to PA_MAX - 1 has been hired.
            for (int i = 0; i < (Int32)PA_TYPE.PA_MAX; i++)
            {
                if (playerInfo.GetNumOperativesHiredOfType(i) == 0)
                {
                    didHireAllOps = false;
                }
            }

            if (didHireAllOps == true && playerInfo.GetPlayerType() != (Int32)PLAYERTYPES.PLAYERTYPE_AI)
            {
                MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.HIRE_ALL_OPERATIVES);
            }
        }
        return (pPolActivist);
    }

    public void RemoveActivist(string uid)
    {
        // Removes the piece, then disables and drops the first activist with that UID.
        CPMGamePieceManager.g_GameObjectManager.RemovePiece(uid);
        for (int i = 0; i < m_activistList.Count; ++i)
        {
            if (m_activistList[i].GetID() == uid)
            {
                m_activistList[i].Enable(false);
                m_activistList.RemoveAt(i);
                break;
            }
        }
    }

    public Int32 ConvertActivistType(int iType)
    {
        // Maps activist types to another index; any type not listed gives Int32.MaxValue.
        switch ((PA_TYPE)iType)
        {
            case PA_TYPE.PA_RANDOM_ACTIVISTS_START:
                return 0;
            case PA_TYPE.PA_SPINDOCTOR:
                return 3;
            case PA_TYPE.PA_SMEARMERCHANT:
                return 2;
            case PA_TYPE.PA_INTIMIDATOR:
                return 4;
            case PA_TYPE.PA_CHEERLEADER:
                return 1;
            default:
                return Int32.MaxValue;
        }
    }

    public CPoliticalActivist GetActivist(string strUID)
    {
        for (Int32 i = 0; i < m_activistList.Count; ++i)
        {
            if (m_activistList[i].GetID() == strUID)
            {
                return m_activistList[i];
            }
        }
        return null;
    }

    public void GetPlayerActivists(Int32 iPlayer, ref List<CPoliticalActivist> aActivists)
    {

        // Replaces the caller's list with a new one holding this player's activists.
        aActivists = new List<CPoliticalActivist>();

        for (Int32 i = 0; i < m_activistList.Count; ++i)
        {
            if (m_activistList[i].GetOwner() == iPlayer)
            {
                aActivists.Add(m_activistList[i]);
            }

        }
    }

    /// <summary>
    /// Gets num activists counting also operatives
    /// </summary>
    public int GetNumActivistsInState(int iPlayer, int state)
    {
        int ret = 0;
        for (Int32 i = 0; i < m_activistList.Count; ++i)
        {
            if (m_activistList[i].GetOwner() == iPlayer && m_activistList[i].GetState() == state)
            {
                ret++;
            }
        }


        // Operatives count too, except running mates (GetIsVP).
        for (int i = 0; i < m_operativeList.Count; ++i)
        {
            if (!m_operativeList[i].GetIsVP() && m_operativeList[i].GetOwningPlayer() == iPlayer && m_operativeList[i].GetState() == state)
            {
                ret++;
            }
        }

        return ret;
    }

    public void AddMapEvent(MapEvent mapEvent)
    {
        // Only a non-host client in multiplayer stores incoming events; single player and the host
        // keep the events they generated and ignore this call. An event due this week is activated
        // at once, by its type.
        if ( Game.g_game.IsMultiplayer() && Game.g_game.IsHost() == false )
        {
            m_mapEvents.Add(mapEvent);

            if ( mapEvent.GetTriggeringTurn() == World.g_World.GetCurrentWeek() )
            {
                // Event should be active and is part of the settings
                switch (mapEvent.GetEventType())
                {
                    case MapEventType.RandomEvent:
                        break;
                    case MapEventType.Interview:
                        ((InterviewEvent)mapEvent).Apply(mapEvent.iTargetPlayer);
                        break;
                    case MapEventType.TownHall:
                        ((TownHallEvent)mapEvent).CreateIcon();
                        break;
                    case MapEventType.PoliticalOpportunity:
                        ((PoliticalOpportunityEvent)mapEvent).CreateIcon();
                        break;
                }
            }
        }
    }

    public void SendMapEvent(MapEvent mapEvent)
    {
        Game.g_game.SendMapEvent(mapEvent);
    }

    /// <summary>
    /// Functiion for applying events from cards to the world.
    /// </summary>
    /// <param name="pMod">Modifier object that was read from the random_events.xml or political_opps.xml files.</param>
    public void ApplyGameModifier(CModifier pMod)
    {
        // Null modifiers are ignored, and other modifier types fall through the switch with no
        // effect.
        if (pMod == null)
        {
            return;
        }

        ModifierType modifierType = pMod.GetModifierType();
        switch (modifierType)
        {
            case ModifierType.ADJUST_STATE_IMPORTANCE:
                // Perform op on all states
                List<CState> states = CMap.g_CMap.GetStatesList();
                for (int i = 0; i < states.Count; ++i)
                {
                    CState pState = states[i];
                    for (int j = 0; j < 3; ++j)
                    {
                        // Applies to all three party columns (0 to 2) of every state.
                        pState.AdjustIssueModifierImportance(pMod.GetStringValue(), j, pMod.GetValue());
                    }
                }
                break;
            case ModifierType.ADJUST_STATE_POSITION:
                // Perform op on all states
                List<CState> states2 = CMap.g_CMap.GetStatesList();
                for (int i = 0; i < states2.Count; ++i)
                {
                    CState pState = states2[i];
                    for (int j = 0; j < 3; ++j)
                    {
                        pState.AdjustIssueModifierPosition(pMod.GetStringValue(), j, pMod.GetValue());
                    }
                }
                break;
        }
    }

    public Int32 GetStateVotesKey(int stateID, int playerID)
    {
        // For example, state 7 for player 1 gives 107.
        return stateID + 100 * playerID;
    }

    // Keep track of state counts - so that we don't have to re-calculate until information changes
    // Caching and going to find information is stupid fast :-)
    //
    public bool GetStateVotesDirty()
    {
        return m_bStateVotesDirty;
    }

    public int GetStateVotesFor(int intStateID, int intPlayerIn)
    {
        // Recomputes lazily when the global flag or the state's own vote flag is set, so callers
        // read tallies computed after the latest change. Out-of-range arguments or a missing key
        // give 0.
        if ( m_bStateVotesDirty || CMap.g_CMap.GetState(intStateID).IsVoteDirty(0) )
        {
            CalcStateVotes();
        }

        int i = GetStateVotesKey ( intStateID, intPlayerIn );
        if ((intPlayerIn <= 2) && (intStateID < CMap.g_CMap.GetNumStates()))
        {
            if (m_ppStateVotesFor != null && m_ppStateVotesFor.ContainsKey(i))
            {
                return m_ppStateVotesFor[i];
            }
            else
            {
               return 0;
            }
        }
        return 0;
    }

    public IssueImportanceModifiers GetIssueImportanceModifiersForState(int stateID, string strIssue, bool readOnly = false)
    {
        
        // On a miss, read-only calls get a throwaway default object, so lookups do not grow the
        // dictionary. Other calls create and store the entry, so changes made through the returned
        // object persist.
        if (!m_mapIssueImportanceModifiers.ContainsKey(stateID))
        {
            if (!readOnly)
            {
                m_mapIssueImportanceModifiers.Add(stateID, new Dictionary<string, IssueImportanceModifiers>());
            }
            else
            {
                return new IssueImportanceModifiers();
            }
        }
        if (!m_mapIssueImportanceModifiers[stateID].ContainsKey(strIssue))
        {
            if (!readOnly)
            {
                m_mapIssueImportanceModifiers[stateID].Add(strIssue, new IssueImportanceModifiers());
            }
            else
            {
                return new IssueImportanceModifiers();
            }
        }

        return m_mapIssueImportanceModifiers[stateID][strIssue];
    }

    public void SetIssueImportanceModifiersForState(int stateID, string strIssue, IssueImportanceModifiers modifiers)
    {
        // Dictionary.Add throws if the state has no inner dictionary yet or already has this
        // issue.
        m_mapIssueImportanceModifiers[stateID].Add(strIssue, modifiers);
    }

    public void SetStateVotesDirty()
    {
        // Forces the next CalcStateVotes, or GetStateVotesFor call, to recompute every state.
        m_bStateVotesDirty = true;
    }

    public void ClearStateVotesDirty()
    {
        // Lowers the flag without recomputing, so the cached tallies are used as they are.
        m_bStateVotesDirty = false;
    }

    // this calculates a voter's 3-d position at a state or nationally
    public PollingData GetPointSnapshot(int iPlayerID, int iStateID = Int32.MaxValue)
    {

        // By default the loop covers every state (a national figure); a state ID narrows it to
        // that one state. Each state's raw points are weighted by its electoral votes: 10 votes at
        // 20 points and 30 votes at 40 points give (200 + 1200) / 40 = 35.
        int iNation = CMap.g_CMap.GetNumStates();
        int iMin = 0;
        int iMax = iNation - 1;
        if (iStateID != Int32.MaxValue)
        {
            iMin = iStateID;
            iMax = iStateID;
        }

        float iTotalVoterWeight = 0.0f;

        PollingData POpinion = new PollingData();

        for (int i = iMin; i <= iMax; ++i)
        {
            CState pState = CMap.g_CMap.GetState(i);
            if ((bool)(pState))
            {

                PollingData raw = GetStateRawPoints(i, iPlayerID);
                float fVoterPop = pState.GetElectoralVotes();
                POpinion = POpinion + (raw * fVoterPop);
                iTotalVoterWeight += fVoterPop;
            }
        }
        POpinion = POpinion / iTotalVoterWeight;
        return POpinion;
    }

    public float GetOperativeAdjustment(int iPlayerID, int iStateID)
    {
        // Returns 0 when no adjustments exist for the state.
        if (m_mapOperativeAdjustments == null)
        {
            return 0.0f;
        }
        if (!m_mapOperativeAdjustments.ContainsKey(iStateID))
        {
            return 0.0f;
        }

        return m_mapOperativeAdjustments[(Int32)iStateID].GetOperativeAdjustments((Int32)iPlayerID);
    }

    public void SetOperativeAdjustment(int iPlayerID, int iStateID, float fAdjustment)
    {
        // Creates the dictionary and the state's entry on demand.
        if (m_mapOperativeAdjustments == null)
        {
            m_mapOperativeAdjustments = new Dictionary<int, OperativeAdjustments>();
        }

        if (!m_mapOperativeAdjustments.ContainsKey(iStateID))
        {
            m_mapOperativeAdjustments.Add(iStateID, new OperativeAdjustments());
        }

        m_mapOperativeAdjustments[(Int32)iStateID].SetOperativeAdjustments((Int32)iPlayerID, fAdjustment);
    }

    // this calculates a voter's 3-d position at a state or nationally
    public PollingData GetStateRawPoints(Int32 StateIDIn, Int32 PlayerIDIn)
    {
        // Builds this player's per-party score for one state over every issue and trait, then
        // scales it by personal traits and operative adjustments. The opponent's scores are used
        // only when shifting negative totals.
        PollingData stanceImportance = new PollingData();
        PollingData stanceImportanceOpponent = new PollingData();
        int iMe = PlayerIDIn; //in case i ever want to make a function for opponent for reverse side calculations

        float fMod = 0.0f;
        float fOpModDefiedFromMyStance = 0.0f;

        CState pState = CMap.g_CMap.GetState(StateIDIn);
        CPlayerInfo Me = g_World.GetPlayer(iMe);
        CPlayerInfo oppsit = g_World.GetPlayer(1 - iMe);

        String szIssueTag;

        // IMPORTANCE
        // modified importance
        int c = g_World.GetNumIssues();
        for (int cIssue = 0; cIssue < c; ++cIssue)
        {
            szIssueTag = g_World.GetIssue(cIssue).GetTag();

            // now that we know the issue tag, query for the info
            PollingData outData = null;

            // certain issue modifications are player specific
            pState.GetIssueScore(szIssueTag, ref outData, true);

            float fMyScore = Me.GetPoliticalScore(szIssueTag, StateIDIn);
            float fOppScore = oppsit.GetPoliticalScore(szIssueTag, StateIDIn);

            // update all parties for this issue
            for (int j = 0; j < 3; j++)
            {
                // Importance times each candidate's issue score gives that candidate's pull on
                // voter group j.
                float baseImportance = outData[j];

                fMod = baseImportance * fMyScore;
                fOpModDefiedFromMyStance = baseImportance * fOppScore;
                // In the player's own party column a positive pull is multiplied by 1.5, and in
                // the other major party's column by 0.33. The opponent's pull only gets the 0.33
                // cut.
                if ((Me.GetPoliticalParty() == (Int32)PartyCategories.PARTY_RIGHT) && (j == (Int32)PartyCategories.PARTY_LEFT) && (fMod > 0.0f))
                {
                    fMod *= 0.33f;
                }
                if ((Me.GetPoliticalParty() == (Int32)PartyCategories.PARTY_RIGHT) && (j == (Int32)PartyCategories.PARTY_RIGHT) && (fMod > 0.0f))
                {
                    fMod *= 1.5f;
                }
                if ((Me.GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT) && (j == (Int32)PartyCategories.PARTY_LEFT) && (fMod > 0.0f))
                {
                    fMod *= 1.5f;
                }
                if ((Me.GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT) && (j == (Int32)PartyCategories.PARTY_RIGHT) && (fMod > 0.0f))
                {
                    fMod *= 0.33f;
                }

                if ((oppsit.GetPoliticalParty() == (Int32)PartyCategories.PARTY_RIGHT) && (j == (Int32)PartyCategories.PARTY_LEFT) && (fOpModDefiedFromMyStance > 0.0f))
                {
                    fOpModDefiedFromMyStance *= 0.33f;
                }
                if ((oppsit.GetPoliticalParty() == (Int32)PartyCategories.PARTY_LEFT) && (j == (Int32)PartyCategories.PARTY_RIGHT) && (fOpModDefiedFromMyStance > 0.0f))
                {
                    fOpModDefiedFromMyStance *= 0.33f;
                }

                if (fMod != 0.0f)
                {
                     // Signed square root: a pull of 16 adds 4 and a pull of -9 subtracts 3,
                     // compressing large values.
                     float myScoreSign = fMod / Mathf.Abs(fMod);

                    // sqrt() to compress
                    stanceImportance[j] += Mathf.Pow(Mathf.Abs(fMod), 0.5f) * myScoreSign;
                }
                if (fOpModDefiedFromMyStance != 0.0f)
                {
                    float yourScoreSign = fOpModDefiedFromMyStance / Mathf.Abs(fOpModDefiedFromMyStance);

                    // sqrt() to compress
                    stanceImportanceOpponent[j] += Mathf.Pow(Mathf.Abs(fOpModDefiedFromMyStance), 0.5f) * yourScoreSign;
                }
            }
        }

        // PERSONAL Issues  
        float[] modBug = new float[3];
        float[] modBugOther = new float[3];
        // Personal traits use different exponents. _COMPASSION grows fastest (power 1.5), while
        // _RELIGIOUS and _MINORITYAPPEAL barely change (power 0.1) unless the state-size rule
        // below applies.
        float chaMod = Mathf.Pow(Me.GetIssueStance("_CHARISMA", Int32.MaxValue), 1.0f);
        float chaModOther = Mathf.Pow(oppsit.GetIssueStance("_CHARISMA", Int32.MaxValue), 1.0f);

        float compMod = Mathf.Pow(Me.GetIssueStance("_COMELINESS", Int32.MaxValue), 0.2f);  //overall mod
        float compModOther = Mathf.Pow(oppsit.GetIssueStance("_COMELINESS", Int32.MaxValue), 0.2f);
        
        float experienceModMe = Mathf.Pow(Me.GetIssueStance("_EXPERIENCE", Int32.MaxValue), 0.4f);
        float experienceModOpp = Mathf.Pow(oppsit.GetIssueStance("_EXPERIENCE", Int32.MaxValue), 0.4f);
        
        float credibilityMod = Mathf.Pow(Me.GetIssueStance("_CREDIBILITY", Int32.MaxValue), 0.5f);
        float credibilityModOther = Mathf.Pow(oppsit.GetIssueStance("_CREDIBILITY", Int32.MaxValue), 0.5f);

        float religiousMod = Mathf.Pow(Me.GetIssueStance("_RELIGIOUS", Int32.MaxValue), 0.1f);
        float religiousModOther = Mathf.Pow(oppsit.GetIssueStance("_RELIGIOUS", Int32.MaxValue), 0.1f);

        float minorityAppealMod = Mathf.Pow(Me.GetIssueStance("_MINORITYAPPEAL", Int32.MaxValue), 0.1f);
        float minorityAppealModOther = Mathf.Pow(oppsit.GetIssueStance("_MINORITYAPPEAL", Int32.MaxValue), 0.1f);

        float compassionMod = Mathf.Pow(Me.GetIssueStance("_COMPASSION", Int32.MaxValue), 1.5f);
        float compassionModOther = Mathf.Pow(oppsit.GetIssueStance("_COMPASSION", Int32.MaxValue), 1.5f);

        // States above 12 electoral votes weight minority appeal with power 0.3; states below 10
        // do the same for religiosity.
        if (pState.GetElectoralVotes() > 12)       // urban areas
        {
            minorityAppealMod = Mathf.Pow(Me.GetIssueStance("_MINORITYAPPEAL", Int32.MaxValue), 0.3f);
            minorityAppealModOther = Mathf.Pow(oppsit.GetIssueStance("_MINORITYAPPEAL", Int32.MaxValue), 0.3f);
        }
        if (pState.GetElectoralVotes() < 10)  
        {
            religiousMod = Mathf.Pow(Me.GetIssueStance("_RELIGIOUS", Int32.MaxValue), 0.3f);
            religiousModOther = Mathf.Pow(oppsit.GetIssueStance("_RELIGIOUS", Int32.MaxValue), 0.3f);
        }


        for (int j = 0; j < 3; j++)
        {

            // this will track the number of points move over to make sure my
            // position stays within 0 and 100% for all factors

            modBug[j] = 0;
            modBugOther[j] = 0; 

            // A negative total is lifted by its own size, then 1 is added. If the opponent's total
            // is negative, its size replaces the lift for both sides. Own -3 with a positive
            // opponent gives 1, and own 5 with opponent -2 gives 8.
            if (stanceImportance.fPercents[j] < 0.0f) // if original percentage is negative
            {
                modBug[j] = stanceImportance[j] * -1.0f;
                modBugOther[j] = stanceImportance[j] * -1.0f;
            }

            if (stanceImportanceOpponent[j] < 0.0f) // if original percentage is negative
            {
                modBug[j] = stanceImportanceOpponent[j] * -1.0f;
                modBugOther[j] = stanceImportanceOpponent[j] * -1.0f;
            }

            stanceImportance.fPercents[j] = stanceImportance.fPercents[j] + modBug[j]+1.0f;
            stanceImportanceOpponent.fPercents[j] = stanceImportanceOpponent.fPercents[j] + modBugOther[j]+1.0f;

            // Each column is then multiplied by the sum of the trait terms plus 1.
            stanceImportance.fPercents[j] *= (compassionMod + compMod + credibilityMod + experienceModMe + religiousMod + minorityAppealMod + (chaMod + 1.0f));
            stanceImportanceOpponent.fPercents[j] *= (compassionModOther + compModOther + credibilityModOther + experienceModOpp + religiousModOther + minorityAppealModOther + (chaModOther + 1.0f));
        }

        // re-apply all candidate adjustments
        stanceImportance.fPercents[0] *= (1.0f + CMap.g_CMap.GetState(StateIDIn).GetOperativeAdjustments(iMe));
        // This player's operative adjustments scale all three columns; the opponent's adjustments
        // are not applied.
        stanceImportance.fPercents[1] *= (1.0f + CMap.g_CMap.GetState(StateIDIn).GetOperativeAdjustments(iMe));
        stanceImportance.fPercents[2] *= (1.0f + CMap.g_CMap.GetState(StateIDIn).GetOperativeAdjustments(iMe));

        return stanceImportance;
    }

    public PollingData GetStateRawPointsOnIssue(Int32 iStateId, Int32 iPlayerIn, Int32 iIssueIn)
    {
        PollingData stanceImportance = new PollingData();
        int iMe = iPlayerIn; //in case i ever want to make a function for opponent for reverse side calculations

        // Single-issue version used by CalcStateVotes: the modified state score times this
        // player's issue score per voter group, scaled by the trait sum. That sum has no
        // compassion term and uses charisma at power 0.5.
        CState pState = CMap.g_CMap.GetState(iStateId);
        CPlayerInfo Me = g_World.GetPlayer(iMe);
        String szIssueTag;
        szIssueTag = g_World.GetIssue(iIssueIn).GetTag();

        // now that we know the issue tag, query for the info
        PollingData outData = new PollingData();

        // certain issue modifications are player specific
        GetStateIssueScore((Int32)iStateId, szIssueTag, ref outData, true);

        float fMyScore = Me.GetPoliticalScore(szIssueTag, iStateId);

        for (int j = 0; j < 3; j++)
        {
            stanceImportance.fPercents[j] = (outData[j] * fMyScore);
            bool sign;
            if (stanceImportance.fPercents[j] < 0.0f)
            {
                sign = true;
            }
            else
            {
                sign = false;
            }
            // The sign split and the power of 1.0 leave each value as it was.
            stanceImportance.fPercents[j] = Mathf.Pow(Mathf.Abs(stanceImportance.fPercents[j]),1.0f);
            if (sign)
            {stanceImportance.fPercents[j] *= -1.0f;}

        }

        // PERSONAL Issues  
        float chaMod = Mathf.Pow(Me.GetIssueStance("_CHARISMA", Int32.MaxValue), 0.5f);
        float compMod = Mathf.Pow(Me.GetIssueStance("_COMELINESS", Int32.MaxValue),0.2f);  //overall mod
        float experienceMod = Mathf.Pow(Me.GetIssueStance("_EXPERIENCE", Int32.MaxValue), 0.4f);
        float credibilityMod = Mathf.Pow(Me.GetIssueStance("_CREDIBILITY", Int32.MaxValue), 0.5f);
        float religiousMod = Mathf.Pow(Me.GetIssueStance("_RELIGIOUS", Int32.MaxValue), 0.1f);
        float minorityAppealMod = Mathf.Pow(Me.GetIssueStance("_MINORITYAPPEAL", Int32.MaxValue), 0.1f);




        for (int j = 0; j < 3; j++)
        {
            stanceImportance.fPercents[j] *= (compMod + credibilityMod + experienceMod + religiousMod + minorityAppealMod + (chaMod + 1.0f));          

        }
        // Clears the state's vote flag as a side effect.
        pState.ClearVoteInfoDirty(0);
        return stanceImportance;
    }

    // score the current state pool, or modified state pool
    public bool GetStateIssueScore (
                                        int stateID, 
                                        String issueTag,
                                        ref PollingData data, 
                                        bool bModified
                                   )
    {
        // An unknown issue tag returns false and leaves data unchanged.
        CIssue pIssue = CMap.g_CMap.GetIssue(issueTag);
        if ( pIssue == null )
        {
            return false;
        }

        IssueImportanceModifiers issueImportance = GetIssueImportanceModifiersForState(stateID, issueTag, true);
        
        for (int i = 0; i < data.fPercents.Length; ++i)
        {
            // The base value per voter group is importance times position from the issue data.
            data.fPercents[i] = pIssue.GetStateImportance(stateID, i) * pIssue.GetStatePosition(stateID, i);

            // modified importance
            if ( issueImportance != null &&
                 bModified == true )
            {
                // Modified scores add ad, speech, interview, issue-modifier and ideology terms,
                // then clamp to ±300; unmodified scores are not clamped. The read-only lookup
                // supplies a default object for a state without stored modifiers.
                data.fPercents[i] += issueImportance.GetAdImportance(i) * issueImportance.GetAdPosition(i);
                data.fPercents[i] += issueImportance.GetSpeechImportance(i) * issueImportance.GetSpeechPosition(i);
                data.fPercents[i] += issueImportance.GetInterviewImportance(i);
                data.fPercents[i] += issueImportance.GetIssueModifierImportance(i) * issueImportance.GetIssueModifierPosition(i);
                data.fPercents[i] += issueImportance.GetIdeologyModiferImportance(i) * pIssue.GetStatePosition(stateID,i);

                // update all parties for this issue
                data.fPercents[i] = Mathf.Clamp(data.fPercents[i], -300.0f, 300.0f);
            }
        }

        return true;
    }

    // Calculate the winner of each state
    public void CalcStateVotes()
    {

        // Rebuilds the cached vote tallies for each state whose own flag, or the global flag, is
        // set.
        if (m_ppStateVotesFor == null)
        {
            m_ppStateVotesFor = new Dictionary<int, int>();
        }

        PollingData outData = new PollingData();
        PollingData outDataGenerateSum = new PollingData();

        CState pState;
        float totalAbs_left1 = 0.0f;
        float totalAbs_left2 = 0.0f;
        float totalAbs_left3 = 0.0f;
        Int32 issueCount1 = 0;
        Int32 issueCount2 = 0;
        Int32 issueCount3 = 0;

        for (int j = 0; j < CMap.g_CMap.GetNumStates(); ++j)
        {
            pState = CMap.g_CMap.GetState(j);
            if (pState.IsVoteDirty(0)==true || m_bStateVotesDirty == true)
            {
                // The voter count of each group weights each issue's share below.
                float numLeft = (float)pState.GetNumVoters(PartyCategories.PARTY_LEFT);
                float numRight = (float)pState.GetNumVoters(PartyCategories.PARTY_RIGHT);
                float numInd = (float)pState.GetNumVoters(PartyCategories.PARTY_INDEPENDENT);

                // First pass: per voter group, sum the truncated absolute modified scores of all
                // issues. These sums are the denominators for each issue's share.
                issueCount1 = 0;
                issueCount2 = 0;
                issueCount3 = 0;

                // First calculation of top level
                for (Int32 k = 0; k < g_World.GetNumIssues(); ++k)
                {
                    CIssue issue = g_World.GetIssue(k);
                    PollingData outData2 = null;
                    pState.GetIssueScore(issue.GetTag(), ref outData2, true);
                    totalAbs_left1 = Mathf.Abs(outData2.fPercents[0]);
                    totalAbs_left2 = Mathf.Abs(outData2.fPercents[1]);
                    totalAbs_left3 = Mathf.Abs(outData2.fPercents[2]);

                    issueCount1 += (Int32)totalAbs_left1;
                    issueCount2 += (Int32)totalAbs_left2;
                    issueCount3 += (Int32)totalAbs_left3;
                }

                // Second pass, one player at a time multi-state style
                //
                pState.aiPartyTallies = new Int32[2, 3];
                // Tallies are rebuilt from scratch; player two's tally starts at 1 and player
                // one's at 0.
                pState.iVoteTallies = new int[2];

                int playerOne = 0;
                int playerTwo = 1;

                CPlayerInfo playerInfo = g_World.GetPlayer(playerOne);
                int playerTwoID = g_World.GetPlayer(playerTwo).GetID();
                pState.iVoteTallies[0] = 0;
                pState.iVoteTallies[playerTwoID] = 1;

                // Step 1: Adding up percentages of issues
                for (int cIssue = 0; cIssue < g_World.GetNumIssues(); ++cIssue)
                {
                    CIssue issue = g_World.GetIssue(cIssue);


                    PollingData outData2 = null;
                    pState.GetIssueScore(issue.GetTag(), ref outData2, true);
                    float fRawIssueDataL = outData2.fPercents[0];
                    float fRawIssueDataR = outData2.fPercents[1];
                    float fRawIssueDataI = outData2.fPercents[2];

                    totalAbs_left1 = Mathf.Abs(fRawIssueDataL);
                    totalAbs_left2 = Mathf.Abs(fRawIssueDataR);
                    totalAbs_left3 = Mathf.Abs(fRawIssueDataI);

                    PollingData stanceImportanceMERaw;
                    PollingData stanceImportanceMEReverse;

                    // Both players' raw points on this issue, each computed from that player's own
                    // side.
                    stanceImportanceMERaw = g_World.GetStateRawPointsOnIssue(j, playerOne, cIssue);
                    stanceImportanceMEReverse = g_World.GetStateRawPointsOnIssue(j, playerTwoID, cIssue);
                
                    for (Int32 i = 0; i < 3; i++)
                    {
                        // did i win or lose (capping to 0) on this issue?


                        int signMe; // 1 f I win on this issue, -1 I lose
                        // Within each voter group, a negative raw value for one player is moved as
                        // a positive amount to the other player and set to zero. For example, me 4
                        // and opponent -3 become me 7 and opponent 0.
                        if (stanceImportanceMERaw[i] >= 0.0f)
                        {
                            signMe = 1;
                        }
                        else
                        {
                            signMe = -1;
                        }

                        int signYou; // -1 if you lose on this issue, 1 if you win
                        if (stanceImportanceMEReverse.fPercents[i] >= 0.0f)
                        {
                            signYou = 1;
                        }
                        else
                        {
                            signYou = -1;
                        }
                        stanceImportanceMERaw[i] = Mathf.Abs(stanceImportanceMERaw[i]);
                        stanceImportanceMERaw.fPercents[i] = Mathf.Pow(stanceImportanceMERaw[i],1.0f);
                        stanceImportanceMERaw.fPercents[i] = stanceImportanceMERaw.fPercents[i] * signMe;

                        stanceImportanceMEReverse.fPercents[i] = Mathf.Abs(stanceImportanceMEReverse.fPercents[i]);
                        stanceImportanceMEReverse.fPercents[i] = Mathf.Pow(stanceImportanceMEReverse[i],1.0f);
                        stanceImportanceMEReverse.fPercents[i] = stanceImportanceMEReverse.fPercents[i] * signYou;
                        if (stanceImportanceMEReverse.fPercents[i] < 0)
                        {
                            stanceImportanceMERaw.fPercents[i] = stanceImportanceMERaw[i] + (-stanceImportanceMEReverse.fPercents[i]);
                            stanceImportanceMEReverse.fPercents[i] = 0.0f;
                        }
                        if (stanceImportanceMERaw.fPercents[i] < 0)
                        {
                            stanceImportanceMEReverse.fPercents[i] = stanceImportanceMEReverse.fPercents[i] + -stanceImportanceMERaw.fPercents[i];
                            stanceImportanceMERaw.fPercents[i] = 0.0f;
                        }
                    }

                    // Adding 300 to both sides keeps each share near even unless the difference is
                    // large: 7 and 0 become 307 and 300, about 50.6% to 49.4%.
                    stanceImportanceMERaw.fPercents[0] += 300.0f;
                    stanceImportanceMERaw.fPercents[1] += 300.0f;
                    stanceImportanceMERaw.fPercents[2] += 300.0f;
                    stanceImportanceMEReverse.fPercents[0] += 300.0f;
                    stanceImportanceMEReverse.fPercents[1] += 300.0f; 
                    stanceImportanceMEReverse.fPercents[2] += 300.0f;                    

                    // re-apply all candidate adjustments, normalize by player instead of by state, calculate new relative ME and Opponent's final pollnums per state

                    // 1.0f with value from operative (hiring power)
                    float operativeAdjustmentsMe = pState.GetOperativeAdjustments(playerOne);
                    float operativeAdjustmentsYou = pState.GetOperativeAdjustments(playerTwoID);

                    // Each player's operative adjustment scales that player's values, so 0.1 adds
                    // 10%.
                    stanceImportanceMERaw.fPercents[0] *= (1.0f + operativeAdjustmentsMe);
                    stanceImportanceMERaw.fPercents[1] *= (1.0f + operativeAdjustmentsMe);
                    stanceImportanceMERaw.fPercents[2] *= (1.0f + operativeAdjustmentsMe);
                    stanceImportanceMEReverse.fPercents[0] *= (1.0f + operativeAdjustmentsYou);
                    stanceImportanceMEReverse.fPercents[1] *= (1.0f + operativeAdjustmentsYou);
                    stanceImportanceMEReverse.fPercents[2] *= (1.0f + operativeAdjustmentsYou);

                    // weighted normalization in case there are skews in state importance magnitudes vs position magnitudes for parties
                    float ratioIssue_left = totalAbs_left1 / issueCount1;
                    // This issue's share of a group's total absolute score, times the group's
                    // voter count, is the number of votes the issue decides. A share of 30 out of
                    // 120 with 1,000 left-group voters puts 250 votes in play.
                    float ratioIssue_right = totalAbs_left2 / issueCount2;
                    float ratioIssue_ind = totalAbs_left3 / issueCount3;
                    float ratioTotal_left = ratioIssue_left * numLeft;
                    float ratioTotal_right = ratioIssue_right * numRight;
                    float ratioTotal_ind = ratioIssue_ind * numInd;

                    // Each player's values in the opposite major party's group are halved before
                    // shares are taken.
                    if (playerInfo.GetPoliticalParty() == (int)PartyCategories.PARTY_RIGHT)
                    {
                        stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_LEFT] *= 0.5f;
                        stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_RIGHT] *= 0.5f;
                    }
                    else
                    {
                        stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_RIGHT] *= 0.5f;
                        stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_LEFT] *= 0.5f;
                    }

                    // Share = own value / both values; negative results are clamped to 0.
                    float ratioTotalMe_right = stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_RIGHT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_RIGHT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_RIGHT]);
                    float ratioTotalMe_left = stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_LEFT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_LEFT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_LEFT]);
                    float ratioTotalMe_ind = stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT]);
                    float ratioTotalYou_right = stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_RIGHT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_RIGHT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_RIGHT]);
                    float ratioTotalYou_left = stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_LEFT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_LEFT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_LEFT]);
                    float ratioTotalYou_ind = stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT] / (stanceImportanceMEReverse.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT] + stanceImportanceMERaw.fPercents[(Int32)PartyCategories.PARTY_INDEPENDENT]);

                    if (ratioTotalMe_right < 0.0f) { ratioTotalMe_right = 0.0f; }
                    if (ratioTotalMe_left < 0.0f) { ratioTotalMe_left = 0.0f; }
                    if (ratioTotalMe_ind < 0.0f) { ratioTotalMe_ind = 0.0f; }
                    if (ratioTotalYou_right < 0.0f) { ratioTotalYou_right = 0.0f; }
                    if (ratioTotalYou_left < 0.0f) { ratioTotalYou_left = 0.0f; }
                    if (ratioTotalYou_ind < 0.0f) { ratioTotalYou_ind = 0.0f; }

                    // The floor of share times votes in play: 53.3% of 250 gives 133. These
                    // figures are summed over issues into each player's tally.
                    pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_RIGHT] = Mathf.FloorToInt ((ratioTotalMe_right * ratioTotal_right));
                    pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_LEFT] = Mathf.FloorToInt ((ratioTotalMe_left * ratioTotal_left));
                    pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_INDEPENDENT] = Mathf.FloorToInt ((ratioTotalMe_ind * ratioTotal_ind));
                    pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_RIGHT] = Mathf.FloorToInt ((ratioTotalYou_right * ratioTotal_right));
                    pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_LEFT] = Mathf.FloorToInt ((ratioTotalYou_left * ratioTotal_left));
                    pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_INDEPENDENT] = Mathf.FloorToInt ((ratioTotalYou_ind * ratioTotal_ind));

                    pState.iVoteTallies[playerOne] += pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_RIGHT];
                    pState.iVoteTallies[playerOne] += pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_LEFT];
                    pState.iVoteTallies[playerOne] += pState.aiPartyTallies[playerOne, (Int32)PartyCategories.PARTY_INDEPENDENT];
                    pState.iVoteTallies[playerTwoID] += pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_RIGHT];
                    pState.iVoteTallies[playerTwoID] += pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_LEFT];
                    pState.iVoteTallies[playerTwoID] += pState.aiPartyTallies[playerTwoID, (Int32)PartyCategories.PARTY_INDEPENDENT];
                }

                float totalA;
                float totalB;
                totalA = pState.iVoteTallies[playerOne];
                totalB = pState.iVoteTallies[playerTwoID];
                // Enthusiasm scales the tally by (50 + enthusiasm) / 150: 100 keeps it whole, 25
                // halves it and 0 leaves a third.
                totalA *= (50.0f + pState.GetPlayerEnthusiasm(playerOne)) / 150.0f;
                totalB *= (50.0f + pState.GetPlayerEnthusiasm(playerTwoID)) / 150.0f;

                // Truncated and cached under GetStateVotesKey for GetStateVotesFor.
                m_ppStateVotesFor[GetStateVotesKey(j,playerOne)] = (Int32)totalA;
                m_ppStateVotesFor[GetStateVotesKey(j,playerTwoID)] = (Int32)totalB;

                pState.ClearVoteInfoDirty(0);
            }
        }

        // Cleared once every flagged state is done; states whose own flag was clean are not
        // touched.
        m_bStateVotesDirty = false;
    }

    // Update the Average Electoral Votes in the CMap by going through each state
    public void CalculateAverageElectoralVotes()
    {
        int NumStates = CMap.g_CMap.GetNumStates();
        if (NumStates > 0)
        {
            float fTotalElectoralVotes = 0.0f;

            // The minimum starts at Int32.MaxValue so the first state sets it.
            m_ulMinElectoralVote = Int32.MaxValue;
            m_ulMaxElectoralVote = 0;

            for (int i = 0; i < NumStates; ++i)
            {
                CState cState = CMap.g_CMap.GetState(i);
                if ((bool)(cState))
                {
                    int EVotes = cState.GetElectoralVotes();
                    m_ulMinElectoralVote = Mathf.Min(m_ulMinElectoralVote, EVotes);
                    m_ulMaxElectoralVote = Mathf.Max(EVotes, m_ulMaxElectoralVote);
                    fTotalElectoralVotes += EVotes;
                }
            }
            // Divides by the full state count even if a state object is missing; 50, 3 and 10
            // votes give 63 / 3 = 21.
            m_ulAvgElectoralVote = Mathf.RoundToInt(fTotalElectoralVotes / NumStates);
        }
    }

    // Average Electoral Vote in state
    public Int32 GetAverageElectoralVote()
    {
        return m_ulAvgElectoralVote;
    }

    // Minimum Electoral Vote in state
    public Int32 GetMinimumElectoralVote()
    {
        return m_ulMinElectoralVote;
    }

    // Maximum Electoral Vote in state
    public Int32 GetMaximumElectoralVote()
    {
        return m_ulMaxElectoralVote;
    }

    // Update the average wealth by going through each state
    public void CalculateAverageWealth()
    {
        int NumStates = CMap.g_CMap.GetNumStates();
        if (NumStates > 0)
        {
            float fTotalWealth = 0.0f;

            m_ulMinWealth = Int32.MaxValue;
            m_ulMaxWealth = 0;

            for (int i = 0; i < NumStates; ++i)
            {
                CState cState = CMap.g_CMap.GetState(i);
                if ((bool)(cState))
                {
                    int Wealth = cState.GetWealth();
                    m_ulMinWealth = Mathf.Min(m_ulMinWealth, Wealth);
                    m_ulMaxWealth = Mathf.Max(Wealth, m_ulMaxWealth);
                    fTotalWealth += Wealth;
                }
            }
            // The rounded mean wealth, computed the same way over the full state count.
            m_ulAvgWealth = Mathf.RoundToInt(fTotalWealth / NumStates);
        }
    }

    // Average wealth in state
    public Int32 GetAverageWealth()
    {
        return m_ulAvgWealth;
    }

    // Minimum wealth in state
    public Int32 GetMinimumWealth()
    {
        return m_ulMinWealth;
    }

    // Maximum wealth in state
    public Int32 GetMaximumWealth()
    {
        return m_ulMaxWealth;
    }

    // Polling Numbers Methods
    public PollingData GetPollingData( Int32 intWeek = -1 )
    {
        // Null before StartGame allocates the array. -1 means the current week.
        if (m_WeeklyPollingData == null)
        {
            return null;
        }
        if ( intWeek == -1 )
        {
            intWeek = GetCurrentWeek ();
        }

        return m_WeeklyPollingData [ intWeek ];
    }
    public PollingData CalcPollingData()
    {
        long totalVotes = 0;

        PollingData stats = new PollingData();

        int NumStates = CMap.g_CMap.GetNumStates();

        for (int i = 0; i < NumStates; ++i)
        {
            CState pState = CMap.g_CMap.GetState(i);
            PollingData localPoll = new PollingData();

            // Each state recalculates its important issues for all parties before reporting its
            // poll.
            pState.ReCalcImportantIssues(PartyCategories.NUM_PARTY_CATEGORIES);
            pState.GetPollingData(ref localPoll, false);

            // The national figures are the electoral-vote-weighted mean of the state polls: a
            // 10-vote state at 60% and a 30-vote state at 40% give 45%.
            localPoll *= pState.GetElectoralVotes();
            totalVotes += pState.GetElectoralVotes();
            stats = stats + localPoll;
        }

        stats = stats / ((float)totalVotes);        

        if (World.g_World.IsPostElection())
        {
            stats.SeparateIndependents();
        }
        else
        {
            stats.EvenOutData();
        }

        return stats;
    }

    void SetPollingData ( Int32 intWeek, PollingData pollsIn )
    {
        // No bounds check here: intWeek must lie inside the 200-slot array.
        m_WeeklyPollingData [ intWeek ] = pollsIn;
    }


    public List<PollingData.ExitPollData> GetExitPollData()
    {
        // Builds one exit-poll entry per non-personal issue, summed over all states, then turns
        // the sums into percentages.
        List<PollingData.ExitPollData> listData = new List<PollingData.ExitPollData>();
        int statesCount = CMap.g_CMap.GetNumStates();
        int issueCount = GetNumIssues();
        float totalElectoralVotes = 0.0f;

        for (int i = 0; i < issueCount; ++i)
        {
            CIssue issue = GetIssue(i);

            if (issue.IsPeronal() == true)
            {
                continue;
            }

            PollingData data = new PollingData();

            for (int j = 0; j < statesCount; ++j)
            {
                // Sums every state's split for the issue. Index 2 carries the issue's importance
                // and also feeds the total used for percentages.
                PollingData stateData = GetStatePollingData(j, issue.GetTag());
                data += stateData;
            }

            totalElectoralVotes += data[2];

            PollingData.ExitPollData data2 = new PollingData.ExitPollData();
            data2.strIssue = issue.GetTag();
            data2.polls = data;

            listData.Add(data2);
        }

        // Sorted by importance, largest first.
        listData.Sort(delegate (PollingData.ExitPollData left, PollingData.ExitPollData right)
        {
            return (Int32)Mathf.Sign(right.polls.fPercents[2] - left.polls.fPercents[2]);
        });

        {
            Int32 numExitPolls = listData.Count;
            for (Int32 i = 0; i < numExitPolls; i++)
            {
                var exitPoll = listData[i];
                // Index 2 becomes the issue's percentage of total importance, and indices 0 and 1
                // split that percentage by their ratio: importance 300 of 1000 with votes of 600
                // and 400 gives 30, 18 and 12. The edits go through the polls reference into the
                // list entries.
                float magnitude = Mathf.Max(1.0f, exitPoll.polls[0] + exitPoll.polls[1]);
                exitPoll.polls[2] = exitPoll.polls[2] / totalElectoralVotes * 100.0f;
                exitPoll.polls[0] = exitPoll.polls[0] / magnitude * exitPoll.polls[2];
                exitPoll.polls[1] = exitPoll.polls[1] / magnitude * exitPoll.polls[2];
            }
        }

        return listData;
    }

    private PollingData GetStatePollingData(int stateIndex, string issueTag)
    {
        CIssue pIssue = GetIssue(issueTag);
        // The two candidates are found by party, so index 0 of the result belongs to the left
        // candidate and index 1 to the right one.
        CPlayerInfo leftI = GetPlayer(GetPlayerIDFromParty(PartyCategories.PARTY_LEFT));
        CPlayerInfo rightI = GetPlayer(GetPlayerIDFromParty(PartyCategories.PARTY_RIGHT));
        
        PollingData data = new PollingData();

        CState pState = CMap.g_CMap.GetState(stateIndex);
        if (pState == null)
        {
            return data;
        }

        PollingData statePosition = new PollingData();
        pState.GetIssueScore(issueTag, ref statePosition, true);

        PollingData outData2 = new PollingData();
        pState.GetIssueImportance(issueTag, ref outData2);

        float partyStance = 0.0f;

        // Overall Issue Importance
        partyStance = statePosition.GetOverallImportance(false);

        // The state's overall importance for the issue, clamped to 0 to 300, goes in index 2.
        partyStance = Mathf.Clamp(partyStance, 0.0f, 300.0f);

        // x
        float xLock = leftI.GetPoliticalScore(issueTag, stateIndex);

        // y
        float yLock = rightI.GetPoliticalScore(issueTag, stateIndex);

        data[(Int32)PartyCategories.PARTY_INDEPENDENT] = partyStance;
        float sumGlobalVotes = 0.0f;
        float globalLeftX = 0.0f;
        float globalRightY = 0.0f;

        sumGlobalVotes = pState.GetVotingPopulation();

        for (int j = 0; j < 3; j++)
        {
            Int32 numVoters = pState.GetNumVoters((PartyCategories)j);

            float statePositionP = statePosition[j];

            // Per voter group, the state position times each candidate's score. A negative product
            // is added unweighted to the other candidate's total; positive products are weighted
            // by the group's share of the voting population.
            float partyXValue = statePositionP * xLock;
            float partyYValue = statePositionP * yLock;

            if (partyXValue < 0)
            {
                globalRightY += -partyXValue;
                partyXValue = 0.0f;
            }
            if (partyYValue < 0)
            {
                globalLeftX += -partyYValue;
                partyYValue = 0.0f;
            }

            globalLeftX += partyXValue * ((float)(numVoters) / sumGlobalVotes);
            globalRightY += partyYValue * ((float)(numVoters) / sumGlobalVotes);
        }

        // The two totals split the state's voting population, so 3 against 1 gives 75% and 25%.
        // With both totals at 0 the split stays 0.
        float globalSum = Mathf.Abs(globalLeftX) + Mathf.Abs(globalRightY);
        if (globalSum != 0.0f)
        {
            float fNormX = Mathf.Max(0.0f, globalLeftX / globalSum);
            float fNormY = Mathf.Max(0.0f, globalRightY / globalSum);
            float votesTo1 = sumGlobalVotes * fNormX;
            data.fPercents[0] = votesTo1;
            float votesTo2 = sumGlobalVotes * fNormY;
            data.fPercents[1] = votesTo2;
        }
        return data;
    }
    
    public Int32 GetPlayerScore(Int32 playerID, bool estimate)
    {
        PollingData data = new PollingData();
        PollingData electData = new PollingData();
        GetElectionData(electData, data, estimate);

        Int32 playerParty = (Int32)GetPlayerParty(playerID);
        // Popular votes for the player's party times difficulty + 1, then times 10 with an
        // electoral majority. For example, 5,000 votes at difficulty 2 give 15,000, or 150,000
        // with the majority.
        Int32 score = (Int32)(data[playerParty] * (Game.g_setupData.iDifficulty + 1));
        if (electData.GetMajorityParty() == playerParty)
        {
            score *= 10;
        }

        return score;
    }

    public void GetElectionData(PollingData electoral, PollingData popular, bool isEstimate)
    {
        // Actual results use the stored winners and the cached tallies; estimates use each state's
        // evened-out poll.
        bool actual = !isEstimate;
        int numStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < numStates; ++i)
        {
            CState state = CMap.g_CMap.GetState(i);
            if (state == null)
            {
                continue;
            }

            if (actual == true)
            {
                // Only winners 0 or 1 count. The winner's party gets the state's electoral votes,
                // and both parties get their cached vote tallies.
                int ePlayerID = electionResults.aWinner[i];
                if (ePlayerID == 0 || ePlayerID == 1)
                {
                    int eOpponentID = 1 - ePlayerID;
                    PartyCategories ePartyID = GetPlayerParty(ePlayerID);
                    Int32 oPartyID = (Int32)GetPlayerParty(eOpponentID);

                    electoral[(Int32)ePartyID] += state.GetElectoralVotes();
                    popular[(Int32)ePartyID] += GetStateVotesFor(i, ePlayerID);
                    popular[(Int32)oPartyID] += GetStateVotesFor(i, eOpponentID);
                }
            }
            else
            {
                PollingData pollData = new PollingData();
                state.GetPollingData(ref pollData, false);
                pollData.EvenOutData();

                // Estimate: the party index with the larger poll share takes the state, and
                // undecided voters (index 2) split in proportion to the decided shares. Shares of
                // 45, 35 and 20 become 56.25 and 43.75.
                int favored = pollData[0] >= pollData[1] ? 0 : 1;
                int unfavored = 1 - favored;
                Int32 favoredPlayer = GetPlayerIDFromParty((PartyCategories)favored);
                Int32 unfavoredPlayer = GetPlayerIDFromParty((PartyCategories)unfavored);
                float decided = (pollData[favored]) / (pollData[favored] + pollData[unfavored]);
                pollData[favored] += pollData[2] * decided;
                pollData[unfavored] += pollData[2] * (1 - decided);

                electoral[favored] += state.GetElectoralVotes();
                // Popular votes are each party's voter count times its share as a percentage.
                popular[favored] += state.GetNumVoters((PartyCategories)favored) * pollData[favored] * 0.01f;
                popular[unfavored] += state.GetNumVoters((PartyCategories)unfavored) * pollData[unfavored] * 0.01f;
            }
        }
    }

    public int GetCachedCoinFlipForState(int state)
    {
        // Past the end of the list, new random flips are appended, so any state index gets a
        // value.
        while (state >= m_cachedCoinFlips.Count)
        {
            m_cachedCoinFlips.Add(UnityEngine.Random.Range(0, 2));
        }

        return m_cachedCoinFlips[state];
    }
    public void PerformElection(GAMEMSG_ELECTIONRESULTSDATA pData)
    {
        // Stores the results for GetElectionData and marks the game over. Every state is tinted
        // neutral once before the mode switches to NONE, so Update stops recoloring and the reveal
        // animation controls the state colors.
        electionResults = pData;
        PopupManager.CloseAllPopups();
        m_gameIsOver = true;
        SetMapTintMode(MAP_TINT_MODE.NEUTRAL);
        UpdateMapTint();
        SetMapTintMode(MAP_TINT_MODE.NONE);

        // States with no electoral votes are left out of the reveal.
        List<int> states = new List<int>();
        int numStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < numStates; ++i)
        {
            CState state = CMap.g_CMap.GetState(i);
            if (state && 0 < state.GetElectoralVotes())
            {
                states.Add(i);
            }
        }

        // Sorted by x position, largest first; this is the order in which states are revealed.
        states.Sort((int a, int b) =>
        {
            CState stateA = CMap.g_CMap.GetState(a);
            CState stateB = CMap.g_CMap.GetState(b);
            if (stateA != null && stateB != null)
            {
                return (int)Mathf.Sign(stateB.transform.position.x - stateA.transform.position.x);
            }
            return 1;
        });

        // Winners and states are copied in that sorted order.
        ElectionPanningInfo panningInfo = new ElectionPanningInfo( states.Count );
        for (int i = 0; i < states.Count; ++i)
        {
            int stateID = states[i];
            CState state = CMap.g_CMap.GetState(stateID);
            panningInfo.m_stateWinners[i] = pData.aWinner[stateID];
            panningInfo.m_states[i] = state;
        }
        CameraMovement camMove = FindObjectOfType<CameraMovement>();
        CameraPan pan = camMove.gameObject.AddComponent<CameraPan>();
        // The first pan targets the first state at the camera's current height.
        Vector3 pos = panningInfo.m_states[panningInfo.m_curState].transform.position;
        camMove.m_runningCutscene = true;
        // The zoom angle is wrapped into the range 0 to 360, so -30 becomes 330.
        float zoomAngleMultiplier = CameraMovement.GetZoomAngle ( m_electionZoomDistance );
        while ( zoomAngleMultiplier < 0.0f )
        {
            zoomAngleMultiplier += 360.0f;
        }
        zoomAngleMultiplier %= 360.0f;
        pan.m_targetPosition = new Vector3(pos.x, camMove.transform.position.y, pos.z);
        // Speed is proportional to the distance to the target, divided by
        // m_electionPanDistanceDivider.
        float distance = (Vector3.Distance(camMove.transform.position, pan.m_targetPosition) / m_electionPanDistanceDivider);
        pan.m_targetFacingAngle = new Vector2(zoomAngleMultiplier, 0.0f);
        pan.m_targetZoomDistance = m_electionZoomDistance;
        pan.SetuserData(panningInfo);
        // OnCameraPannedToState starts the tint once the camera arrives.
        pan.OnCompleted += OnCameraPannedToState;
        pan.m_speed = m_electionPanSpeedMult * distance;

        AnimatedObject objToAnim = panningInfo.m_states[panningInfo.m_curState].gameObject.GetComponent<AnimatedObject>();
        if (objToAnim != null)
        {
            objToAnim.isEnabled = true;
        }


        MainGameWnd.g_MainGameWnd.HideButtonsForElectionNight();
        PopupManager.UnhidePopup_ElectionNight();

        List<CState> stateList = CMap.g_CMap.GetStatesList();
        int p1Votes = 0;
        int p2Votes = 0;
        for (int i = 0; i < stateList.Count; ++i)
        {
            if (pData.aWinner[i] == 0)
            {
                p1Votes += stateList[i].GetElectoralVotes();
            }
            else
            {
                p2Votes += stateList[i].GetElectoralVotes();
            }
        }

        // Map raycasts stay off until the last state has been revealed.
        RaycastTrigger rayTrig = FindObjectOfType<RaycastTrigger>();
        if (rayTrig != null)
        {
            rayTrig.enabled = false;
        }

        // Resets the election popup to zero votes before the first state.
        ElectionNightPopup.FillWithElectionData(0, 0, null, 0);

        MainGameWnd.SetMapInfoDirty();
    }

    void OnCameraPannedToState(System.Object userData)
    {
        // Unboxes a copy of the panning info; only the references inside it are shared.
        ElectionPanningInfo panningInfo = (ElectionPanningInfo)userData;
        CState state = panningInfo.m_states[panningInfo.m_curState];
        int winner = panningInfo.m_stateWinners[panningInfo.m_curState];
        int party = g_World.GetPlayer(winner).GetPoliticalParty();

        // Contested states resolve through ResolveContestedState; others fade from white to the
        // winner's party color. Both report each color step to StateColorUpdated and completion to
        // StateColorFinishedUpdating.
        if (state.m_bIsContested == true)
        {
            ResolveContestedState resolver = state.gameObject.AddComponent<ResolveContestedState>();
            resolver.SetWinner(party);
            resolver.SetuserData(panningInfo);
            resolver.OnColorUpdate += StateColorUpdated;
            resolver.OnCompleted += StateColorFinishedUpdating;
        }
        else
        {
            TintShift tintShift = state.gameObject.AddComponent<TintShift>();
            tintShift.m_startingColor = Color.white;
            tintShift.m_targetColor = Constants.PARTY_COLOR_ZOOMED_IN[party];
            tintShift.SetuserData(panningInfo);
            tintShift.m_speed = m_electionStateTintShiftSpeed;
            tintShift.OnColorUpdate += StateColorUpdated;
            tintShift.OnCompleted += StateColorFinishedUpdating;
        }
    }

    void StateColorUpdated( Color c, System.Object userData)
    {
        ElectionPanningInfo panningInfo = (ElectionPanningInfo)userData;
        panningInfo.m_states[panningInfo.m_curState].Tint(c);
        // Set false on every animation step, right after the tint is applied.
        CMap.g_CMap.updateStateColor = false;
    }

    void StateColorFinishedUpdating(System.Object userData)
    {
        ElectionPanningInfo panningInfo = (ElectionPanningInfo)userData;
        AnimatedObject objToAnim = panningInfo.m_states[panningInfo.m_curState].gameObject.GetComponent<AnimatedObject>();
        CameraMovement camMove = FindObjectOfType<CameraMovement>();
        if (objToAnim != null)
        {
            objToAnim.isEnabled = false;
        }
        CState state = panningInfo.m_states[panningInfo.m_curState];
        // The state's electoral votes go to its winner's running total.
        if (panningInfo.m_stateWinners[panningInfo.m_curState] == 0)
        {
            panningInfo.m_curP1Votes += state.GetElectoralVotes();
        }
        else
        {
            panningInfo.m_curP2Votes += state.GetElectoralVotes();
        }
        // The leader is the player with more votes; on a tie no leader is passed.
        int index = ((panningInfo.m_curP1Votes > panningInfo.m_curP2Votes) ? 0 : 1);

        var player = GetPlayer(index);
        if (panningInfo.m_curP1Votes == panningInfo.m_curP2Votes)
        {
            player = null;
        }

        // The popup takes the left party's total first, so the totals are swapped when player 0 is
        // not left. The count of states shown is m_curState + 1.
        if (GetPlayer(0).GetPoliticalParty() == (int)PartyCategories.PARTY_LEFT)
        {
            ElectionNightPopup.FillWithElectionData(panningInfo.m_curP1Votes, panningInfo.m_curP2Votes, player, panningInfo.m_curState + 1);
        }
        else
        {
            ElectionNightPopup.FillWithElectionData(panningInfo.m_curP2Votes, panningInfo.m_curP1Votes, player, panningInfo.m_curState + 1);
        }


        // Do the next state
        panningInfo.m_curState++;
        // This copy's m_curState has just been incremented and is boxed into the next pan, which
        // carries progress forward. When no states remain, a 3-second DelayedAction restores
        // raycasts and the camera, replaces the election popup with the results popup, shows the
        // buttons and sets m_finishedAnimatingGameOver.
        if (panningInfo.m_curState < panningInfo.m_states.Count)
        {
            CameraPan pan = camMove.gameObject.AddComponent<CameraPan>();
            Vector3 pos = panningInfo.m_states[panningInfo.m_curState].transform.position;
            float zoomAngleMultiplier = CameraMovement.GetZoomAngle(m_electionZoomDistance);
            while (zoomAngleMultiplier < 0.0f)
            {
                zoomAngleMultiplier += 360.0f;
            }
            zoomAngleMultiplier %= 360.0f;
            pan.m_targetPosition = new Vector3(pos.x, camMove.transform.position.y, pos.z);
            float distance = (Vector3.Distance(camMove.transform.position, pan.m_targetPosition) / m_electionPanDistanceDivider);
            pan.m_targetFacingAngle = new Vector2(zoomAngleMultiplier, 0.0f);
            pan.m_targetZoomDistance = m_electionZoomDistance;
            pan.SetuserData(panningInfo);
            pan.OnCompleted += OnCameraPannedToState;
            pan.m_speed = m_electionPanSpeedMult * distance;

            objToAnim = panningInfo.m_states[panningInfo.m_curState].gameObject.GetComponent<AnimatedObject>();
            if (objToAnim != null)
            {
                objToAnim.isEnabled = true;
            }
        }
        else
        {
            DelayedAction delay = this.gameObject.AddComponent<DelayedAction>();
            delay.m_speed = 3.0f;
            delay.OnCompleted += (objSender) =>
            {
                RaycastTrigger rayTrig = FindObjectOfType<RaycastTrigger>();
                if (rayTrig != null)
                {
                    rayTrig.enabled = true;
                }
                camMove.m_runningCutscene = false;
                if (ElectionNightPopup.IsVisible() == true)
                {
                    ElectionNightPopup.Hide();
                }
                PopupManager.UnhidePopup_ElectionResults();
                MainGameWnd.g_MainGameWnd.ShowButtonsAfterElectionNight();
                m_finishedAnimatingGameOver = true;
            };
        }
    }

    public bool IsPostElection()
    {
        // Also true before a goal is set, since Clear leaves both values at 0.
        return ulCurrentWeek >= ulWeekGoal;
    }

    public void SetMapTintMode(MAP_TINT_MODE newMode)
    {
        // Leaving STRATEGY closes the election popup and restores the bottom bar, hiding it again
        // in simulation. The old mode is checked before it is overwritten.
        if (m_eCurrentTintMode == MAP_TINT_MODE.STRATEGY)
        {
            ElectionNightPopup.Hide();
            MainGameWnd.g_MainGameWnd.ShowBottomBarButtons();
            if (Game.g_game.isSimulationMode == true)
            {
                MainGameWnd.g_MainGameWnd.m_bottomBarButtons.SetActive(false);
            }
        }

        // Entering STRATEGY reuses the election-night popup under a strategy title.
        if (newMode == MAP_TINT_MODE.STRATEGY)
        {
            PopupManager.UnhidePopup_ElectionNight();
            ElectionNightPopup.SetScreenTitle(Localization.GetString("ElectionResultsWnd", "StrategyTitle"));
            MainGameWnd.g_MainGameWnd.HideBottomBarButtons();
        }

        m_eCurrentTintMode = newMode;
    }

    public MAP_TINT_MODE GetMapTintMode()
    {
        return m_eCurrentTintMode;
    }

    public void OnClickState(CState state)
    {
        int stateID = state.GetStateID();
        // In strategy mode a click flips the state's value between 0 and 1, and any non-zero value
        // becomes 0. States past the end of the list are ignored.
        if (m_eCurrentTintMode == MAP_TINT_MODE.STRATEGY && stateID < m_strategyMapData.Count)
        {
            m_strategyMapData[stateID] = m_strategyMapData[stateID] != 0 ? 0 : 1;
        }

        SelectedObjectPanel.DeselectGamePiece();
        SelectedObjectPanel.onRolloverState(state);
    }

    public void UpdateMapTint()
    {
        int Me = 0;
        int Enemy = 0;

        for (int curState = 0; curState < CMap.g_CMap.GetNumStates(); ++curState)
        {
            CState state = CMap.g_CMap.GetState(curState);
            if (state != null)
            {
                switch (m_eCurrentTintMode)
                {
                    case MAP_TINT_MODE.POLLINGDATA:
                        state.ColorStateBasedOnWinner();
                        break;
                    case MAP_TINT_MODE.ELECTORALVOTES:
                        state.ColorStateBasedOnElectoralVotes();
                        break;
                    case MAP_TINT_MODE.WEALTH:
                        state.ColorStateBasedOnWealth();
                        break;
                    case MAP_TINT_MODE.ENTHUSIASM:
                        state.ColorStateBasedOnEnthusiasm();
                        break;
                    case MAP_TINT_MODE.NEUTRAL:
                        state.Tint(new Color(0.55f, 0.55f, 0.55f, 1.0f));
                        break;
                    case MAP_TINT_MODE.STRATEGY:
                        // Strategy tint: each state is colored by its chosen party. Its votes
                        // count toward Enemy when it is PARTY_LEFT and toward Me otherwise; a
                        // state missing from the list is colored with value 1 without being
                        // counted.
                        int playerStateChoice = 1;
                        if (m_strategyMapData.Count > curState)
                        {
                            playerStateChoice = (Int32)(m_strategyMapData[curState]);

                            if (playerStateChoice == (Int32)PartyCategories.PARTY_LEFT)
                            {
                                Enemy += state.GetElectoralVotes();
                            }
                            else
                            {
                                Me += state.GetElectoralVotes();
                            }
                        }
                        state.ColorStateBasedOnParty(playerStateChoice);
                        break;
                    default:    // MAP_TINT_MODE.NONE aka normal mode
                        break;
                }
            }
        }

        if (m_eCurrentTintMode == MAP_TINT_MODE.STRATEGY)
        {
            // The popup names the leading side's player: left when Enemy is ahead, right
            // otherwise, including ties.
            int ePlayerID = g_World.FindPlayerByParty(Enemy > Me ? (Int32)PartyCategories.PARTY_LEFT : (Int32)PartyCategories.PARTY_RIGHT);
            ElectionNightPopup.FillWithElectionData(Enemy, Me, g_World.GetPlayer(ePlayerID), Int32.MaxValue);
        }
    }

    public void DisableLights()
    {
        // Only the lights collected during StartGame are affected.
        foreach (Light light in m_lights)
        {
            light.enabled = false;
        }
    }

    public void EnableLights()
    {
        foreach (Light light in m_lights)
        {
            light.enabled = true;
        }
    }
}
