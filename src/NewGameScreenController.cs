/*
 * Runs the new-campaign setup screen as a state machine over SelectionMode. Each Next or Previous
 * press checks the current mode, writes that step's choices into the shared Game.g_setupData, and
 * calls SetSelectionMode, which records the outgoing mode, shows the matching panel and sets the
 * header. Single-player goes through Party, PlayerCandidate and OpponentCandidate and then loads
 * the map scene. A running-mate variant reuses the candidate list and reports its pick through
 * OnRunningMateSelected, while multiplayer goes through lobby selection, host settings and party
 * and candidate picks into a lobby. The list, bobblehead preview and stats sidebar all follow
 * m_selectedCandidate and m_selectedOpponent, and the custom-candidate editor relies on
 * m_prevSelectionMode to know whose candidate it edits and where to return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

public class NewGameScreenController : MonoBehaviour
{
    /// <summary>
    /// Staging object used only by PopulateSettingsBeforeStartGame; it is published to
    /// Game.g_setupData and then replaced, so each call starts from a fresh instance.
    /// </summary>
    private GameSetupData m_gameSetupData = new GameSetupData();
    public Text m_headerText;
    public GameObject m_settingsSelectContainer;
    public GameObject m_partySelectContainer;
    public GameObject m_candidateListContainer;
    public GameObject m_lobbySelectContainer;
    public GameObject m_lobbyContainer;
    public ListboxManager m_candidateList;
    public SpinnerControl m_turnTimeSpinner;
    public GameObject m_difficutlyOptionsContainer;
    public Toggle m_cakewalkToggle;
    public Toggle m_beginnerToggle;
    public Toggle m_normalToggle;
    public Toggle m_toughToggle;
    public Toggle m_painfulToggle;
    public Toggle m_masochisticToggle;
    public Text m_diffictulySelectedText;
    public Text m_diffictulySelectedDescription;
    public GameObject m_gameNamePanel;
    public Text m_playerName;
    public InputField m_campaignNameEntry;
    /// <summary>
    /// Flipped by OnClickPrivateGame and re-derived from the stored password in SetModeSettings;
    /// PopulateWorldSettings keeps the password only while this is true.
    /// </summary>
    private bool m_isPrivateGame = false;
    public InputField m_passwordEntry;
    public Image m_isPrivateButton;

    public Toggle m_democratToggle;
    public Toggle m_republicToggle;
    public CCandidateInfo m_selectedCandidate;
    public CCandidateInfo m_selectedOpponent;
    public Text m_staminaValue;
    public Text m_intelligenceValue;
    public Text m_charismaValue;
    public Text m_mediaBiasValue;
    public Text m_minorityAppealValue;
    public Text m_experienceValue;
    public Text m_startingMoneyValue;
    public Image m_staminaIcon;
    public Image m_intelligenceIcon;
    public Image m_charismaIcon;
    public Image m_mediaBiasIcon;
    public Image m_minorityAppealIcon;
    public Image m_experienceIcon;
    public Image m_startingMoneyIcon;
    public List<GameObject> m_dirLights = new List<GameObject>();//like if there's a sunlight or candle in the background, it'll be fake in-game

    public Text m_sidebarCandidateName;
    public Text m_sidebarCandidateTitle;
    public Text m_sidebarCandidateDescription;
    public Text m_statsCandidateState;

    public Button m_previousButton;
    public Button m_nextButton;

    public Button m_newCustomCandidateButton;
    public Button m_editCustomCandidateButton;
    public Button m_deleteCustomCandidateButon;

    public Text m_ideologyText;
    public Text m_ideologyText_Shadow;
    public Image m_ideologyIcon;
    public GameObject m_customCandidateButtonsContainer;

    public GameObject m_camera;
    /// <summary>
    /// Camera position and depth-of-field values captured in Awake so ReturnFromCustomCandidate can
    /// undo the custom-candidate camera changes.
    /// </summary>
    Vector3 m_cameraDefaultPos;
    float m_cameraDefaultFocusDistance;
    float m_cameraDefaultFocalLength;

    /// <summary>
    /// Read in Start to choose the running-mate flow instead of a new campaign; being static, it
    /// must already be set when this scene's Start runs.
    /// </summary>
    public static bool g_isRunningMateMode = false;
    /// <summary>
    /// True from Awake until the kept instance's OnDestroy.
    /// </summary>
    public static bool g_isVisible = false;
    /// <summary>
    /// The single live instance; Awake destroys any later copy while this is set.
    /// </summary>
    public static NewGameScreenController g_newGameSetup;

    public delegate void CandidateSelectedDelegate(string candidateInternalName);
    /// <summary>
    /// Raised with the chosen candidate's internal name, or an empty string when none is selected,
    /// just before the running-mate scene unloads.
    /// </summary>
    public static event CandidateSelectedDelegate OnRunningMateSelected;

    /// <summary>
    /// Steps of the screen; m_selectionMode holds the current one and SetSelectionMode moves the
    /// outgoing one into m_prevSelectionMode.
    /// </summary>
    public enum SelectionMode
    {
        Settings,
        Party,
        PlayerCandidate,
        OpponentCandidate,
        RunningMate,
        CustomCandidate,
        MultiplayerSelectLobby,
        MultiplayerLobby,
        MultiplayerHostSettings,
        MultiplayerHostParty,
        MultiplayerHostCandidate,
        MultiplayerGuestCandidate,
        MultiplayerJoiningLobby,
    };

    public CustomCandiateScreenController m_customCandidateScreen;
    public GameObject m_deleteCandidatePopup;
    public PartyCategories m_selectedParty = PartyCategories.PARTY_LEFT;
    public SelectionMode m_selectionMode = SelectionMode.Settings;
    /// <summary>
    /// Read by the custom-candidate flow to decide whose candidate is edited and which mode to
    /// return to; every SetSelectionMode call overwrites it, even when re-entering the same mode.
    /// </summary>
    public SelectionMode m_prevSelectionMode = SelectionMode.Settings;
    public Transform m_bobbleheadStand;
    public Animator m_bobbleheadAnimator;

    private void Awake()
    {
        // Keeps one instance: a second copy destroys its own GameObject and skips all setup,
        // leaving the first instance and its subscription in place.
        if (g_newGameSetup != null)
        {
            Destroy(gameObject);
            return;
        }
        g_newGameSetup = this;

        // Removing before adding keeps the handler attached once even if it was already attached,
        // so one list selection runs OnSelectCandidate once.
        m_candidateList.OnEntrySelected -= OnSelectCandidate;
        m_candidateList.OnEntrySelected += OnSelectCandidate;

        g_isVisible = true;

        //Camera zoom effect
        m_cameraDefaultPos = (m_camera != null) ? m_camera.transform.position : Vector3.zero;

        // With no camera, volume or profile, the null-conditional chain yields null and the
        // defaults stay zero; ReturnFromCustomCandidate writes them back only under the same
        // active check.
        PostProcessVolume m_volume = m_camera?.GetComponentInChildren<PostProcessVolume>();
        DepthOfField m_depthOfField = m_volume?.profile?.GetSetting<DepthOfField>();
        if (m_depthOfField != null && m_depthOfField.active)
        {
            m_cameraDefaultFocusDistance = m_depthOfField.focusDistance.value;
            m_cameraDefaultFocalLength = m_depthOfField.focalLength.value;
        }
    }

    void Start()
    {
        if (g_isRunningMateMode)
        {
            // Points LookAtCamera at this scene's camera; OnNextButton clears the override again
            // before the scene unloads.
            LookAtCamera.g_CamOverride = m_camera;
            // Any party value of the current world player other than PARTY_LEFT maps to
            // PARTY_RIGHT.
            m_selectedParty = (World.g_World.GetCurrentPlayer().GetPoliticalParty() == (int)PartyCategories.PARTY_LEFT) ? PartyCategories.PARTY_LEFT : PartyCategories.PARTY_RIGHT;
            SetSelectionMode(SelectionMode.RunningMate);

            foreach (GameObject light in m_dirLights)
            {
                light.SetActive(false);
            }
        }
        else
        {
            // A multiplayer start with a valid lobby ID reads the lobby's session data and takes
            // the opposite of the host's party through OnClickJoinGame without changing the mode;
            // with no valid lobby it opens lobby selection.
            if (Game.g_game.IsMultiplayer())
            {
                m_difficutlyOptionsContainer.SetActive(true);
                Game.g_setupData = new GameSetupData();

                MusicSystem.PlayMusic(MusicTrackType.CreateCandidate, 5.0f);

                var lobbyId = MPAdapter.GetInstance().GetLobbyID();
                if (lobbyId.IsValid())
                {
                    var curLobby = new LobbyData(lobbyId);
                    var sessionData = new SessionData();
                    curLobby.PatchSessionData(ref sessionData);
                    OnClickJoinGame(sessionData.iParty);
                }
                else
                {
                    SetSelectionMode(SelectionMode.MultiplayerSelectLobby);
                }

            }
            else
            {
                // Single-player starts on the Party step with a new shared setup object, so
                // nothing from an earlier session carries over.
                Game.g_setupData = new GameSetupData();
                MusicSystem.PlayMusic(MusicTrackType.CreateCandidate, 5.0f);
                m_difficutlyOptionsContainer.SetActive(true);
                SetSelectionMode(SelectionMode.Party);
            }

        }
    }

    private void OnDestroy()
    {
        g_isVisible = false;
    }

    /// <summary>
    /// Advances one step from the current mode. In the single-player chain every step calls
    /// PopulateSettingsBeforeStartGame, so the setup data is rewritten at each step, not only at
    /// the end.
    /// </summary>
    public void OnNextButton()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        switch (m_selectionMode)
        {
            case SelectionMode.Settings:
                PopulateSettingsBeforeStartGame();
                SetSelectionMode(SelectionMode.Party);
                break;
            case SelectionMode.Party:
                PopulateSettingsBeforeStartGame();
                SetSelectionMode(SelectionMode.PlayerCandidate);
                break;
            case SelectionMode.PlayerCandidate:
                PopulateSettingsBeforeStartGame();
                SetSelectionMode(SelectionMode.OpponentCandidate);
                break;
            case SelectionMode.OpponentCandidate:
                PopulateSettingsBeforeStartGame();
                // LoadScene replaces this scene, so StartGame is handed to Game.g_game to run
                // later instead of being called here.
                SceneManager.LoadScene("MapScene");
                Game.g_game.DelayFunctionUntil(new UnityEngine.Events.UnityAction(Game.g_game.StartGame),
                                                    //delegate returns true when map is loaded
                                                    () => CMap.g_CMap != null);
                break;
            case SelectionMode.RunningMate:
                {
                    //Set running mate
                    string internalName = "";
                    // An unselected running mate is still reported, as an empty internal name,
                    // rather than skipping the event.
                    if (m_selectedCandidate != null)
                    {
                        internalName = m_selectedCandidate.m_internalName;
                    }
                    LookAtCamera.g_CamOverride = null;
                    OnRunningMateSelected?.Invoke(internalName);
                    // Removes only NewGameScene instead of loading another scene, so the other
                    // loaded scenes stay as they are.
                    SceneManager.UnloadSceneAsync("NewGameScene");
                }
                break;
            case SelectionMode.CustomCandidate:
                ReturnFromCustomCandidate(true);
                break;
            case SelectionMode.MultiplayerHostSettings:
                // Host settings are written when leaving the settings step; the party step writes
                // nothing, since the party stays in m_selectedParty until a candidate is chosen.
                PopulateWorldSettings();
                SetSelectionMode(SelectionMode.MultiplayerHostParty);
                break;
            case SelectionMode.MultiplayerHostParty:
                SetSelectionMode(SelectionMode.MultiplayerHostCandidate);
                break;
            case SelectionMode.MultiplayerHostCandidate:
                // The host's pick goes into player slot 0 under the local persona name and is sent
                // before entering the lobby; CreateGame(false) runs only when MPAdapter does not
                // yet report this machine as host.
                PopulatePlayerCandidate(NetWrapper.GetInstance().GetPersonaName());
                MPAdapter.GetInstance().SendCandidateInfo();

                if (!MPAdapter.GetInstance().IsHost())
                {
                    MPAdapter.GetInstance().CreateGame(false);
                }

                SetSelectionMode(SelectionMode.MultiplayerLobby);
                break;
            case SelectionMode.MultiplayerGuestCandidate:
                // A guest's pick goes into slot 1, the opponent slot, and is sent before returning
                // to the lobby.
                PopulateOpponentCandidate(NetWrapper.GetInstance().GetPersonaName());
                MPAdapter.GetInstance().SendOpponentInfo();

                SetSelectionMode(SelectionMode.MultiplayerLobby);
                break;
            case SelectionMode.MultiplayerLobby:
                // The shared setup data was already filled from the host settings and both
                // candidate picks, so it is used as it stands.
                SceneManager.LoadScene("MapScene");
                Game.g_game.DelayFunctionUntil(new UnityEngine.Events.UnityAction(Game.g_game.StartGame), () => CMap.g_CMap != null);
                break;
        }
    }

    /// <summary>
    /// Steps back one mode. The first step of each flow leaves for TitleScene, and running-mate
    /// mode unloads this scene without raising OnRunningMateSelected.
    /// </summary>
    public void OnPreviousButton()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        switch (m_selectionMode)
        {
            case SelectionMode.Settings:
                SceneManager.LoadScene("TitleScene");
                break;
            case SelectionMode.Party:
                // In multiplayer, Party goes back to Settings; single-player starts on Party, so
                // Back returns to the title.
                if (Game.g_game.IsMultiplayer())
                {
                    SetSelectionMode(SelectionMode.Settings);
                }
                else
                {
                    SceneManager.LoadScene("TitleScene");
                }
                break;
            case SelectionMode.PlayerCandidate:
                SetSelectionMode(SelectionMode.Party);
                break;
            case SelectionMode.OpponentCandidate:
                SetSelectionMode(SelectionMode.PlayerCandidate);
                break;
            case SelectionMode.CustomCandidate:
                ReturnFromCustomCandidate(false);
                break;
            case SelectionMode.MultiplayerSelectLobby:
                SceneManager.LoadScene("TitleScene");
                break;
            case SelectionMode.MultiplayerLobby:
                {
                    // Leaving the lobby disconnects through MPAdapter and clears its game data
                    // before lobby selection reappears.
                    MPAdapter.GetInstance().Leave(false);
                    MPAdapter.GetInstance().ClearGameData();

                    SetSelectionMode(SelectionMode.MultiplayerSelectLobby);
                    break;
                }
            case SelectionMode.MultiplayerHostSettings:
                SetSelectionMode(SelectionMode.MultiplayerSelectLobby);
                break;
            case SelectionMode.MultiplayerHostParty:
                SetSelectionMode(SelectionMode.MultiplayerHostSettings);
                break;
            case SelectionMode.MultiplayerHostCandidate:
                // When Game.g_game reports this machine as host, Back re-sends candidate info and
                // returns to the lobby; otherwise it goes back to the party step.
                if (Game.g_game.IsHost())
                {
                    MPAdapter.GetInstance().SendCandidateInfo();
                    SetSelectionMode(SelectionMode.MultiplayerLobby);
                }
                else
                {
                    SetSelectionMode(SelectionMode.MultiplayerHostParty);
                }
                break;
            case SelectionMode.MultiplayerGuestCandidate:
                // Back from the guest pick re-sends opponent info without calling
                // PopulateOpponentCandidate, so slot 1 keeps whatever it held before.
                MPAdapter.GetInstance().SendOpponentInfo();
                SetSelectionMode(SelectionMode.MultiplayerLobby);
                break;
            case SelectionMode.RunningMate:
                SceneManager.UnloadSceneAsync("NewGameScene");
                break;
        }
    }

    /// <summary>
    /// Leaves the custom-candidate editor: resets the camera, stand and depth of field, hides the
    /// editor, saves when asked, returns to the mode the editor was opened from and, after a save,
    /// selects the saved candidate.
    /// </summary>
    void ReturnFromCustomCandidate(bool save)
    {
        //Return camera to default position
        if (m_camera != null)
        {
            // Restores the position captured in Awake.
            m_camera.transform.position = m_cameraDefaultPos;
        }
        m_bobbleheadStand.localScale = Vector3.one;
        m_bobbleheadStand.localEulerAngles = Vector3.one;

        //Reset postprcessing
        PostProcessVolume m_volume = m_camera.GetComponentInChildren<PostProcessVolume>();
        DepthOfField m_depthOfField = m_volume?.profile?.GetSetting<DepthOfField>();
        if(m_depthOfField != null && m_depthOfField.active)
        {
            // Writes back the focus values captured in Awake, under the same active check used
            // when they were captured.
            m_depthOfField.focusDistance.value = m_cameraDefaultFocusDistance;
            m_depthOfField.focalLength.value = m_cameraDefaultFocalLength;
        }

        //Other stuff
        m_customCandidateScreen.Hide();
        // A save unlocks the custom-candidate achievement and then stores the candidate through
        // the editor.
        if (save)
        {
            MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.CUSTOM_CANDIDATE);
            m_customCandidateScreen.OnSaveCandidate();
        }
        // When the editor came from the player pick, a saved candidate's party becomes the
        // selected party so the rebuilt list contains it; SetIsOnWithoutNotify syncs the toggles
        // without running their change listeners.
        if (m_prevSelectionMode == SelectionMode.PlayerCandidate)
        {
            if (save)
            {
                m_selectedParty = (PartyCategories)m_customCandidateScreen.m_candidateInfo.m_politicalParty;
            }
            m_democratToggle.SetIsOnWithoutNotify(m_selectedParty == PartyCategories.PARTY_LEFT);
            m_republicToggle.SetIsOnWithoutNotify(m_selectedParty == PartyCategories.PARTY_RIGHT);
        }
        // The list must be rebuilt before SelectCandidate, or the saved entry would not be in it
        // yet; this call also sets m_prevSelectionMode to CustomCandidate.
        SetSelectionMode(m_prevSelectionMode);

        if(save)
        {
            SelectCandidate(m_customCandidateScreen.m_candidateInfo.m_internalName);
        }
    }

    public void OnCustomCandidateButton()
    {
        SetSelectionMode(SelectionMode.CustomCandidate);
    }

    public void OnEditCustomCandidateButton()
    {
        SetSelectionMode(SelectionMode.CustomCandidate, true);
    }

    public void OnDeleteCustomCandidateButton()
    {
        // Only opens the confirmation popup; the deletion itself happens in
        // OnConfirmDeleteCustomCandidateButton.
        m_deleteCandidatePopup.SetActive(true);
    }

    public void OnConfirmDeleteCustomCandidateButton()
    {
        // Opponent and guest modes delete the selected opponent; every other mode deletes the
        // selected candidate.
        if (m_selectionMode == SelectionMode.OpponentCandidate ||
            m_selectionMode == SelectionMode.MultiplayerGuestCandidate)
        {
            DataManager.RemoveCustomCandidate(m_selectedOpponent.m_internalName, true);
        }
        else
        {
            DataManager.RemoveCustomCandidate(m_selectedCandidate.m_internalName, true);
        }
        // Re-entering the current mode rebuilds the list without the removed entry; it also copies
        // m_selectionMode into m_prevSelectionMode.
        SetSelectionMode(m_selectionMode);
        m_deleteCandidatePopup.SetActive(false);
    }

    public void OnCancelDeleteCustomCandidateButton()
    {
        m_deleteCandidatePopup.SetActive(false);
    }

    //difficuty mode calculated in func.
    public void onToggleDifficultyMode()
    {
        // Shows the localized label and description for the difficulty from GetSelectedDifficulty,
        // using the DIFFICULTY_ and DESCRIPTION_ keys under CandidateSelectWnd.
        DifficultyLevels gameDifficulty = GetSelectedDifficulty();
        if (gameDifficulty == DifficultyLevels.DIFFICULTY_CAKEWALK)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_CAKEWALK");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_CAKEWALK");
        }
        else if (gameDifficulty == DifficultyLevels.DIFFICULTY_BEGINNER)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_BEGINNER");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_BEGINNER");
        }
        else if (gameDifficulty == DifficultyLevels.DIFFICULTY_NORMAL)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_NORMAL");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_NORMAL");
        }
        else if (gameDifficulty == DifficultyLevels.DIFFICULTY_TOUGH)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_TOUGH");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_TOUGH");
        }
        else if (gameDifficulty == DifficultyLevels.DIFFICULTY_PAINFUL)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_PAINFUL");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_PAINFUL");
        }
        else if (gameDifficulty == DifficultyLevels.DIFFICULTY_MASOCHISTIC)
        {
            m_diffictulySelectedText.text = Localization.GetString("CandidateSelectWnd", "DIFFICULTY_MASOCHISTIC");
            m_diffictulySelectedDescription.text = Localization.GetString("CandidateSelectWnd", "DESCRIPTION_MASOCHISTIC");
        }
    }

    /// <summary>
    /// Central mode switch: saves the outgoing mode, plays a sound, calls the matching SetMode
    /// helper and sets the header. The helpers read m_selectionMode and m_prevSelectionMode, so
    /// both are assigned before the switch.
    /// </summary>
    void SetSelectionMode(SelectionMode mode, bool editMode = false)
    {
        m_prevSelectionMode = m_selectionMode;
        m_selectionMode = mode;
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        switch (mode)
        {
            case SelectionMode.Settings:
                SetModeSettings();
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "GameSettingsHeader");
                break;
            case SelectionMode.Party:
                SetModeParty();
                // Multiplayer shows the party header here; single-player Party shows the settings
                // header.
                if (Game.g_game.IsMultiplayer())
                {
                    m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectPartyHader");
                }
                else
                {
                    m_headerText.text = Localization.GetString("CandidateSelectWnd", "GameSettingsHeader");
                }
                break;
            case SelectionMode.PlayerCandidate:
                SetModeCandidate();
                m_newCustomCandidateButton.gameObject.SetActive(true);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectCandidateHeader");
                break;
            case SelectionMode.OpponentCandidate:
                SetModeCandidate();
                m_newCustomCandidateButton.gameObject.SetActive(true);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectOpponentHaeder");
                break;
            case SelectionMode.RunningMate:
                // Running mate reuses the candidate list but hides both lobby panels and all three
                // custom-candidate buttons.
                SetModeCandidate();
                m_lobbyContainer.SetActive(false);
                m_lobbySelectContainer.SetActive(false);
                m_newCustomCandidateButton.gameObject.SetActive(false);
                m_editCustomCandidateButton.gameObject.SetActive(false);
                m_deleteCustomCandidateButon.gameObject.SetActive(false);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectRunningMate");
                break;
            case SelectionMode.CustomCandidate:
                SetModeCustomCandidate(editMode);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "CreateCandidateHeader");
                break;
            case SelectionMode.MultiplayerSelectLobby:
                SetModeSelectLobby();
                m_headerText.text = Localization.GetString("LobbyWnd", "ScreenTitle");
                break;
            case SelectionMode.MultiplayerLobby:
                SetModeLobby();
                m_headerText.text = Localization.GetString("LobbyWnd", "ScreenTitle");
                break;
            case SelectionMode.MultiplayerHostSettings:
                SetModeSettings(true);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "GameSettingsHeader");
                break;
            case SelectionMode.MultiplayerHostParty:
                SetModeParty();
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectPartyHader");
                break;
            case SelectionMode.MultiplayerHostCandidate:
                SetModeCandidate();
                m_newCustomCandidateButton.gameObject.SetActive(true);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectCandidateHeader");
                break;
            case SelectionMode.MultiplayerGuestCandidate:
                SetModeCandidate();
                m_newCustomCandidateButton.gameObject.SetActive(true);
                m_headerText.text = Localization.GetString("CandidateSelectWnd", "SelectCandidateHeader");
                break;
        };
    }

    /// <summary>
    /// Builds the single-player setup from the two selections plus fixed values and publishes it as
    /// Game.g_setupData. It reads m_selectedCandidate and m_selectedOpponent directly, so both must
    /// hold a candidate when it runs.
    /// </summary>
    void PopulateSettingsBeforeStartGame()
    {
        int sessionTime = 0;
        int gameDifficulty = 0;
        int money = 0;
        List<CCandidateInfo> characterInfos = DataManager.GetCandidateList();
        gameDifficulty = (int)GetSelectedDifficulty();
        int playerManagerCandidate = characterInfos.IndexOf(m_selectedCandidate);

        m_gameSetupData.startingFunds = money;
        // sessionTime stays 0, so campaign length is whatever Helpers.GetCampaignLength returns
        // for category 0; funds, game speed and week frequency are likewise 0.
        m_gameSetupData.iCampaignLength = (int)Helpers.GetCampaignLength((CampaignLengthCategories)sessionTime);
        m_gameSetupData.iGameSpeed = 0;
        m_gameSetupData.iDifficulty = gameDifficulty;
        m_gameSetupData.iWeekFrequency = 0;
        m_gameSetupData.szGameNameValue = "My Campaign";
        m_gameSetupData.szPassword = "";

        //These 2 settings are required for the scene to load
        PlayerSettings playerSettings = new PlayerSettings();

        // Both slots carry the local persona name as manager.
        playerSettings.szManager = NetWrapper.GetInstance().GetPersonaName();
        playerSettings.szCandidateID = m_selectedCandidate.m_internalName;
        playerSettings.iParty = m_selectedCandidate.m_politicalParty;
        // Slot 0 is the player and slot 1 the opponent, the same layout PopulatePlayerCandidate
        // and PopulateOpponentCandidate use.
        m_gameSetupData.playerSettings[0] = playerSettings;

        int opponentCandidateIndex = characterInfos.IndexOf(m_selectedOpponent);
        PlayerSettings opponentSettings = new PlayerSettings();

        opponentSettings.szManager = NetWrapper.GetInstance().GetPersonaName();
        opponentSettings.szCandidateID = m_selectedOpponent.m_internalName;
        opponentSettings.iParty = m_selectedOpponent.m_politicalParty;
        m_gameSetupData.playerSettings[1] = opponentSettings;

        Game.g_setupData = m_gameSetupData;

        // Replaces the staging object after publishing, so later writes here do not change the
        // object Game.g_setupData now holds.
        m_gameSetupData = new GameSetupData();
    }

    /// <summary>
    /// Writes the host settings into the shared Game.g_setupData in place, creating it if missing;
    /// the candidate slots are left untouched.
    /// </summary>
    public void PopulateWorldSettings()
    {
        if (Game.g_setupData == null)
        {
            Game.g_setupData = new GameSetupData();
        }

        int sessionTime = 0;
        int gameDifficulty = 0;
        int money = 0;

        int speed = 0;
        // Without a spinner the speed stays 0.
        if(m_turnTimeSpinner != null)
        {
            speed = m_turnTimeSpinner.GetValue();
        }

        gameDifficulty = (int)GetSelectedDifficulty();

        Game.g_setupData.startingFunds = money;
        Game.g_setupData.iCampaignLength = (int)Helpers.GetCampaignLength((CampaignLengthCategories)sessionTime);
        Game.g_setupData.iGameSpeed = speed;
        Game.g_setupData.iDifficulty = gameDifficulty;
        Game.g_setupData.iWeekFrequency = 0;
        Game.g_setupData.szGameNameValue = m_campaignNameEntry.text;
        // The password is kept only for a private game; otherwise an empty string is stored, which
        // SetModeSettings later reads as not private.
        Game.g_setupData.szPassword = m_isPrivateGame ? m_passwordEntry.text : "";
    }

    /// <summary>
    /// Writes the player's pick into slot 0 of the shared setup, creating the setup if missing;
    /// m_selectedCandidate must be set.
    /// </summary>
    public void PopulatePlayerCandidate(string managerName = "")
    {
        if(Game.g_setupData == null)
        {
            Game.g_setupData = new GameSetupData();
        }
        PlayerSettings playerSettings = new PlayerSettings();

        playerSettings.szManager = managerName;
        playerSettings.szCandidateID = m_selectedCandidate.m_internalName;
        playerSettings.iParty = m_selectedCandidate.m_politicalParty;
        Game.g_setupData.playerSettings[0] = playerSettings;
    }

    /// <summary>
    /// Same as PopulatePlayerCandidate but for slot 1, using m_selectedOpponent.
    /// </summary>
    public void PopulateOpponentCandidate(string managerName = "")
    {
        if (Game.g_setupData == null)
        {
            Game.g_setupData = new GameSetupData();
        }

        PlayerSettings playerSettings = new PlayerSettings();

        playerSettings.szManager = managerName;
        playerSettings.szCandidateID = m_selectedOpponent.m_internalName;
        playerSettings.iParty = m_selectedOpponent.m_politicalParty;
        Game.g_setupData.playerSettings[1] = playerSettings;
    }

    /// <summary>
    /// Shows the settings panel. Without showMPSettings only the difficulty options appear; with
    /// it, difficulty is hidden and the turn-time spinner and game-name panel are shown and loaded
    /// from the shared setup.
    /// </summary>
    void SetModeSettings(bool showMPSettings = false)
    {
        m_lobbyContainer.SetActive(false);
        m_lobbySelectContainer.SetActive(false);
        m_settingsSelectContainer?.SetActive(true);
        m_partySelectContainer?.SetActive(false);
        m_candidateListContainer?.SetActive(false);

        if (!showMPSettings)
        {
            if(m_difficutlyOptionsContainer)
            {
                m_difficutlyOptionsContainer.SetActive(true);
            }
            if (m_turnTimeSpinner != null)
            {
                // Toggles the spinner's parent object, not the spinner itself.
                m_turnTimeSpinner.transform.parent.gameObject.SetActive(false);
            }
            if (m_gameNamePanel != null)
            {
                m_gameNamePanel.SetActive(false);
            }
        }
        else
        {
            if (m_difficutlyOptionsContainer)
            {
                m_difficutlyOptionsContainer.SetActive(false);
            }

            if (m_turnTimeSpinner)
            {
                m_turnTimeSpinner.transform.parent.gameObject.SetActive(true);

                // Spinner options are built from GameSpeedCategories wrapped in the
                // "{CandidateSelectWnd:" and "}" markers, and SetOptions is passed index 2 every
                // time this runs.
                string[] options = Helpers.GetEnumOptionStrings<GameSpeedCategories>("{CandidateSelectWnd:", "}", 5);
                m_turnTimeSpinner.SetOptions(options, 2);
            }

            if (m_gameNamePanel != null)
            {
                // With no setup yet, PopulateWorldSettings creates one from the current field
                // contents, so the fields below read back what they already held.
                if (Game.g_setupData == null)
                {
                    PopulateWorldSettings();
                }

                m_gameNamePanel.SetActive(true);
                m_passwordEntry.text = Game.g_setupData.szPassword;
                m_campaignNameEntry.text = Game.g_setupData.szGameNameValue;

                // Privacy is re-derived from the stored password: a non-empty password means
                // private, which decides whether the private marker and password field are shown.
                m_isPrivateGame = Game.g_setupData.szPassword != "";
                m_isPrivateButton.gameObject.SetActive(m_isPrivateGame);
                m_passwordEntry.transform.parent.gameObject.SetActive(m_isPrivateGame);
                Helpers.ChangeButtonText(m_playerName.gameObject, NetWrapper.GetInstance().GetPersonaName());
            }
        }
    }

    /// <summary>
    /// Checks the toggles in order from cakewalk to masochistic and returns the first one that is
    /// on, or normal when none is. If several are on, the easier one wins: beginner and tough both
    /// on gives beginner.
    /// </summary>
    DifficultyLevels GetSelectedDifficulty()
    {
        if (m_cakewalkToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_CAKEWALK;
        }
        else if (m_beginnerToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_BEGINNER;
        }
        else if (m_normalToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_NORMAL;
        }
        else if (m_toughToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_TOUGH;
        }
        else if (m_painfulToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_PAINFUL;
        }
        else if (m_masochisticToggle.isOn)
        {
            return DifficultyLevels.DIFFICULTY_MASOCHISTIC;
        }
        return DifficultyLevels.DIFFICULTY_NORMAL;
    }

    /// <summary>
    /// Shows only the party panel and syncs both toggles to m_selectedParty without running their
    /// listeners.
    /// </summary>
    void SetModeParty()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        m_lobbyContainer.SetActive(false);
        m_lobbySelectContainer.SetActive(false);
        m_settingsSelectContainer?.SetActive(false);
        m_partySelectContainer?.SetActive(true);
        m_candidateListContainer?.SetActive(false);

        m_democratToggle?.SetIsOnWithoutNotify(m_selectedParty == PartyCategories.PARTY_LEFT);
        m_republicToggle?.SetIsOnWithoutNotify(m_selectedParty == PartyCategories.PARTY_RIGHT);
    }

    /// <summary>
    /// Casts the int straight to PartyCategories with no range check; FillCandidateList and
    /// SetModeCustomCandidate use the value as it is.
    /// </summary>
    public void OnSelectParty(int partyInt)
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        m_selectedParty = (PartyCategories)partyInt;
    }

    /// <summary>
    /// Shows the candidate list. SetSelectionMode has already set m_selectionMode to the new mode
    /// here, and the running-mate check below relies on that.
    /// </summary>
    void SetModeCandidate()
    {
        // Resets every Text under Next to "next", because custom-candidate and running-mate modes
        // change it to "done".
        Text[] texts = m_nextButton.GetComponentsInChildren<Text>();
        foreach (var text in texts)
        {
            text.text = Localization.GetString("CandidateSelectWnd", "next");
        }
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        m_lobbyContainer.SetActive(false);
        m_lobbySelectContainer.SetActive(false);
        m_settingsSelectContainer?.SetActive(false);
        m_partySelectContainer?.SetActive(false);
        m_candidateListContainer?.SetActive(true);

        FillCandidateList();

        if (m_selectionMode == SelectionMode.RunningMate)
        {
            m_previousButton.gameObject.SetActive(false);
            Helpers.ChangeButtonText(m_nextButton.gameObject, Localization.GetString("CandidateSelectWnd", "done"));
        }
    }

    /// <summary>
    /// Rebuilds the list from DataManager's candidates, sorted by first name and filtered by party
    /// and mode, then restores the earlier selection or selects the first entry.
    /// </summary>
    void FillCandidateList()
    {
        if (m_candidateList == null)
        {
            return;
        }

        m_candidateList.ClearList();

        //Sort candidates alphabetically
        List<CCandidateInfo> candidates = new List<CCandidateInfo>();
        // Copies into a new list so sorting does not reorder the list DataManager returned.
        candidates.AddRange(DataManager.GetCandidateList());
        candidates.Sort((CCandidateInfo a, CCandidateInfo b) =>
        {
            // Sorts on first names only, and List.Sort is not stable, so candidates with the same
            // first name have no fixed order.
            return string.Compare(a.m_firstName, b.m_firstName);
        });

        for (int index = 0; index < candidates.Count; index++)
        {
            if(candidates[index].m_politicalParty < 0)   //Hidden candidate
                continue;
            //Outdated version that is not compatible
            if (candidates[index].m_isCustom && candidates[index].m_fileVersion < -1)
                continue;
          
            // Copies the loop index because a for-loop variable is shared across iterations; a
            // callback run after the loop would otherwise read candidates.Count.
            int candidateIndex = index;
            // Party filter: opponent mode flips the comparison and lists candidates whose party
            // differs from m_selectedParty, while every other mode lists the selected party. With
            // m_selectedParty PARTY_LEFT, a PARTY_LEFT candidate is listed in PlayerCandidate mode
            // (true != false) and skipped in OpponentCandidate mode (true != true is false).
            bool showCandidate = (candidates[index].GetPoliticalParty() == m_selectedParty);
            if(m_selectionMode == SelectionMode.RunningMate && World.g_World.GetCurrentPlayer().GetCandidate().m_internalName == candidates[index].m_internalName)
            {
                //Running mate following player cannot pick same character as running mate
                continue;
            }
            else if(showCandidate != (m_selectionMode == SelectionMode.OpponentCandidate))
            {
                // The candidate is passed to AppendEntry, and SelectCandidate and
                // OnSelectCandidate later cast ListboxEntry.m_userData back to CCandidateInfo; the
                // callback fills in the name and portrait only when those child objects exist.
                m_candidateList.AppendEntry(candidates[index], delegate (int i, GameObject entry)
                {
                    CCandidateInfo candidateInfo = candidates[candidateIndex];

                    Transform nameTransform = entry.transform.Find("CandidateName");
                    if (nameTransform != null)
                    {
                        var nameText = nameTransform.GetComponent<Text>();
                        if (nameText != null)
                        {
                            nameText.text = candidateInfo.m_firstName + " " + candidateInfo.m_lastName;
                        }
                    }

                    Transform iconTransform = entry.transform.Find("CandidateIcon");
                    if (iconTransform != null)
                    {
                        Image portraitImage = iconTransform.GetComponent<Image>();
                        if (portraitImage != null)
                        {
                            portraitImage.sprite = candidateInfo.GetPortraitSprite();
                        }
                    }
                });
            }
        }

        // Only PlayerCandidate mode tries to restore m_selectedCandidate; every other mode,
        // including running mate and the multiplayer picks, tries m_selectedOpponent. When nothing
        // was selected or the name is not in the rebuilt list, entry 0 is chosen.
        bool selectFirstCandidate = true;
        if(m_selectionMode == SelectionMode.PlayerCandidate)
        {
            if(m_selectedCandidate != null)
            {
                selectFirstCandidate = !SelectCandidate(m_selectedCandidate.m_internalName);
            }
        }
        else
        {
            if (m_selectedOpponent != null)
            {
                selectFirstCandidate = !SelectCandidate(m_selectedOpponent.m_internalName);
            }
        }

        if (selectFirstCandidate)
        {
            m_candidateList.SelectEntry(0);
        }
    }

    /// <summary>
    /// Looks through the list for an entry whose candidate has the given internal name; on a match
    /// it selects that index and returns true, otherwise it changes nothing and returns false.
    /// </summary>
    bool SelectCandidate(string candidateInternalName)
    {
        int indexToSelect = 0;
        bool found = false;

        m_candidateList.IterateEntries(delegate (int i, GameObject entry)
        {
            ListboxEntry listboxEntry = entry.GetComponent<ListboxEntry>();
            if(listboxEntry != null && ((CCandidateInfo)listboxEntry.m_userData).m_internalName == candidateInternalName)
            {
                indexToSelect = i;
                found = true;
                return false;
            }
            return true;
        });

        if (found)
        {
            m_candidateList.SelectEntry(indexToSelect);
        }

        return found;
    }

    /// <summary>
    /// Handles a list selection: enables edit and delete only for custom candidates, stores the
    /// pick as candidate or opponent according to the mode, then refreshes the bobblehead and
    /// stats.
    /// </summary>
    public void OnSelectCandidate(int index)
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        ListboxEntry entry = m_candidateList.GetEntry(index).GetComponent<ListboxEntry>();
        CCandidateInfo candidate = (CCandidateInfo)entry.m_userData;
        m_editCustomCandidateButton.interactable = candidate.m_isCustom;
        if (m_editCustomCandidateButton.interactable)
        {
            // Disabled buttons get their text dimmed to 25% opacity, and enabled ones are reset to
            // full.
            Helpers.ChangeButtonTextAlpha(m_editCustomCandidateButton.gameObject, 1f);
        }
        else
        {
            Helpers.ChangeButtonTextAlpha(m_editCustomCandidateButton.gameObject, 0.25f);
        }
        m_deleteCustomCandidateButon.interactable = candidate.m_isCustom;
        if (m_deleteCustomCandidateButon.interactable)
        {
            Helpers.ChangeButtonTextAlpha(m_deleteCustomCandidateButon.gameObject, 1f);
        }
        else
        {
            Helpers.ChangeButtonTextAlpha(m_deleteCustomCandidateButon.gameObject, 0.25f);
        }
        // Player, running-mate and host picks go to m_selectedCandidate; opponent and guest picks
        // go to m_selectedOpponent.
        if (m_selectionMode == SelectionMode.PlayerCandidate ||
            m_selectionMode == SelectionMode.RunningMate ||
            m_selectionMode == SelectionMode.MultiplayerHostCandidate)
        {
            m_selectedCandidate = candidate;
        }
        else
        {
            m_selectedOpponent = candidate;
        }
        SetBobblehead();
        SetCandidateStats(candidate);
    }

    /// <summary>
    /// Replaces the preview bobblehead on the stand with the current pick.
    /// </summary>
    void SetBobblehead()
    {
        if (m_bobbleheadStand != null)
        {
            //Clear old
            foreach (Transform child in m_bobbleheadStand)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old children are
                // still under the stand when the new bobblehead is added.
                Destroy(child.gameObject);
            }

            // Spawning depends on m_selectedCandidate even in opponent and guest modes, where the
            // bobblehead shown is m_selectedOpponent.
            if (m_selectedCandidate != null)
            {
                CCandidateInfo candidateToSpawn = m_selectedCandidate;
                if (m_selectionMode == SelectionMode.OpponentCandidate ||
                     m_selectionMode == SelectionMode.MultiplayerGuestCandidate)
                {
                    candidateToSpawn = m_selectedOpponent;
                }
                GameObject bobblehead = BobbleheadHelper.GetOrBuildBobblehead(candidateToSpawn, m_bobbleheadStand, PartyCategories.PARTY_INVALID);
                bobblehead.GetComponentInChildren<BobbleheadNeck>().m_followMouse = true;
                m_bobbleheadAnimator.enabled = true;
                // Stops any playback and plays the stand animation state again for each new pick.
                m_bobbleheadAnimator.StopPlayback();
                m_bobbleheadAnimator.Play("NewGameScene_BobbleheadAnimation");
            }
        }
    }

    /// <summary>
    /// Fills the sidebar: each stat value is cast to its enum to get a display name and a color,
    /// and the value text and its icon share that color.
    /// </summary>
    void SetCandidateStats(CCandidateInfo candidate)
    {
        string staminaDisplayName = Helpers.GetStatDisplayName<StaminaValue>((StaminaValue)candidate.m_stamina);
        string intelligenceDisplayName = Helpers.GetStatDisplayName<IntelligenceValue>((IntelligenceValue)candidate.m_intelligence);
        string charismaDisplayName = Helpers.GetStatDisplayName<CharismaValue>((CharismaValue)candidate.m_charisma);
        string mediaBiasDisplayName = Helpers.GetStatDisplayName<MediaBiasValue>((MediaBiasValue)candidate.m_mediaBias);
        string minorityAppealDisplayName = Helpers.GetStatDisplayName<MinorityAppealValue>((MinorityAppealValue)candidate.m_minorityAppeal);
        string experienceDisplayName = Helpers.GetStatDisplayName<ExperienceValue>((ExperienceValue)candidate.m_experience);
        string startingMoneyDisplayName = Helpers.GetStatDisplayName<StartingMoneyValue>((StartingMoneyValue)candidate.m_startingMoney);
        m_staminaValue.text = staminaDisplayName;
        m_intelligenceValue.text = intelligenceDisplayName;
        m_charismaValue.text = charismaDisplayName;
        m_mediaBiasValue.text = mediaBiasDisplayName;
        m_minorityAppealValue.text = minorityAppealDisplayName;
        m_experienceValue.text = experienceDisplayName;
        m_startingMoneyValue.text = startingMoneyDisplayName;

        m_staminaValue.color = Helpers.GetStaminaColor((StaminaValue)candidate.m_stamina);
        m_intelligenceValue.color = Helpers.GetIntelligenceColor((IntelligenceValue)candidate.m_intelligence);
        m_charismaValue.color = Helpers.GetCharismaColor((CharismaValue)candidate.m_charisma);
        m_mediaBiasValue.color = Helpers.GetMediaBiasColor((MediaBiasValue)candidate.m_mediaBias);
        m_minorityAppealValue.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)candidate.m_minorityAppeal);
        m_experienceValue.color = Helpers.GetExperienceColor((ExperienceValue)candidate.m_experience);
        m_startingMoneyValue.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)candidate.m_startingMoney);
        m_staminaIcon.color = Helpers.GetStaminaColor((StaminaValue)candidate.m_stamina);
        m_intelligenceIcon.color = Helpers.GetIntelligenceColor((IntelligenceValue)candidate.m_intelligence);
        m_charismaIcon.color = Helpers.GetCharismaColor((CharismaValue)candidate.m_charisma);
        m_mediaBiasIcon.color = Helpers.GetMediaBiasColor((MediaBiasValue)candidate.m_mediaBias);
        m_minorityAppealIcon.color = Helpers.GetMinorityAppealColor((MinorityAppealValue)candidate.m_minorityAppeal);
        m_experienceIcon.color = Helpers.GetExperienceColor((ExperienceValue)candidate.m_experience);
        m_startingMoneyIcon.color = Helpers.GetStartingMoneyColor((StartingMoneyValue)candidate.m_startingMoney);
        m_sidebarCandidateName.text = candidate.CalcFullname();
        m_sidebarCandidateTitle.text = candidate.m_electionHistory;
        m_sidebarCandidateDescription.text = candidate.m_description;

        // Looks up the home state and ideology tree through DataManager by the candidate's keys;
        // the ideology name goes into both the text and its shadow copy.
        CStateInfo stateInfo = DataManager.GetMapInfo().GetStateInfo(candidate.m_homeState);
        m_statsCandidateState.text = stateInfo.m_strName;

        IdeologyTree tree = DataManager.GetIdeologyTree(candidate.m_ideologyTree);
        m_ideologyText.text = tree.GetDisplayName();

        m_ideologyText_Shadow.text = tree.GetDisplayName();
        m_ideologyIcon.sprite = tree.GetImage();
    }

    /// <summary>
    /// Opens the custom-candidate editor, switches the Next text to "done" and hides the other
    /// panels. The candidate to edit and the preset party depend on m_prevSelectionMode, the mode
    /// the user came from; with edit false the editor gets null, meaning a new candidate.
    /// </summary>
    public void SetModeCustomCandidate(bool edit)
    {
        Text[] texts = m_nextButton.GetComponentsInChildren<Text>();
        foreach (var text in texts)
        {
            text.text = Localization.GetString("CandidateSelectWnd", "done");
        }
        m_lobbyContainer.SetActive(false);
        m_settingsSelectContainer.SetActive(false);
        m_partySelectContainer.SetActive(false);
        m_candidateListContainer.SetActive(false);
        m_lobbySelectContainer.SetActive(false);

        CCandidateInfo candidateToEdit = null;
        // isPlayer is true only when coming from single-player PlayerCandidate, not from the
        // multiplayer host pick.
        bool isPlayer = m_prevSelectionMode == SelectionMode.PlayerCandidate;
        PartyCategories party = m_selectedParty;

        if (m_prevSelectionMode == SelectionMode.PlayerCandidate ||
            m_prevSelectionMode == SelectionMode.MultiplayerHostCandidate)
        {
            if (edit)
            {
                candidateToEdit = m_selectedCandidate;
            }
            party = m_selectedParty;
        }
        else if (m_prevSelectionMode == SelectionMode.OpponentCandidate)
        {
            if (edit)
            {
                candidateToEdit = m_selectedOpponent;
            }
            // Gets the opponent's party by subtracting the player's party from PARTY_RIGHT; if
            // PARTY_LEFT were 0 and PARTY_RIGHT 1, a player on 0 would give 1 and a player on 1
            // would give 0.
            party = (PartyCategories)(PartyCategories.PARTY_RIGHT - m_selectedParty);
        }
        else if (m_prevSelectionMode == SelectionMode.MultiplayerGuestCandidate)
        {
            if (edit)
            {
                candidateToEdit = m_selectedOpponent;
            }
            // A guest's custom candidate uses m_selectedParty, which OnClickJoinGame sets to the
            // party opposite the host's.
            party = m_selectedParty;
        }
        m_customCandidateScreen.Show(candidateToEdit, party, isPlayer);
    }

    /// <summary>
    /// Shows the lobby browser and hides Next, which OnClickCreateGame and the
    /// ChangeSelectionModeTo methods show again; the lobby list is refreshed only while
    /// LobbySelectionWnd reports itself visible.
    /// </summary>
    public void SetModeSelectLobby()
    {
        m_lobbyContainer.SetActive(false);
        m_lobbySelectContainer.SetActive(true);
        m_nextButton.gameObject.SetActive(false);
        m_candidateListContainer.SetActive(false);
        m_settingsSelectContainer.SetActive(false);

        if (LobbySelectionWnd.IsVisible())
        {
            LobbySelectionWnd.g_lobbySelectionWnd.RefreshLobbyList();
        }
    }

    public void OnClickCreateGame()
    {
        // Starts hosting: brings back the Next button hidden on the lobby screens before opening
        // the multiplayer settings step.
        m_nextButton.gameObject.SetActive(true);
        SetSelectionMode(SelectionMode.MultiplayerHostSettings);
    }

    public void OnClickJoinGame(int hostParty)
    {
        // Takes the party opposite the host's: a PARTY_LEFT host gives PARTY_RIGHT and any other
        // host party gives PARTY_LEFT. The mode does not change here; OnJoinGame moves to the
        // guest pick.
        PartyCategories partyToUse = (hostParty == (int)PartyCategories.PARTY_LEFT) ? PartyCategories.PARTY_RIGHT : PartyCategories.PARTY_LEFT;
        m_nextButton.gameObject.SetActive(true);
        m_selectedParty = partyToUse;
    }

    public void OnJoinGame()
    {
        // Opens the guest candidate pick, which lists candidates of m_selectedParty.
        SetSelectionMode(SelectionMode.MultiplayerGuestCandidate);
    }

    //Not Implemented
    public void RecievePlayerSettingsFromHost(PlayerSettings playerSettings)
    {

    }

    /// <summary>
    /// Shows the lobby and hides Next, then has LobbyWnd initialize and fill itself from the shared
    /// setup, so it reflects the slots written before entering.
    /// </summary>
    public void SetModeLobby()
    {
        m_lobbyContainer.SetActive(true);
        m_lobbySelectContainer.SetActive(false);
        m_nextButton.gameObject.SetActive(false);
        m_candidateListContainer.SetActive(false);
        m_settingsSelectContainer.SetActive(false);

        LobbyWnd.g_lobbyWnd.Initialize();
        LobbyWnd.g_lobbyWnd.FillOutData(Game.g_setupData);
    }

    public void ChangeSelectionModeToHostCandidate()
    {
        // Next is shown again because SetModeLobby hides it.
        m_nextButton.gameObject.SetActive(true);
        SetSelectionMode(SelectionMode.MultiplayerHostCandidate);
    }

    public void ChangeSelectionModeToGuestCandidate()
    {
        m_nextButton.gameObject.SetActive(true);
        SetSelectionMode(SelectionMode.MultiplayerGuestCandidate);
    }

    public void ChangeSelectionModeToLobbySelection()
    {
        SetSelectionMode(SelectionMode.MultiplayerSelectLobby);
    }

    #region privategame
    public void OnClickPrivateGame()
    {
        // Flips privacy and shows or hides the private marker and the password field's parent
        // together; the password reaches the setup data only through PopulateWorldSettings.
        m_isPrivateGame = !m_isPrivateGame;
        m_isPrivateButton.gameObject.SetActive(m_isPrivateGame);
        m_passwordEntry.transform.parent.gameObject.SetActive(m_isPrivateGame);
    }
    #endregion
}
