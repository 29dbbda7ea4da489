/*
 * Drives the main in-game HUD: candidate funds, stamina and action buttons, the current state's
 * panel, week counter, poll totals, and the map tint and chat controls. Other code marks the
 * player or map data dirty through static setters, and Update redraws the matching panel on the
 * next frame, clearing each flag only once the redraw succeeds. Start stores the instance in
 * g_MainGameWnd, which every static helper dereferences, so Start must run before those helpers.
 * Button handlers mostly play a click sound and then open a popup or send a request to Game.g_game
 * or World.g_World.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using System.Text; // Need this for StringBuilder
using PARTY = PartyCategories;

public class MainGameWnd : MonoBehaviour
{
	/// <summary>
	/// Inspector references for the local candidate's panel; UpdateLocalPlayerUI writes them
	/// through the static text setters below.
	/// </summary>
	public Image	m_CandidateInfo_BG;
	public Text		m_LocalCandidateName;
	public Text		m_LocalCandidateFunds;
	public Text		m_LocalCandidateIdeologyPoints;
	public Image	m_LocalCandidatePortrait;
	public TPMStaminaBar	m_StaminaBar;

	/// <summary>
	/// Root objects that the hide and show helpers toggle as whole groups around election night.
	/// </summary>
	public GameObject	m_bottomBarButtons;
	public GameObject 	m_currentStateInfoPanel;
	public GameObject	m_candidateInfoPanel;
	public GameObject	m_mapViewModeButtons;

	/// <summary>
	/// The state panel shows the state the local player is in, not the state selected on the map.
	/// </summary>
	public Image	m_StateInfo_BG;
	public Text		m_StateInfo_StateName;
	public Text		m_StateInfo_FundsText;
	public Text		m_StateInfo_EnthusiasmText;
	public Text		m_StateInfo_ElectoralVotes;
	public TPMMiniPollingChart m_StateInfo_PollingChart;

	public Text		m_CurrentWeek;
	public Text		m_CurrentWeek_Shadow;
	public Text		m_TotalVoterPercentage_R;
	public Text		m_TotalVoterPercentage_D;
	public Text		m_TotalVoterPercentage_I;

	public SelectedObjectPanel 	m_SelectedObjectPanel;
	public Text 	m_DebugField1;
	public Text 	m_DebugField2;
	public Text 	m_DebugField3;

	public Button 		m_nextTurnButton;
	public GameObject 	m_pauseSimulationButton;
	public Button		m_backToResultsButton;
	public Button		m_travelToStateButton;
	public Button		m_createHQButton;
	public Button		m_giveSpeechButton;
	public Button		m_fundraiseButton;
	public Button		m_createAdButton;
	public Button		m_ideologyButton;
	public Button		m_showChatButton;
	public Button		m_hireOperativeButton;

	/// <summary>
	/// Shows a count of the player's plantable but unplanted operatives; clicking it selects the
	/// first of them.
	/// </summary>
	public GameObject 		m_unplantedOperativeButton;

	public GameObject 		m_turnTimer;
	public Text				m_turnTimerCounter;

	// Text Color Overrides
	public Color m_FundsTextCol_Positive;
	/// <summary>
	/// UpdateLocalPlayerUI picks the funds colour from these by the sign of the player's money.
	/// </summary>
	public Color m_FundsTextCol_PositiveButDecreasing;
	public Color m_FundsTextCol_Negative;

	/// <summary>
	/// Shared selection state, read and written as statics by this window and the popups it opens.
	/// </summary>
	public static CCandidateInfo g_selectedCandidateInfo;
	public static CState g_selectedState			= null;
	public static CState g_rolloverState			= null;
	public static CRandomEvent g_randomEventToShow	= null;
	private static float g_QuickClickCounter		= -1.0f;
	/// <summary>
	/// Dirty flags set by SetLocalPlayerInfoDirty and SetMapInfoDirty and polled every frame in
	/// Update.
	/// </summary>
	private static bool g_bLocalPlayerInfoDirty		= false;
	private static bool g_bMapInfoDirty				= false;

	public SpriteRenderer m_CameraBGSprite;

	/// <summary>
	/// Extra Canvas Items
	/// </summary>
	public Camera m_PrimaryCam;
	/// <summary>
	/// Extra cameras that DisableSecondaryCameras turns off at start.
	/// </summary>
	public Camera m_SecondaryCam_MapAsset;
	public Camera m_SecondaryCam_3DScene;

	public GameObject m_goEndGame3dScene;
	public GameObject m_goCanvas_Main;
	public GameObject m_goCanvas_Secondary;

	/// <summary>
	/// Optional scene stages shown behind the speech and fundraiser popups; the static Hide helpers
	/// turn them off again.
	/// </summary>
	public GameObject m_giveSpeechStage;

	public GameObject m_fundraisingStage;
	public GameObject m_fundraisingVFX;
	public Camera m_fundraisingCamera;
	// End of Canvas Items

	public static MainGameWnd g_MainGameWnd = null;
	/// <summary>
	/// The static fields outlive this instance, so the selections are reset on each start.
	/// </summary>
	void Start()
	{
		// Assigned first because DisableSecondaryCameras, the text setters and OnNewTurn all reach
		// the window through this static.
		g_MainGameWnd = this;
		g_selectedState = null;
		g_rolloverState = null;
		g_selectedCandidateInfo = null;

		DisableSecondaryCameras();
		m_goEndGame3dScene.SetActive(false);

		// Both canvases are found by object name, which replaces any values set in the inspector,
		// so the scene's objects must keep these names.
		m_goCanvas_Main = GameObject.Find("Canvas");
		m_goCanvas_Secondary = GameObject.Find("Canvas_Cam2");

		SetSelectedObjNameText( "" );
		SetCurrentFundsText( "" );

		m_SelectedObjectPanel.gameObject.SetActive(false);

		// OnNewTurn sets the week label and marks the player info dirty; the direct
		// UpdateLocalPlayerUI call draws the panel now instead of on the first Update.
		OnNewTurn();
		UpdateLocalPlayerUI();
		g_bMapInfoDirty = true;

		// The chat button is only left visible in a multiplayer session.
		if (MPAdapter.GetInstance().IsMultiplayer() == false)
		{
			m_showChatButton.gameObject.SetActive(false);
		}
	}

	void Update()
	{	
		// If the local player is not available yet, UpdateLocalPlayerUI returns before clearing
		// the flag, so it is retried every frame.
		if (g_bLocalPlayerInfoDirty)
		{
			UpdateLocalPlayerUI();
		}

		if (g_bMapInfoDirty)
		{
			UpdateMapData();
		}

		// Escape button
		if (OptionsPopup.IsVisible() == false && Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Back"))
		{
			PopupManager.UnhidePopup_Options();
		}

		if (PopupManager.IsShowingAPopup() == false)
		{
			// F1 to F5 match modes 0 to 4 of onClickButton_MapViewMode, and they are ignored once
			// the game is over.
			if (World.g_World != null && !World.g_World.m_gameIsOver)
			{
				if (Input.GetKeyDown(KeyCode.F1))
				{
		            SoundSystem.PlaySound(SoundFxType.Button_Click);
					World.g_World.SetMapTintMode(World.MAP_TINT_MODE.POLLINGDATA);
				}
				if (Input.GetKeyDown(KeyCode.F2))
				{
		            SoundSystem.PlaySound(SoundFxType.Button_Click);
					World.g_World.SetMapTintMode(World.MAP_TINT_MODE.ENTHUSIASM);
				}
				if (Input.GetKeyDown(KeyCode.F3))
				{
		            SoundSystem.PlaySound(SoundFxType.Button_Click);
					World.g_World.SetMapTintMode(World.MAP_TINT_MODE.ELECTORALVOTES);
				}
				if (Input.GetKeyDown(KeyCode.F4))
				{
		            SoundSystem.PlaySound(SoundFxType.Button_Click);
					World.g_World.SetMapTintMode(World.MAP_TINT_MODE.WEALTH);
				}
				if (Input.GetKeyDown(KeyCode.F5))
				{
		            SoundSystem.PlaySound(SoundFxType.Button_Click);
					World.g_World.SetMapTintMode(World.MAP_TINT_MODE.STRATEGY);
				}	
			}

			// T opens the chat box and moves keyboard focus to its input, hiding the show-chat
			// button just as onClickButton_ShowChat does.
			if (Input.GetKeyDown(KeyCode.T) && ChatBoxWnd.g_instance != null)
			{
				ChatBoxWnd.g_instance.m_container.SetActive(true);
				ChatBoxWnd.g_instance.m_messageInput.Select();
				
				m_showChatButton.gameObject.SetActive(false);
			}
		}

		// Update the "next turn" button to appear once we've animated the world over results.
		// We use post-results for two things:
		//	s1. See the results again.
		//	S2. See goal achievements for a given week
		if (World.g_World != null && World.g_World.m_gameIsOver &&
		    World.g_World.m_finishedAnimatingGameOver &&
		    m_nextTurnButton.gameObject.activeSelf)
		{
			// The activeSelf check makes this swap happen once. After that the player can only
			// reopen the results popup.
			m_nextTurnButton.gameObject.SetActive(false);
			m_backToResultsButton.gameObject.SetActive(true);
		}

		// Any title music still playing when this window runs is replaced by the in-game ambient
		// track.
		if (MusicSystem.GetCurrentTrack() == MusicTrackType.Title)
		{
			MusicSystem.PlayMusic(MusicTrackType.GameAmbient, 1.0f);
		}
	}

	/// <summary>
	/// Reads the current week's polls and writes the three party totals. The flag is cleared only
	/// when the polls exist, so a missing week is retried on later frames.
	/// </summary>
	void UpdateMapData()
	{
		PollingData polls = World.g_World.GetPollingData( World.g_World.GetCurrentWeek() );

		if (polls != null)
		{
			// Get the totals for the UI text below the Current Week UI element
			m_TotalVoterPercentage_R.text = (int)polls.fPercents[(int)PARTY.REPUBLICAN] + "%";
			m_TotalVoterPercentage_I.text = (int)polls.fPercents[(int)PARTY.INDEPENDENT] + "%";
			m_TotalVoterPercentage_D.text = (int)polls.fPercents[(int)PARTY.DEMOCRAT] + "%";

			// Rebuild the colors
			g_bMapInfoDirty = false;
		}
	}

	/// <summary>
	/// Same formatting as UpdateMapData but for a caller-supplied poll set; it leaves the dirty
	/// flag untouched and does nothing on null.
	/// </summary>
	public void UpdatePollNumbers(PollingData polls)
	{
		if (polls != null)
		{
			// Get the totals for the UI text below the Current Week UI element
			m_TotalVoterPercentage_R.text = (int)polls.fPercents[(int)PARTY.REPUBLICAN] + "%";
			m_TotalVoterPercentage_I.text = (int)polls.fPercents[(int)PARTY.INDEPENDENT] + "%";
			m_TotalVoterPercentage_D.text = (int)polls.fPercents[(int)PARTY.DEMOCRAT] + "%";
		}
	}

	public void UpdateTurnCounter()
	{
		// The countdown only shows in a multiplayer game that is running at non-zero speed and not
		// over.
		bool turnTimerVisible = (Game.g_game.IsMultiplayer() && World.g_World.GetGameSpeed() != 0 && World.g_World.m_gameIsOver == false);
		m_turnTimer.SetActive(turnTimerVisible);
		
		if (turnTimerVisible)
		{
			// Seconds left is the game speed minus the elapsed part of the week, rounded down:
			// with speed 30 and fraction 0.4, 30 - 12 gives "18".
			int durationSeconds = Mathf.FloorToInt(World.g_World.GetWeekFraction() * World.g_World.GetGameSpeed());
			int remainingSeconds = World.g_World.GetGameSpeed() - durationSeconds;
			m_turnTimerCounter.text = remainingSeconds.ToString();
		}
	}

	public void HideBottomBarButtons()
	{
		m_bottomBarButtons.SetActive(false);
		m_currentStateInfoPanel.SetActive(false);
		m_candidateInfoPanel.SetActive(false);
	}

	public void ShowBottomBarButtons()
	{
		m_bottomBarButtons.SetActive(true);
		m_currentStateInfoPanel.SetActive(true);
		m_candidateInfoPanel.SetActive(true);
	}

	public void HideButtonsForElectionNight()
	{
		HideBottomBarButtons();

		m_mapViewModeButtons.SetActive(false);
		m_unplantedOperativeButton.SetActive(false);
	}

	/// <summary>
	/// Only the two info panels come back; the bottom bar, the map view buttons and the operative
	/// button stay hidden.
	/// </summary>
	public void ShowButtonsAfterElectionNight()
	{
		m_candidateInfoPanel.SetActive(true);
		m_currentStateInfoPanel.SetActive(true);
	}

	/// <summary>
	/// Rebuilds the whole local-player panel and the action buttons' enabled state from the current
	/// player and the state they are in. It assumes that state is found for the player.
	/// </summary>
	void UpdateLocalPlayerUI()
	{
		CPlayerInfo localPlayer = World.g_World.GetCurrentPlayer();
		if (localPlayer == null)
		{
			return;
		}

		CCandidateInfo localCandidateInfo = localPlayer.GetCandidate();
		CState localPlayerState = World.g_World.GetStatePlayerIsIn(localPlayer.GetID());
		SetSelectedObjNameText( localCandidateInfo.CalcFullname() );
		// Money is multiplied by 1000 before formatting, so a stored 25 is formatted from 25000.
		SetCurrentFundsText(Helpers.FormatMoneyToString( localPlayer.GetMoney() * 1000, true ));
		SetCurrentIdeologyPointsText(localPlayer.GetIdeologyPoints());

		// Dynamic text color
		if (localPlayer.GetMoney()>0) {
			m_LocalCandidateFunds.color = m_FundsTextCol_Positive;
		} else {
			m_LocalCandidateFunds.color = m_FundsTextCol_Negative;
		}

		m_StaminaBar.FillFromPlayer(localPlayer);

		m_LocalCandidatePortrait.sprite = localCandidateInfo.GetPortraitSprite();

		m_StateInfo_StateName.text = localPlayerState.GetLongName();
		StringBuilder bufferWealth = new StringBuilder();
		{
			bufferWealth.Append("Wealth: ");
			bufferWealth.Append(Helpers.FormatMoneyToString(localPlayerState.GetWealth() * 1000, true));
		}
		m_StateInfo_FundsText.text = bufferWealth.ToString();

		float localCandidateEnthusiasm = localPlayer.GetEnthusiasmInState( localPlayerState.GetStateID() );
		// The builder is reused for the enthusiasm line; it is cleared after each use so the
		// wealth text is not carried over.
		bufferWealth.Clear();
		{
			bufferWealth.Append("Enthusiasm: ");
			// One decimal place, so an enthusiasm of 12.345 shows as "Enthusiasm: 12.3%".
			bufferWealth.Append(localCandidateEnthusiasm.ToString("F1"));
			bufferWealth.Append("%");
		}
		m_StateInfo_EnthusiasmText.text = bufferWealth.ToString();

		SelectedObjectPanel.UpdateStateDisplayInfo();

		m_StateInfo_ElectoralVotes.text = ""+localPlayerState.GetElectoralVotes();
        PollingData pollingData = new PollingData();
        // After the election the chart shows post-election data. Before it, live polls are read
        // and then passed through EvenOutData.
        if (World.g_World.IsPostElection())
        {
            localPlayerState.GetPollingData_PostElection( ref pollingData );
        }
        else
        {
            localPlayerState.GetPollingData( ref pollingData, true );
            pollingData.EvenOutData();
        }

		m_StateInfo_PollingChart.FillFromPollingData(pollingData);

		List<CPoliticalActivist> operativeList = new List<CPoliticalActivist>();
		World.g_World.GetPlayerActivists( World.g_World.GetCurrentPlayerID(), ref operativeList );
		int numUnplantedOperatives = 0;
		// Counts operatives that can be planted and are not yet planted, using the same test as
		// onClickButton_UnplantedFixer.
		foreach( CPoliticalActivist currActivist in operativeList )
		{
			if (currActivist.IsPlantable() && currActivist.IsPlanted() == false)
			{
				numUnplantedOperatives++;
			}
		}

		if( numUnplantedOperatives == 0 )
		{
			m_unplantedOperativeButton.SetActive( false );
		}
		else {
			m_unplantedOperativeButton.SetActive( true );
			// The badge shows at most one digit, so 10 or more reads "9+".
			if( numUnplantedOperatives > 9 )
			{
				m_unplantedOperativeButton.GetComponentInChildren<Text>().text = "9+";
			}
			else {
				m_unplantedOperativeButton.GetComponentInChildren<Text>().text = numUnplantedOperatives.ToString();
			}
		}

		// Cleared here, after the main panel is drawn; the button updates below still run in the
		// same call.
		g_bLocalPlayerInfoDirty = false;

		// Stamina costs gating each button: travel needs 1, fundraising 3, an HQ or an ad 4, a
		// speech 5.
		int currentStamina = localPlayer.GetCurrentStamina();
		if (m_travelToStateButton != null)
		{
			m_travelToStateButton.interactable = (currentStamina >= 1);
		}

		if (m_createHQButton != null)
		{
			int playerHQLevel = localPlayer.GetHQLevelInState( localPlayerState.GetStateID() );
			// An HQ can be built or upgraded only while its level in this state is below 3, so
			// level 3 disables the button whatever the stamina.
			m_createHQButton.interactable = (currentStamina >= 4 &&
			                                 playerHQLevel < 3);

			if (m_createHQButton.interactable)
			{
				// Every child Image is tinted, along with the button's own Image, so the icon and
				// background match the interactable state.
				foreach (Image image in m_createHQButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.ENABLED_BUTTON_COLOR;
				}
			}
			else
			{
				foreach (Image image in m_createHQButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.DISABLED_BUTTON_COLOR;
				}
			}
		}

		if (m_giveSpeechButton != null) 
		{
			m_giveSpeechButton.interactable = (currentStamina >= 5);
			
			if (m_giveSpeechButton.interactable)
			{
				foreach (Image image in m_giveSpeechButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.ENABLED_BUTTON_COLOR;
				}
			}
			else 
			{
				foreach (Image image in m_giveSpeechButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.DISABLED_BUTTON_COLOR;
				}
			}
		}

		if (m_fundraiseButton != null)
		{
			m_fundraiseButton.interactable = (currentStamina >= 3);

			if (m_fundraiseButton.interactable)
			{
				foreach (Image image in m_fundraiseButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.ENABLED_BUTTON_COLOR;
				}
			}
			else
			{
				foreach (Image image in m_fundraiseButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.DISABLED_BUTTON_COLOR;
				}
			}
		}

		if (m_createAdButton != null)
		{
			m_createAdButton.interactable = (currentStamina >= 4);

			if (m_createAdButton.interactable)
			{
				foreach (Image image in m_createAdButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.ENABLED_BUTTON_COLOR;
				}
			}
			else
			{
				foreach (Image image in m_createAdButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.DISABLED_BUTTON_COLOR;
				}
			}
		}

		if (m_hireOperativeButton != null)
		{
			// Hiring is allowed only while no operative has been hired this turn; stamina plays no
			// part.
			m_hireOperativeButton.interactable = (localPlayer.GetNumOperativesHiredThisTurn() < 1);

			if (m_hireOperativeButton.interactable)
			{
				foreach (Image image in m_hireOperativeButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.ENABLED_BUTTON_COLOR;
				}
			}
			else
			{
				foreach (Image image in m_hireOperativeButton.GetComponentsInChildren<Image>())
				{
					image.color = Constants.DISABLED_BUTTON_COLOR;
				}
			}
		}
	}

	public void onClickButton_AssetInfo()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);
		// With a state selected this opens the state details; otherwise it shows the local
		// player's own candidate.
		if (g_selectedState != null)
		{
			PopupManager.UnhidePopup_StateDetailsPopup();
		}
		else
		{
			PopupManager.UnhidePopup_CandidateDetails(World.g_World.GetCurrentPlayer().GetCandidate());
		}
	}

	public void onClickButton_PlayerAssetsList()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_Assets();
	}

	public void onClickButton_PlayerStateInfo()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);
		// Points the shared selection at the player's current state before opening the state
		// details popup.
		g_selectedState = World.g_World.GetStatePlayerIsIn( World.g_World.GetCurrentPlayerID() );
		PopupManager.UnhidePopup_StateDetailsPopup();
	}

	public void onClickButton_PlayerCandidateInfo()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_CandidateDetails(World.g_World.GetCurrentPlayer().GetCandidate());
	}

	public void onClickButton_Fundraiser()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);

        if (m_fundraisingStage != null)
        {
	        // The VFX object is turned off as the stage appears. HideFundraisingStage turns off
	        // only the stage.
	        m_fundraisingVFX.SetActive(false);
            m_fundraisingStage.SetActive(true);
        }
		PopupManager.UnhidePopup_FundraiserPopup();
	}

	public void onRightClick_Fundraiser()
	{
		// Right-click skips the popup and sends the fundraiser request straight to the game.
		Game.g_game.RequestFundRaiser(World.g_World.GetCurrentPlayerID());
	}

	public void onClickButton_CreateAd()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_CreateAdPopup();
	}

	public void onClickButton_GiveSpeech()
	{
        SoundSystem.PlaySound(SoundFxType.Button_Click);

        if (m_giveSpeechStage != null)
        {
            m_giveSpeechStage.SetActive(true);
        }
		PopupManager.UnhidePopup_GiveSpeechPopup();
	}

	public void onClickButton_BuildHQ()
	{
		CPlayerInfo player = World.g_World.GetCurrentPlayer();
		// With no HQ in the state, level 0, the build popup opens; any existing HQ opens the
		// upgrade popup instead.
		if (player.GetHQLevelInState(player.GetCurrentState()) == 0)
		{
			PopupManager.UnhidePopup_BuildHQPopup();
			return;
		}
		PopupManager.UnhidePopup_UpgradeHQPopup();
	}

	public void onRightClick_BuildHQ() 
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		CPlayerInfo player = World.g_World.GetCurrentPlayer();
		int currentState = player.GetCurrentState();
		// The HQ type is read up front and passed unchanged when the player already has an HQ in
		// this state.
		int currentHQTypeInState = player.GetHQTypeInState(currentState);

		if ( player.GetHQLevelInState(currentState) == 0 )
		{
			// start with a campaign HQ
			Game.g_game.RequestHQUpgrade( player.GetID(), currentState, 1 );
		}
		else {
			// upgrade to the next level.
			Game.g_game.RequestHQUpgrade( player.GetID(), currentState, currentHQTypeInState );
		}
	}

	public void onClickButtonHireOperatives()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_HireOperativesPopup();
	}

    public void onClickButtonIdeologyTree()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        PopupManager.UnhidePopup_IdeologyTree();
        // Hide deactivates this whole window and turns on blur and the background sprite while the
        // ideology tree is open.
        Hide();
    }

	public void onClickButton_Travel()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		// Travel is started by selecting the local player's candidate on the map.
		World.g_World.SelectLocalPlayerCandidate( true );
	}

	public void onClickButton_Polls()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_Polls("Canvas");
	}

	public void onClickButton_News()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_WeeklyNews();
	}

	public void onClickButton_NextTurn()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		// We have to invoke this in the world manager since we need
		// knowledge of the game world objects to do so.
		Game.g_game.RequestWeek( World.g_World.GetCurrentPlayerID() );
	}

	public void onClickButton_Pause()
	{	
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		World.g_World.TogglePause();
	}

	public void onClickButton_Options()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_Options();
	}

	public void onClickButton_BackToResults()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		PopupManager.UnhidePopup_ElectionResults();
	}

	/// <summary>
	/// Mode is an integer from the UI button setup; values outside 0 to 4, or any click after game
	/// over, change nothing.
	/// </summary>
	public void onClickButton_MapViewMode( int mode )
	{
		if (World.g_World != null && !World.g_World.m_gameIsOver)
		{
			switch( mode )
			{
			case 0:
	            SoundSystem.PlaySound(SoundFxType.Button_Click);
				World.g_World.SetMapTintMode(World.MAP_TINT_MODE.POLLINGDATA);
				break;
			case 1:
	            SoundSystem.PlaySound(SoundFxType.Button_Click);
				World.g_World.SetMapTintMode(World.MAP_TINT_MODE.ENTHUSIASM);
				break;
			case 2:
	            SoundSystem.PlaySound(SoundFxType.Button_Click);
				World.g_World.SetMapTintMode(World.MAP_TINT_MODE.ELECTORALVOTES);
				break;
			case 3:
	            SoundSystem.PlaySound(SoundFxType.Button_Click);
				World.g_World.SetMapTintMode(World.MAP_TINT_MODE.WEALTH);
				break;
			case 4:
	            SoundSystem.PlaySound(SoundFxType.Button_Click);
				World.g_World.SetMapTintMode(World.MAP_TINT_MODE.STRATEGY);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Selects the map piece of the first plantable, unplanted operative so the player can place
	/// it.
	/// </summary>
	public void onClickButton_UnplantedFixer()
	{
		List<CPoliticalActivist> opList = new List<CPoliticalActivist>();
		CPMGamePiece selectedPiece = null;
		World.g_World.GetPlayerActivists( World.g_World.GetCurrentPlayerID(), ref opList );
		foreach( CPoliticalActivist currActivist in opList )
		{
			if (currActivist.IsPlantable() && currActivist.IsPlanted() == false)
			{
				// The piece is found by the activist's ID; if no piece matches, selectedPiece
				// stays null and the method returns.
				selectedPiece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID( currActivist.GetID() );
				break;
			}
		}

		if( selectedPiece == null )
		{
			return;
		}

		// no need to re-select the piece again.
		if( CPMGamePieceManager.g_GameObjectManager.GetActivePiece() == selectedPiece )
		{
			return;
		}

		// Select the Game Piece in the game!
		CPMGamePieceManager.g_GameObjectManager.SelectObject( selectedPiece, true );
	}

	/// <summary>
	/// The show-chat button is hidden even when no chat box instance exists.
	/// </summary>
	public void onClickButton_ShowChat()
	{
		if (ChatBoxWnd.g_instance != null)
		{
			ChatBoxWnd.g_instance.m_container.SetActive(true);
			ChatBoxWnd.g_instance.m_messageInput.Select();
		}

		m_showChatButton.gameObject.SetActive(false);
	}

	public void onClickButton_HideChat()
	{
		if (ChatBoxWnd.g_instance != null)
		{
			ChatBoxWnd.g_instance.m_container.SetActive(false);
		}

		// The show-chat button reappears whenever the chat box is hidden, so one of the two is
		// visible at any time.
		m_showChatButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// These static setters assume Start has already stored the instance in g_MainGameWnd.
	/// </summary>
	public static void SetSelectedObjNameText( string strIn )
	{
		g_MainGameWnd.m_LocalCandidateName.text = strIn;
	}

	public static void SetCurrentFundsText( string strIn )
	{
		g_MainGameWnd.m_LocalCandidateFunds.text = strIn;
	}

	public static void SetCurrentIdeologyPointsText(int ideologyPoints)
	{
		// Shown as the label followed by the count, e.g. "Ideology Points:   3".
		g_MainGameWnd.m_LocalCandidateIdeologyPoints.text = "Ideology Points:   " + ideologyPoints.ToString();
	}

	/// <summary>
	/// Rollover and rolloff are passed straight to SelectedObjectPanel.
	/// </summary>
	public static void SetRolloverObject_State( CState stateIn )
	{
		SelectedObjectPanel.onRolloverState(stateIn);
	}

	public static void onRolloffState( CState stateIn )
	{
		SelectedObjectPanel.onRolloffState(stateIn);
	}

	public static void SetRolloverObject_Candidate( CCandidateInfo candidateIn )
	{

	}

	public static void HideSpeechStage()
	{
        // Null-checked so it can be called while this window or its stage does not exist.
        if( g_MainGameWnd != null &&
            g_MainGameWnd.m_giveSpeechStage != null )
        {
            g_MainGameWnd.m_giveSpeechStage.SetActive( false );
        }
	}

	public static void HideFundraisingStage()
	{
        if( g_MainGameWnd != null &&
            g_MainGameWnd.m_fundraisingStage != null )
        {
            g_MainGameWnd.m_fundraisingStage.SetActive( false );
        }
	}

	/// <summary>
	/// Refreshes the week label, marks the player panel dirty and redraws the poll totals at once;
	/// it does nothing before the world exists.
	/// </summary>
	public static void OnNewTurn()
	{
		if (World.g_World == null)
		{
			return;
		}

		// Start with week 1 but have it update once the end of the week
		// is triggered.
		int currWeek = World.g_World.GetCurrentWeek() + 1;

		// Glitch correction: when we hit game over we add one to weeks
		// so we need to stop it from being 32 / 30 if the player ended
		// at week 30.
		if (currWeek > World.g_World.GetWeekGoal())
		{
			currWeek = World.g_World.GetWeekGoal();
		}

		string strWeek = "Week "+currWeek+"/"+World.g_World.GetWeekGoal();
		g_MainGameWnd.m_CurrentWeek.text = strWeek;
		g_MainGameWnd.m_CurrentWeek_Shadow.text = strWeek;

		// The player panel waits for the next Update, but the poll totals are redrawn immediately.
		SetLocalPlayerInfoDirty();
		g_MainGameWnd.UpdateMapData();
	}

	public static void SetDebugText1( string strIn ){
		g_MainGameWnd.m_DebugField1.text = strIn;
	}

	// More simple debug settings
	public static void SetLocalPlayerInfoDirty()
	{
		g_bLocalPlayerInfoDirty = true;
	}

	public static void SetMapInfoDirty()
	{
		g_bMapInfoDirty = true;
	}

	// Random Event Window controls
	public static void ShowRandomEventPopup( CRandomEvent randomEvent )
	{
		// The event is stored in a static before the popup opens, so it is available to whatever
		// code shows it.
		g_randomEventToShow = randomEvent;
		PopupManager.UnhidePopup_RandomEvent();
	}

	// Canvas Item Code
	public static void DisableSecondaryCameras()
	{
		// Safe to call before Start or after teardown, since every reference is checked for null
		// first.
		if( g_MainGameWnd != null )
		{
			if( g_MainGameWnd.m_SecondaryCam_MapAsset != null )
			{
				g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject.SetActive( false );
			}

            if( g_MainGameWnd.m_SecondaryCam_3DScene != null )
            {
                g_MainGameWnd.m_SecondaryCam_3DScene.gameObject.SetActive( false );
            }
		}
	}

	/// <summary>
	/// Unhide reverses each of these three steps.
	/// </summary>
	public static void Hide()
	{	
		g_MainGameWnd.gameObject.SetActive( false );
		Helpers.ForceBlur(true);
		g_MainGameWnd.m_CameraBGSprite.gameObject.SetActive(true);
	}

	public static void Unhide()
	{
		g_MainGameWnd.gameObject.SetActive( true );
		Helpers.ForceBlur(false);
		g_MainGameWnd.m_CameraBGSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// This and UnhideElectionResultsStage flip the same four objects in opposite directions: the
	/// main camera and canvas against the 3D results scene and the secondary canvas.
	/// </summary>
	public static void UnhideMainCam()
	{
		if ( g_MainGameWnd != null)
		{
			g_MainGameWnd.m_PrimaryCam.gameObject.SetActive(true);
			g_MainGameWnd.m_goCanvas_Main.GetComponent<Canvas>().enabled = true;
			g_MainGameWnd.m_goEndGame3dScene.SetActive(false);
			g_MainGameWnd.m_goCanvas_Secondary.GetComponent<Canvas>().enabled = false;
		}

	}

	public static void UnhideElectionResultsStage()
	{
		if ( g_MainGameWnd != null)
		{
			g_MainGameWnd.m_PrimaryCam.gameObject.SetActive(false);
			g_MainGameWnd.m_goCanvas_Main.GetComponent<Canvas>().enabled = false;
			g_MainGameWnd.m_goEndGame3dScene.SetActive(true);
			g_MainGameWnd.m_goCanvas_Secondary.GetComponent<Canvas>().enabled = true;
		}
	}

}
