/*
 * Central singleton that routes every game action through one message path. Request methods build
 * a typed message, stamp its type code and post it, and OnGameMessage decodes the bytes and
 * applies the change to World.g_World. PostGameRequest sends from either peer, while
 * PostGameMessage sends only from the host in multiplayer. In single-player both serialize the
 * message and feed the bytes straight back into OnGameMessage, so local and networked play share
 * one handler. In multiplayer, Update pushes a turn-counter message each frame, and the week
 * changes only after both players have asked for the next week. The class also reacts to connects
 * and disconnects, sends custom candidate files to the peer, checks polling data for desync, and
 * offers coroutine helpers for delayed calls.
 */
using UnityEngine;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameMsgTypes = GAMEMSG;
using ExtendedMsgTypes = GAMEMSG;
using PollVotingGroup = PartyCategories;
using GameSpeed = GameSpeedValues;


public class Game : MonoBehaviour
{
	/// <summary>
	/// The single instance kept by Awake; other code, and IsInDebugMode, reach the game through it.
	/// </summary>
	public static Game g_game;

	/// <summary>
	/// Setup shared by the lobby and connection code; StartGame fills in a fallback when it is
	/// still null, and EndGame replaces it with a fresh object.
	/// </summary>
	public static GameSetupData g_setupData;

	/// <summary>
	/// Turn count within the current week; written only through SetCurrentTurn when a turn-counter
	/// message is handled, and read by request methods to stamp start turns.
	/// </summary>
	private int m_iCurrentTurn;
	/// <summary>
	/// One flag per player ID, 0 and 1, set when that player asks to advance the week; both are
	/// cleared once both are set, and StartGame replaces the array.
	/// </summary>
	private bool[] m_abRequestedNewWeek = new bool[2];
	/// <summary>
	/// Incremented each time both players' week requests complete.
	/// </summary>
	private int m_ulWeeksSinceLastAutoSave;
	/// <summary>
	/// Connected player count, raised in OnConnection and lowered in OnDisconnect, but never below
	/// 1 after a disconnect.
	/// </summary>
	private int m_lNumPlayers;
	private int m_lNextAdID;
	private int m_ulGameMode = 0;
	/// <summary>
	/// Static, so the in-progress state is shared with IsGameSessionInProgress and does not depend
	/// on which instance is asked.
	/// </summary>
	private static bool g_bGameInProgress = false;
	public bool isSimulationMode;

	private void Awake()
	{
		// A second Game, for example one in a scene loaded again later, destroys its own
		// GameObject, so only the first instance and its state remain.
		if (g_game)
		{
			Destroy(this.gameObject);
			return;
		}

		g_game = this;
		m_lNumPlayers = 0;
		// Keeps the singleton, and any coroutines it runs, alive across scene loads such as the
		// one in ExitToMainMenu.
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		DataLoader.g_dataLoader.InitializeIfNeeded();
		
		
		// A lobby id passed as "+connect_lobby <id>" must be the next argument and parse as an
		// unsigned 64-bit number, otherwise it is ignored; each valid occurrence starts its own
		// wait coroutine.
		string[] args = System.Environment.GetCommandLineArgs();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "+connect_lobby" && args.Length > i + 1)
			{
				if (UInt64.TryParse(args[i + 1], out UInt64 idToCheck))
				{
					CSteamID lobbyID = new CSteamID(idToCheck);
					StartCoroutine(WaitForSteamAndShowLobbyRequest(lobbyID));
				}
			}
		}
	}

	/// <summary>
	/// Waits in two stages before asking: first until the network wrapper exists and reports
	/// initialized, then, after a server list refresh, until at least one lobby is known; it stays
	/// suspended until both hold. The popup then shows the host name, and only a Yes joins through
	/// OnInvite.
	/// </summary>
	public IEnumerator WaitForSteamAndShowLobbyRequest(CSteamID lobbyID)
	{
		yield return new WaitUntil(() => { return NetWrapper.GetInstance()?.IsInitialized() == true; });
		MPAdapter.GetInstance().UpdateServerList();
		yield return new WaitUntil(() => { return MPAdapter.GetInstance().m_iNumLobbies != 0; });
		
		LobbyData lobbyData = new LobbyData(lobbyID);
		String hostName = lobbyData.PatchPlayerName();
		
		PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo
		{
			title = Localization.GetString("LobbyWnd", "InvitedToLobbyTitle"),
			message = TextTagReplacer.ReplaceTags(Localization.GetString("LobbyWnd", "InvitedToLobby"),
			new List<TextTagReplacement>()
			{
				new TextTagReplacement()
				{
					qualifier = -1,
					replacement = hostName,
					tag = "Host"
				}
			}),
			isYesNo = true,
			callback = (bool wasYes) =>
			{
				if (wasYes) MPAdapter.GetInstance().OnInvite(lobbyID);
			}
		});
	}

	/// <summary>
	/// Authoritative outcomes go through here: in multiplayer only the host sends them and a
	/// guest's call posts nothing, while single-player handles the message locally at once.
	/// </summary>
	public void PostGameMessage<T>(T t) where T : GAMEMSG_GENERIC
	{
		if (IsMultiplayer())
		{
			if (IsHost())
			{
				SendGenericData(t);
			}
		}
		else
		{
			PostLocalMessage(t);
		}
	}

	/// <summary>
	/// Player actions go through here: either peer may send them in multiplayer, and single-player
	/// handles them locally at once.
	/// </summary>
	public void PostGameRequest<T>(T t) where T : GAMEMSG_GENERIC
	{
		if (IsMultiplayer())
		{
			SendGenericData(t);
		}
		else
		{
			PostLocalMessage(t);
		}
	}

	// Networking
	private void PostLocalMessage<T>(T t) where T : GAMEMSG_GENERIC
	{
		// Serializing even the local case gives single-player the same byte path and handler as
		// network messages, with PM_MSG_START as the only kind OnGameMessage acts on.
		byte[] pBuffer = Helpers.SerializeToByteArray(t);
		OnGameMessage(PMMessages.PM_MSG_START, pBuffer);
	}

	public bool IsMultiplayer()
	{
		return MPAdapter.GetInstance().IsMultiplayer();
	}

	public bool IsHost()
	{
		return MPAdapter.GetInstance().IsHost();
	}

	private bool isDebugMode = false;
	/// <summary>
	/// Reads the flag on the singleton rather than on this instance and also needs a development
	/// build, so a release build always reports false.
	/// </summary>
	public bool IsInDebugMode() { return g_game.isDebugMode && Debug.isDebugBuild;}

	public void SetDebugMode(bool debugMode) { isDebugMode = debugMode; }
	public void SendGenericData<T>(T msg)
	{
		// Serializes the message and hands the bytes to the multiplayer adapter; the two trailing
		// arguments are the same for every call here.
		MPAdapter.GetInstance().SendGenericData(Helpers.SerializeToByteArray(msg), 0, false);
	}

	/// <summary>
	/// Runs for each new connection: the host writes its own name into slot 0 and sends its
	/// candidate info, while a guest takes slot 1, sets game mode 2, becomes player ID 1 and sends
	/// its opponent info.
	/// </summary>
	public void OnConnection()
	{
		MPAdapter adapter = MPAdapter.GetInstance();
		if (m_lNumPlayers >= 2)
			Debug.Log(m_lNumPlayers);
		m_lNumPlayers++;
		adapter.SendTachyonID();
		if (IsHost())
		{
			g_setupData.playerSettings[(int)PlayerNum.PLAYER_ONE].szManager = adapter.GetPlayerName();

			MPAdapter.GetInstance().SendCandidateInfo();
		}
		else
		{
			g_setupData.playerSettings[(int)PlayerNum.PLAYER_TWO].szManager = adapter.GetPlayerName();

			SetGameMode(2);
			World.g_World.SetCurrentPlayerID((int)PlayerNum.PLAYER_TWO);
			MPAdapter.GetInstance().SendOpponentInfo();
		}
	}

	public void OnDisconnect(int lRemovedPlayer, int ulMsg)
	{
		// Keeps the count at 1 or more, so repeated disconnects still leave the local player
		// counted.
		if (m_lNumPlayers > 1)
			m_lNumPlayers--;
		else
			m_lNumPlayers = 1;

		// Before a game starts this updates lobby state; during a game it either ends our own
		// session or reports the opponent's quit.
		if (IsGameInProgress() == false)
		{
			MPAdapter manager = MPAdapter.GetInstance();

			// Our own disconnect clears both player slots and quits, rather than being handled as
			// the opponent leaving.
			if (lRemovedPlayer == World.g_World.GetCurrentPlayerID())
			{
				// We quit, remove our name
				Game.g_setupData.playerSettings = new PlayerSettings[2]
				{
					new PlayerSettings(), new PlayerSettings()
				};
				manager.QuitGame();
				return;
			}

			// are we the host or a client?
			if (IsHost())
			{
				// Should already be this, but just in case. This really only matters for debug runs where the user doesn't hit the DISCONNECT button
				manager.ClearOpponentGameData();
				// Remove opponent name
				Game.g_setupData.playerSettings[1] = new PlayerSettings();
				// Update the waiting room window to indicate user is no longer present
				if (LobbyWnd.IsVisible())
				{
					PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo
					{
						title = Localization.GetString("Errors", "Error"),
						message = Localization.GetString("Errors", "GuestQuit")
					});
					// The lobby window shows an empty guest before its ready status is recomputed.
					LobbyWnd.g_lobbyWnd.FillOutGuestInfo(new PlayerSettings());
					LobbyWnd.g_lobbyWnd.UpdateReadyStatus();
				}
			}
			else
			{
				manager.QuitGame();
				// A guest whose host left quits, clears both slots and, if the lobby window is up,
				// switches back to lobby selection.
				g_setupData.playerSettings = new PlayerSettings[2]
				{
					new PlayerSettings(), new PlayerSettings()
				};

				if (LobbyWnd.IsVisible() && NewGameScreenController.g_newGameSetup != null)
				{
					PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo
					{
						title = Localization.GetString("Errors", "Error"),
						message = Localization.GetString("Errors", "HostQuit")
					});
					NewGameScreenController.g_newGameSetup.ChangeSelectionModeToLobbySelection();
				}
			}
		}
		else if (lRemovedPlayer == World.g_World.GetCurrentPlayerID())
		{
			// This client is the one leaving mid-game, so only the in-progress flag is cleared.
			SetGameInProgress(false);
		}
		else if (IsGameInProgress())
		{
			// Once the election has run, an opponent leaving shows no popup.
			if (World.g_World.IsPostElection()) return;
			
			// detected opponent quit, return to main menu
			CPlayerInfo opponent = World.g_World.GetCurrentOpponent();
			
			MessageBox.MessageBoxInfo messageBoxInfo = new MessageBox.MessageBoxInfo();
			// handle host or guest quit
			if (opponent.GetID() == 0) // Host had Quit
			{
				messageBoxInfo.title = Localization.GetString("Errors", "Error");
				messageBoxInfo.message = Localization.GetString("Errors", "HostQuit");
			}
			else // Guest had Quit
			{
				messageBoxInfo.title = Localization.GetString("Errors", "Error");
				messageBoxInfo.message = Localization.GetString("Errors", "GuestQuit");
			}

			// set callback to bring us back to the main menu
			messageBoxInfo.callback = (bool yes) => { ExitToMainMenu(); };
			
			PopupManager.UnhidePopup_MessageBox(messageBoxInfo);
			
			// make the multiplayer connection believe we have quit.
			MPAdapter.GetInstance().QuitGame();
		}
	}

	/// <summary>
	/// Looks up the candidate chosen in the given player slot, 0 or 1, and sends it through the
	/// overload below.
	/// </summary>
	public bool SendCandidate(int playerNum)
	{
		CCandidateInfo candidate = DataManager.GetCandidateInfo(g_setupData.playerSettings[playerNum].szCandidateID);
		return SendCandidate(candidate);
	}

	/// <summary>
	/// Sends nothing unless the game is multiplayer and the candidate is custom. Otherwise it posts
	/// up to three requests tagged with this peer's slot (0 host, 1 guest): the config XML, the
	/// candidate XML, and the cached portrait as PNG when one exists. Returns false when the
	/// candidate file buffer cannot be built.
	/// </summary>
	public bool SendCandidate(CCandidateInfo pCandidate)
	{
		if (!MPAdapter.GetInstance().IsMultiplayer())
		{
			return false;
		}

		if (pCandidate == null || !pCandidate.m_isCustom)
		{
			return false;
		}

		int ulPlayer;
		if (IsHost())
		{
			ulPlayer = 0;
		}
		else
		{
			ulPlayer = 1;
		}

		// Both files are read from the user candidate folders by internal name, so they must
		// already be on disk there.
		var bobblePath = Path.Combine(Helpers.GetUserCandidateConfigPath(), pCandidate.m_internalName + ".candidatecfgxml");
		GAMEMSG_FILE_BUFFER bobbleheadBuffer = CreateGenericFileBuffer(bobblePath);

		bobbleheadBuffer.ulFileType = GameMsgFileTypes.GAMEMSG_FILE_TYPE_CONFIG;
		bobbleheadBuffer.ulPlayer = ulPlayer;
		bobbleheadBuffer.iType = (int)ExtendedMsgTypes.GAMEMSG_CANDIDATE_CONFIG_XML_DATA;
		PostGameRequest(bobbleheadBuffer);

		var filePath = Path.Combine(Helpers.GetUserCandidateFilePath(), pCandidate.m_internalName + ".xml");

		if (!pCandidate.m_isCustom)
		{
			XMLSaver.SaveXML(
				filePath,
				DataManager.GetBobbleheadConfig(pCandidate.m_internalName)
			);
		}

		GAMEMSG_FILE_BUFFER file = CreateGenericFileBuffer(filePath);
		if (file == null)
		{
			Debug.LogWarning("Failed to create generic file buffer");
			return false;
		}
		if (pCandidate.m_isCustom == false)
		{
			System.IO.File.Delete(filePath);
		}
		file.ulFileType = GameMsgFileTypes.GAMEMSG_FILE_TYPE_CANDIDATEDATA;
		file.ulPlayer = ulPlayer;
		file.iType = (int)ExtendedMsgTypes.GAMEMSG_CANDIDATE_XML_DATA;
		PostGameRequest(file);

		// The portrait goes after the candidate XML because the receiver attaches it to the
		// candidate found by that name, and LoadPortraitFromNet returns false when no such
		// candidate exists yet.
		var tex = pCandidate.m_cachedPortrait;

		if (tex != null)
		{
			GAMEMSG_FILE_BUFFER cutout = new GAMEMSG_FILE_BUFFER();
			cutout.pBuffer = tex.EncodeToPNG();
			cutout.ulFileType = GameMsgFileTypes.GAMEMSG_FILE_TYPE_PORTRAIT;
			cutout.ulPlayer = ulPlayer;
			cutout.iType = (int)ExtendedMsgTypes.GAMEMSG_PORTRAIT_DATA;
			cutout.szFileName = pCandidate.m_internalName;
			PostGameRequest(cutout);
		}

		return true;
	}

	/// <summary>
	/// A file carrying our own player ID is our own upload coming back and counts as handled.
	/// Otherwise the XML bytes are parsed into a candidate and added to or replaced in DataManager;
	/// a parse that yields null returns false.
	/// </summary>
	public bool LoadCandidateFromNet(GAMEMSG_FILE_BUFFER pBuffer)
	{
		if (World.g_World && pBuffer.ulPlayer == World.g_World.GetCurrentPlayerID())
		{
			Debug.Log("Getting out of here");
			return true;
		}

		CCandidateInfo loadedInfo = XMLLoader.LoadXMLStream<CCandidateInfo>(new StreamReader(new MemoryStream(pBuffer.pBuffer)));

		if (loadedInfo == null)
		{
			return false;
		}

		DataManager.AddOrReplaceCustomCandidate(loadedInfo, true);
		return true;
	}

	/// <summary>
	/// Also skips our own uploads. The PNG is decoded into a new texture on the candidate named by
	/// szFileName, and LoadImage resizes the texture to the image, so the 256 by 256 start size
	/// does not limit it; LoadImage's result is returned.
	/// </summary>
	public bool LoadPortraitFromNet(GAMEMSG_FILE_BUFFER pBuffer)
	{
		if (pBuffer.ulPlayer == World.g_World.GetCurrentPlayerID())
		{
			return true;
		}

		if (pBuffer.pBuffer != null)
		{
			var info = DataManager.GetCandidateInfo(pBuffer.szFileName);
			if (info != null)
			{
				info.m_cachedPortrait = new Texture2D(256, 256, TextureFormat.ARGB32, false);
				return info.m_cachedPortrait.LoadImage(pBuffer.pBuffer);
			}
		}

		return false;
	}

	/// <summary>
	/// Parses the bobblehead config XML and adds it to DataManager; unlike the candidate and
	/// portrait loaders, it has no own-player check and always returns true.
	/// </summary>
	public bool LoadConfigFromNet(GAMEMSG_FILE_BUFFER pBuffer)
	{
		var loaded = XMLLoader.LoadXMLStream<BobbleheadConfig>(new StreamReader(new MemoryStream(pBuffer.pBuffer)));

		DataManager.AddBobbleheadConfig(loaded);
		return true;
	}

	/// <summary>
	/// Reads the whole file into pBuffer, taking the length from FileInfo, and stores the full path
	/// as szFileName; the caller sets the file type, player and message type.
	/// </summary>
	private GAMEMSG_FILE_BUFFER CreateGenericFileBuffer(string szFilePath)
	{
		StreamReader fileStream = new StreamReader(szFilePath);
		if (fileStream == null)
		{
			return null;
		}

		GAMEMSG_FILE_BUFFER fileData = new GAMEMSG_FILE_BUFFER();
		if (fileData == null)
		{
			return null;
		}

		fileData.szFileName = szFilePath;
		int fileSize = (int) new FileInfo(szFilePath).Length;

		BinaryReader b = new BinaryReader(fileStream.BaseStream);
		fileData.pBuffer = b.ReadBytes(fileSize);
		fileStream.Close();

		return fileData;
	}

	/// <summary>
	/// Writes the buffer's bytes to a local path built from its file type and name, replacing any
	/// file already there.
	/// </summary>
	private bool WriteFileFromGenericBuffer(GAMEMSG_FILE_BUFFER buffer, out string szFilePath)
	{
		szFilePath = CreateLocalFileName(buffer.ulFileType, buffer.szFileName);

		FileStream fileStream = new FileStream(szFilePath, FileMode.Create, FileAccess.Write);
		fileStream.Write(buffer.pBuffer, 0, buffer.pBuffer.Length);
		fileStream.Close();

		return false;
	}

	/// <summary>
	/// Keeps only the name and extension of the incoming path and swaps in a directory chosen by
	/// file type, so the sender's folders never decide where the file lands; unknown types go to
	/// the user data root.
	/// </summary>
	private string CreateLocalFileName(GameMsgFileTypes fileType, string fileName)
	{
		string szPath;
		string szFileName = fileName;
		string szFileExtension;

		Helpers.SplitPath(fileName, out szPath, out szFileName, out szFileExtension);
		switch (fileType)
		{
			case GameMsgFileTypes.GAMEMSG_FILE_TYPE_PORTRAIT:
				szPath = Helpers.GetUserDataDir("/Candidates");
				break;
			case GameMsgFileTypes.GAMEMSG_FILE_TYPE_CONFIG:
				szPath = Helpers.GetUserCandidateConfigPath() + @"\";
				break;
			case GameMsgFileTypes.GAMEMSG_FILE_TYPE_CANDIDATEDATA:
				szPath = Helpers.GetUserCandidateFilePath() + @"\";
				break;
			case GameMsgFileTypes.GAMEMSG_FILE_TYPE_UNKNOWN:
			default:
				szPath = Helpers.GetUserDataDir("") + @"\";
				break;
		}
		Helpers.MakePath(out fileName, szPath, szFileName, szFileExtension);

		return fileName;
	}

	#region Game Control

	/// <summary>
	/// Modes for SetGameMode: 0, the default, is a game on this machine; a multiplayer guest sets 2.
	/// </summary>
	public enum MODE
	{
		MULTIPLAYER_HOST = 1
	}

	/// <summary>
	/// Stores the raw mode number; OnConnection sets 2 for a guest.
	/// </summary>
	public void SetGameMode(int modeIn)
	{
		m_ulGameMode = modeIn;
	}

	/// <summary>
	/// Writes the static flag shared by IsGameInProgress and IsGameSessionInProgress.
	/// </summary>
	public void SetGameInProgress(bool bProgress)
	{
		g_bGameInProgress = bProgress;
	}

	public bool IsGameInProgress()
	{
		return g_bGameInProgress;
	}

	#endregion


	#region Turn/Week Control
	/// <summary>
	/// Posts this player's request to advance the week; a multiplayer guest also marks its own slot
	/// at once, so GetPlayerWeekRequested reports true before the host answers.
	/// </summary>
	public void RequestWeek(int ulPlayerID)
	{
		var requestData = new GAMEMSG_WEEKREQUESTDATA();
		requestData.iType = (int) GameMsgTypes.GAMEMSG_ADVANCEWEEK;
		requestData.ulPlayerID = ulPlayerID;
		PostGameRequest(requestData);

		if (IsMultiplayer() && !IsHost())
		{
			int currentPlayerID = World.g_World.GetCurrentPlayerID();
			m_abRequestedNewWeek[currentPlayerID] = true;
		}
	}

	/// <summary>
	/// Posted as a message, so only the host, or a single-player game, drives the turn counter; the
	/// handler moves to a new week when ulWeek differs from the current one.
	/// </summary>
	public void SetTurn(int ulTurn, int ulWeek, float fPercentDone)
	{
		var turnData 		= new GAMEMSG_TURNDATA();
		turnData.iType		= (int)GameMsgTypes.GAMEMSG_TURNCOUNTER;
		turnData.ulTurn		= ulTurn;
		turnData.ulWeek		= ulWeek;
		turnData.fPercentDone   = fPercentDone;
		PostGameMessage(turnData);
	}
	#endregion

	#region Syncronization
	/// <summary>
	/// Carries the host's flip list; the handler stores it only on a multiplayer guest, so the
	/// guest uses the host's values.
	/// </summary>
	public bool SynchronizeCoinFlips(List<int> coinFlips)
	{
		var coinFlipMessage = new GAMEMSG_COIN_FLIPS();
		coinFlipMessage.iType = (int)ExtendedMsgTypes.GAMEMSG_COIN_FLIPS;
		coinFlipMessage.coinFlips = coinFlips;
		PostGameMessage(coinFlipMessage);
		return true;
	}

	/// <summary>
	/// The receiver recomputes its own polling data and compares it with this message through
	/// ValidateDataSynced.
	/// </summary>
	public bool SendDataSyncMessage(PollingData pollingDataMessage)
	{
		var syncData = new GAMEMSG_POLLING_DATA();
		syncData.iType = (int)ExtendedMsgTypes.GAMEMSG_POLLING_DATA;

		syncData.pollingData = pollingDataMessage;
		
		PostGameMessage(syncData);
		return true;
	}

	/// <summary>
	/// Compares every poll group from 0 to NUM_POLL_GROUPS - 1 and stops at the first difference;
	/// exact comparison means any difference counts as a desync.
	/// </summary>
	public bool ValidateDataSynced(PollingData pollingData)
	{
		PollingData thisClients = World.g_World.CalcPollingData();
		for (int i = 0; i < (int)PollVotingGroup.NUM_POLL_GROUPS; i++)
		{
			if (thisClients[i] != pollingData[i])
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Sends this peer's full save state to the other side, which writes it next to its own through
	/// LogDesyncedData, then shows a popup asking for an error report.
	/// </summary>
	public void WarnAboutDesyncedData()
	{
		GAMEMSG_SAVE_GAME saveData = new GAMEMSG_SAVE_GAME();
		saveData.iType = (int)ExtendedMsgTypes.GAMEMSG_SAVE_GAME_DATA;
		saveData.data = World.g_World.CreateSaveState();
		PostGameRequest(saveData);

		PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo
		{
			title = "Desynced Data",
			message = "Detected desynced polling data between host and peer. Please make an error report and include the files in MyGames/PolMachine2020/Error_Logs."
		});
	}

	public void LogDesyncedData(GAMEMSG_SAVE_GAME file)
	{
		// The format holds month, day, two-digit year and hour with no minutes, so two desyncs in
		// the same hour produce the same file names.
		var dateFormat = "M_d_yy_h";
		// OTHER holds the peer's state from the message and SELF this client's own state, written
		// side by side for comparison.
		SaveAndLoadGame.SaveGame(file.data, Path.Combine(Helpers.GetUserDataDir("/Error_Logs"), DateTime.Now.ToString(dateFormat) + "_GAMEDATADESYNC_OTHER.log"));
		SaveAndLoadGame.SaveGame(World.g_World.CreateSaveState(), Path.Combine(Helpers.GetUserDataDir("/Error_Logs"), DateTime.Now.ToString(dateFormat) + "_GAMEDATADESYNC_SELF.log"));
	}
	#endregion

	#region Requests
	/// <summary>
	/// Stamps the caller's own message object, since message types are classes. The move spans from
	/// the current turn to four turns later, so at turn 10 it runs from 10 to 14.
	/// </summary>
	public bool RequestMove(GAMEMSG_ICONMOVEDATA moveData)
	{
		var iconData = moveData;
		iconData.lStartTurn = GetCurrentTurn();
		iconData.lEndTurn = GetCurrentTurn() + 4;
		iconData.iType = (int)GameMsgTypes.GAMEMSG_MOVEICON;
		
		PostGameRequest(iconData);
		return true;
	}

	// Requests an HQ upgrade
	public bool RequestHQUpgrade(int iPlayerID, int iStateID, int iHQType)
	{
		// Validated here before sending and again by the receiver before BuildHQ, so a request
		// that fails locally is never sent and the call returns false.
		var requestData = new GAMEMSG_HQDATA();
		requestData.iType = (int)ExtendedMsgTypes.GAMEMSG_UPGRADE_HQ;
		requestData.ulPlayerID = iPlayerID;
		requestData.ulStateID = iStateID;
		requestData.ulHQType = iHQType;

		if (World.g_World.ValidateHQUpgrade(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	// Requests an advertisement
	public bool RequestNewAd(GAMEMSG_ADDATA adData)
	{
		// Like RequestMove, this changes the caller's object; the ad starts at the current turn
		// and is validated locally before it is posted.
		var requestData = adData;
		requestData.lStartTurn = GetCurrentTurn();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_BUYADVERTISEMENT;
		if (World.g_World.ValidateAd(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	// Requests a speech
	public bool RequestSpeech(int playerID, int targetID, bool support, string issueTag,bool isRunningMate = false)
	{
		// Stance change starts at zero; the receiver validates the speech again before
		// PerformSpeech.
		var requestData = new GAMEMSG_SPEECHDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_BUYSPEECH;
		requestData.ulPlayerID = playerID;
		requestData.ulTargetID = targetID;
		requestData.bPosition = support;
		requestData.fChangeInStance = 0;
		requestData.fChangeInStance = 0;
		requestData.fChangeInStance = 0;
		requestData.fChangeInStance = 0;
		requestData.bIsRunningMate = isRunningMate;
		requestData.szIssue = issueTag;

		// set state to match the person making speech
		if (isRunningMate)
		{
			requestData.ulStateID = World.g_World.GetPlayer(playerID).GetRunningMate().m_iCurrentState;
		}
		else
		{
			requestData.ulStateID = World.g_World.GetPlayer(playerID).GetCandidate().m_iCurrentState;	
		}
		

		if (World.g_World.ValidateSpeech(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	// Requests hiring a new operative
	public bool RequestHireActivist(int iPlayer, int iState, int iType, int moneyCost)
	{
		// The piece ID combines the operative piece type for the player's party with the owner,
		// the state and the current turn, and it travels in the message so every receiver passes
		// the same ID to NewActivist.
		string pieceID = Helpers.CreatePieceUID((int)Helpers.GetOperativePieceType((PA_TYPE)iType, (int)World.g_World.GetPlayerParty(iPlayer)), iPlayer, iState, GetCurrentTurn());

		var requestData = new GAMEMSG_ACTIVISTDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_NEWACTIVIST;
		requestData.ulOwnerID = iPlayer;
		requestData.ulState = iState;
		requestData.paType = iType;
		requestData.iCost = moneyCost;
		requestData.strID = pieceID;

		if (World.g_World.ValidateHireActivist(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}

		return false;
	}

	// Requests setting a running mate
	public bool RequestSetRunningMate(int player, string candidateID)
	{
		var requestData = new GAMEMSG_RUNNINGMATEDATA();
		requestData.iType = (int)ExtendedMsgTypes.GAMEMSG_SET_RUNNING_MATE;
		requestData.ulOwnerID = player;
		requestData.candidateID = candidateID;

		// validate
		if (World.g_World.ValidateSetRunningMate(requestData))
		{
			// A custom running mate's files are posted ahead of the request that names it;
			// SendCandidate does nothing for a non-custom candidate or in single-player.
			var candidateInfo = DataManager.GetCandidateInfo(requestData.candidateID);
			SendCandidate(candidateInfo);

			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	// Requests a fundraiser
	public bool RequestFundRaiser(int playerID)
	{
		var requestData = new GAMEMSG_FUNDRAISEDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_PERFORMFUNDRAISER;
		requestData.ulPlayerID = playerID;
		// Funds start at zero; the handler passes the message by ref to PerformFundRaising.
		requestData.lNewFunds = 0;

		if (World.g_World.ValidateFundRaiser(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Posted as a message, so in multiplayer only the host's call sends anything.
	/// </summary>
	public bool RequestElection(GAMEMSG_ELECTIONRESULTSDATA data)
	{
		data.iType = (int)ExtendedMsgTypes.GAMEMSG_ELECTIONRESULTS;
		PostGameMessage(data);
		return true;
	}

	public bool RequestPurchaseIdeology(int iPlayerID, string strIdeologyID, int iIdeologyCost)
	{
		var requestData = new GAMEMSG_PURCHASEIDEOLOGY();
		requestData.iType = (int)ExtendedMsgTypes.GAMEMSG_PURCHASE_IDEOLOGY;
		requestData.iPlayerPurchaser = iPlayerID;
		requestData.iPurchaseCost = iIdeologyCost;
		requestData.strIdeologyTag = strIdeologyID;

		if (World.g_World.ValidateIdeologyPurchase(requestData))
		{
			PostGameRequest(requestData);
			return true;
		}
		return false;
	}

	public bool RequestPlayerBankruptcyDonor(int playerID)
	{
		var requestData = new GAMEMSG_PLAYERBANKRUPTCYDONOR();
		requestData.iType = (int)ExtendedMsgTypes.GAMEMSG_PLAYERBANKRUPTCYFROMDONOR;
		requestData.iPlayerID = playerID;

		// No local validation here: the request is always posted and the call always returns true.
		PostGameRequest(requestData);

		return true;
	}

	public bool RequestAttendTownHall(TownHallEvent townHall, int playerAttending)
	{
		GAMEMSG_TOWNHALL_ATTEND requestMsg = new GAMEMSG_TOWNHALL_ATTEND();
		requestMsg.iType = (int)ExtendedMsgTypes.GAMEMSG_TOWN_HALL_ATTEND;
		requestMsg.iAttendingPlayer = playerAttending;
		// The town hall is identified by its target state and triggering turn.
		requestMsg.iState = townHall.GetTargetState();
		requestMsg.iTurnNum = townHall.GetTriggeringTurn();

		PostGameRequest(requestMsg);
		return true;
	}

	/// <summary>
	/// Interview setup, interview responses, icon changes and random events are all posted as
	/// messages, so in multiplayer only the host's calls reach the network.
	/// </summary>
	public bool CreateInterview(InterviewEvent interview)
	{
		var requestData = new GAMEMSG_INTERVIEWSETUPDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_INITINTERVIEW;
		requestData.ulStateID = interview.GetTargetState();
		requestData.ulAttendee = interview.GetTargetPlayer();
		requestData.szForum = interview.GetShowTag();
		requestData.szIssue = interview.GetIssueTag();

		PostGameMessage(requestData);

		return true;
	}

	public bool SubmitInterviewResponse(string strResponse, int iPlayer, int iState = int.MaxValue)
	{
		var responseMsg = new GAMEMSG_INTERVIEWRESPONSEDATA();
		responseMsg.iType = (int)GameMsgTypes.GAMEMSG_INTERVIEWRESPONSE;
		responseMsg.ulPlayerID = iPlayer;
		responseMsg.ulStateID = iState;
		responseMsg.szResponse = strResponse;

		PostGameMessage(responseMsg);

		return true;
	}

	// Adds an icon to the board
	public bool AddIcon(MAP_ICON_DATA iconData)
	{
		var requestData = new GAMEMSG_ICONDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_ADDICON;
		requestData.IconData = iconData;

		PostGameMessage(requestData);
		return true;
	}

	// Removes an icon from the board
	public bool RemoveIcon(string strIconID)
	{
		var requestData = new GAMEMSG_DELETEICONDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_DELETEICON;
		requestData.strIconID = strIconID;

		PostGameMessage(requestData);
		return true;
	}

	// Requests a random event
	public bool CreateRandomEvent(CRandomEvent randomEvent)
	{
		var requestData = new GAMEMSG_SPAWNRANDOMEVENTDATA();
		requestData.iType = (int)ExtendedMsgTypes.GAMEMSG_SPAWNRANDOMEVENT;
		// Only the event's tag and target player travel, and the receiver opens its dialog from
		// those two values.
		requestData.szRandomEventName = randomEvent.GetTag();
		requestData.ulTargetPlayerID = randomEvent.GetTargetPlayer();

		PostGameMessage(requestData);
		return true;
	}

	public void SendMapEvent(MapEvent mapEvent)
	{
		GAMEMSG_MAP_EVENT requestData = new GAMEMSG_MAP_EVENT();
		requestData.iType = (int) ExtendedMsgTypes.GAMEMSG_MAP_EVENT;
		requestData.mapEvent = mapEvent;
		PostGameMessage(requestData);
	}

	public void SendChatMessage(string msg)
	{
		var requestData = new GAMEMSG_CHATDATA();
		requestData.iType = (int)GameMsgTypes.GAMEMSG_CHATDATA;
		requestData.msg = msg;
		// Chat is a request, so either player can send it, and it carries the sender's player ID
		// for display.
		requestData.ulPlayerID = World.g_World.GetCurrentPlayerID();
		PostGameRequest(requestData);
	}
	
	#endregion

	// Start and end game
	public void StartGame()
	{
		StartGame(false);
	}
	
	public void StartGame(bool loadedFromSaveFile = false, SaveAndLoadGame.SaveGameData saveData = null)
	{
		// these next likes are temporary settings for if the Game scene was started from another scene, instead of from the "new game" menu
		if (g_setupData == null)
		{
			g_setupData = new GameSetupData();
			g_setupData.startingFunds = 1;
			g_setupData.iCampaignLength = 26;
			g_setupData.iGameSpeed = 0;
			g_setupData.iDifficulty = 0;
			g_setupData.iWeekFrequency = 0;
			g_setupData.szGameNameValue = "TEMP_GAME_NAME";
			g_setupData.szPassword = "Password123";

			PlayerSettings p1 = new PlayerSettings();
			p1.szCandidateID = "ElizabethWarren";
			p1.iParty = 0;
			g_setupData.playerSettings[(int)PlayerNum.PLAYER_ONE] = p1;
		
			PlayerSettings p2 = new PlayerSettings();
			p2.szCandidateID = "DonaldTrump";
			p2.iParty = 1;
			g_setupData.playerSettings[(int)PlayerNum.PLAYER_TWO] = p2;
		}

		// Week-request flags are cleared before World.StartGame, so a request left over from an
		// earlier game cannot count toward the first week.
		m_abRequestedNewWeek = new bool[2];
		World.g_World.StartGame(g_setupData, loadedFromSaveFile, saveData);
		g_bGameInProgress = true;
	}
	public void EndGame()
	{
		// The world is cleared and the setup replaced before leaving the multiplayer session; the
		// in-progress flag is cleared last.
		World.g_World.Clear();
		g_setupData = new GameSetupData(); // Reset to not leak this data across

		MPAdapter.GetInstance().Leave(false);
		g_bGameInProgress = false;
	}

	public void ExitToMainMenu()
	{
		// Loads the title scene only; it does not call EndGame itself.
		SceneManager.LoadScene("TitleScene");
	}

	public bool GetPlayerWeekRequested(int iPlayerID)
	{
		// Valid IDs are 0 and 1; any other ID throws IndexOutOfRangeException.
		return m_abRequestedNewWeek[iPlayerID];
	}

	public int GetCurrentTurn()
	{
		return m_iCurrentTurn;
	}

	public void SetCurrentTurn(int ulTurn)
	{
		m_iCurrentTurn = ulTurn;
	}

	/// <summary>
	/// Decodes the bytes as the base message and acts only when msgType is PM_MSG_START and
	/// decoding gave a message. Each case casts to the class matching iType, so a type code paired
	/// with the wrong class throws InvalidCastException. Returns true for handled actions; false
	/// for turn counters, week requests, unknown types or another msgType; and the loader's result
	/// for file messages.
	/// </summary>
	public bool OnGameMessage(PMMessages msgType, byte[] msgBytes)
	{
		bool bReturn = false;

		GAMEMSG_GENERIC msg = Helpers.Deserialize<GAMEMSG_GENERIC>(msgBytes);
		if (msgType == PMMessages.PM_MSG_START)
		{
			if (msg != null)
			{
				bReturn = true;

				switch (msg.iType)
				{
					case (int)GameMsgTypes.GAMEMSG_TURNCOUNTER:
						GAMEMSG_TURNDATA turnData = (GAMEMSG_TURNDATA)msg;
						// A different week ends the current turn first: at week 3, a message for
						// week 4 sets week 4 and calls EndTurn, while later messages for week 4
						// only update the fraction and turn.
						if (turnData.ulWeek != World.g_World.GetCurrentWeek())
						{
							World.g_World.SetCurrentWeek(turnData.ulWeek);
							World.g_World.EndTurn();
						}

						World.g_World.SetWeekFraction(turnData.fPercentDone);
						SetCurrentTurn(turnData.ulTurn);

						if (IsGameInProgress() && !World.g_World.IsPostElection() && IsMultiplayer())
						{
							MainGameWnd.g_MainGameWnd.UpdateTurnCounter();
							
							// Once the fraction reaches 1.0, each client asks for the next week;
							// the week does not advance until both requests are in.
							if (turnData.fPercentDone >= 1.0f)
							{
								RequestWeek(World.g_World.GetCurrentPlayerID());
							}
						}

						bReturn = false;
						break;
					case (int)GameMsgTypes.GAMEMSG_ADVANCEWEEK:
						GAMEMSG_WEEKREQUESTDATA weekRequestData = (GAMEMSG_WEEKREQUESTDATA)msg;
						// ulPlayerID indexes the two-slot array, so only 0 and 1 are valid.
						m_abRequestedNewWeek[weekRequestData.ulPlayerID] = true;
						if (m_abRequestedNewWeek[(int)PlayerNum.PLAYER_ONE]
							&& m_abRequestedNewWeek[(int)PlayerNum.PLAYER_TWO])
						{
							m_ulWeeksSinceLastAutoSave++;

							// Next turn
							g_game.SetTurn(0, World.g_World.GetCurrentWeek() + 1, 0);

							m_abRequestedNewWeek[(int)PlayerNum.PLAYER_ONE] = false;
							m_abRequestedNewWeek[(int)PlayerNum.PLAYER_TWO] = false;
						}

						bReturn = false;
						break;
					case (int)GameMsgTypes.GAMEMSG_MOVEICON:
						GAMEMSG_ICONMOVEDATA moveData = (GAMEMSG_ICONMOVEDATA)msg;
						
						// Actions are validated again on receipt, so one whose preconditions
						// changed since sending is dropped, though bReturn still reports true.
						if (World.g_World.ValidateMove(moveData))
						{
							World.g_World.MovePiece(moveData);
						}

						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_ADDICON:
						GAMEMSG_ICONDATA iconData = (GAMEMSG_ICONDATA)msg;
						World.g_World.AddPiece(iconData);
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_UPGRADE_HQ:
						GAMEMSG_HQDATA hqData = (GAMEMSG_HQDATA)msg;
						if (World.g_World.ValidateHQUpgrade(hqData))
						{
							World.g_World.BuildHQ(hqData);
						}
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_CHATDATA:
						if(ChatBoxWnd.g_instance != null)
						{
							GAMEMSG_CHATDATA chatData = (GAMEMSG_CHATDATA)msg;
							ChatBoxWnd.g_instance.OnMessageRecieved(chatData.msg, chatData.ulPlayerID);
						}
						bReturn = true;
						break;

					case (int)GameMsgTypes.GAMEMSG_BUYADVERTISEMENT:
						GAMEMSG_ADDATA data = (GAMEMSG_ADDATA)msg;
						if (World.g_World.ValidateAd(data))
						{
							World.g_World.NewAdvertisement(data);
						}
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_BUYSPEECH:
						GAMEMSG_SPEECHDATA speechData = (GAMEMSG_SPEECHDATA)msg;
						if (World.g_World.ValidateSpeech(speechData))
						{
							World.g_World.PerformSpeech(speechData);
						}
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_PERFORMFUNDRAISER:
						GAMEMSG_FUNDRAISEDATA fundraiserData = (GAMEMSG_FUNDRAISEDATA)msg;
						if (World.g_World.ValidateFundRaiser(fundraiserData))
						{
							World.g_World.PerformFundRaising(ref fundraiserData);
						}
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_SPAWNRANDOMEVENT:
						GAMEMSG_SPAWNRANDOMEVENTDATA randomEventData = (GAMEMSG_SPAWNRANDOMEVENTDATA)msg;
						World.g_World.ShowRandomEventDialog(randomEventData.szRandomEventName, randomEventData.ulTargetPlayerID);
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_INITINTERVIEW:
						GAMEMSG_INTERVIEWSETUPDATA interviewData = (GAMEMSG_INTERVIEWSETUPDATA) msg;
						World.g_World.SpawnInterview(interviewData);
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_NEWACTIVIST:
						GAMEMSG_ACTIVISTDATA activistData = (GAMEMSG_ACTIVISTDATA)msg;
						if (World.g_World.ValidateHireActivist(activistData))
						{
							World.g_World.NewActivist(activistData.ulState,
								activistData.paType,
								activistData.ulOwnerID,
								activistData.iCost,
								activistData.strID);
						}
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_SET_RUNNING_MATE:
						GAMEMSG_RUNNINGMATEDATA runningMateData = (GAMEMSG_RUNNINGMATEDATA)msg;
						if (World.g_World.ValidateSetRunningMate(runningMateData))
						{
							World.g_World.NewRunningMate(runningMateData.ulOwnerID, runningMateData.candidateID);
						}
						bReturn = true;
						break;
					case (int)GameMsgTypes.GAMEMSG_DELETEICON:
						GAMEMSG_DELETEICONDATA deleteIconData = (GAMEMSG_DELETEICONDATA)msg;
						// Icon removal goes straight to the piece manager rather than through
						// World.
						CPMGamePieceManager.g_GameObjectManager.RemovePiece(deleteIconData.strIconID);
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_ELECTIONRESULTS:
						GAMEMSG_ELECTIONRESULTSDATA electionData = (GAMEMSG_ELECTIONRESULTSDATA)msg;
						World.g_World.PerformElection(electionData);
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_PLAYERBANKRUPTCYFROMDONOR:
						GAMEMSG_PLAYERBANKRUPTCYDONOR bankruptcyData = (GAMEMSG_PLAYERBANKRUPTCYDONOR)msg;
						World.g_World.onPlayerWentBankrupt(bankruptcyData.iPlayerID);
						bReturn = true;
						break;
					// synchronize coin flips data
					case (int)ExtendedMsgTypes.GAMEMSG_COIN_FLIPS:
						GAMEMSG_COIN_FLIPS coinFlips = (GAMEMSG_COIN_FLIPS)msg;

						// set cached flips if multiplayer and NOT the host
						if (IsMultiplayer() && !IsHost())
						{
							World.g_World.SetCachedCoinFlips(coinFlips.coinFlips);
						}
						bReturn = true;
						break;
					// synchronize polling data message
					case (int)ExtendedMsgTypes.GAMEMSG_POLLING_DATA:
						var pollingData = (GAMEMSG_POLLING_DATA)msg;

						// A mismatch sends our save state to the peer and warns locally; matching
						// data does nothing.
						if (!ValidateDataSynced(pollingData.pollingData))
						{
							WarnAboutDesyncedData();
						}
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_SAVE_GAME_DATA:
						LogDesyncedData((GAMEMSG_SAVE_GAME)msg);
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_CANDIDATE_XML_DATA:
						GAMEMSG_FILE_BUFFER candidateInfo = (GAMEMSG_FILE_BUFFER)msg;
						Debug.Log("Custom candidate recieved");
						// File messages return the loader's result instead of a fixed true.
						bReturn = LoadCandidateFromNet(candidateInfo);
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_PORTRAIT_DATA:
						GAMEMSG_FILE_BUFFER portraitInfo = (GAMEMSG_FILE_BUFFER)msg;
						bReturn = LoadPortraitFromNet(portraitInfo);
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_CANDIDATE_CONFIG_XML_DATA:
						GAMEMSG_FILE_BUFFER bobbleData = (GAMEMSG_FILE_BUFFER)msg;
						Debug.Log("Custom candidate recieved");
						bReturn = LoadConfigFromNet(bobbleData);
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_PURCHASE_IDEOLOGY:
						GAMEMSG_PURCHASEIDEOLOGY purchaseData = (GAMEMSG_PURCHASEIDEOLOGY)msg;
						if (World.g_World.ValidateIdeologyPurchase(purchaseData))
						{
							World.g_World.PurchaseIdeology(purchaseData);
						}
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_TOWN_HALL_ATTEND:
						GAMEMSG_TOWNHALL_ATTEND attendData = (GAMEMSG_TOWNHALL_ATTEND)msg;
						World.g_World.AttendTownHall(attendData);
						bReturn = true;
						break;
					case (int)ExtendedMsgTypes.GAMEMSG_MAP_EVENT:
						var mapEventData = (GAMEMSG_MAP_EVENT) msg;
						World.g_World.AddMapEvent(mapEventData.mapEvent);
						bReturn = true;
						break;
					// Unrecognised type codes return false without touching any state.
					default:
						bReturn = false;
						break;
				}
			}
		}
		else
		{
			bReturn = false;
		}

		return bReturn;
	}


	public enum MultiplayerChannels
	{
		MP_CHANNEL_GAME_MSG = 0,
		MP_CHANNEL_GAME_REQUEST = 1
	};
	
	/// <summary>
	/// Static form of IsGameInProgress, usable without the singleton instance.
	/// </summary>
	public static bool IsGameSessionInProgress()
	{
		return g_bGameInProgress;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// in singleplayer, just let something else drive the weeks. Multiplayer is a different story
		// craft our own wait between weeks

		// don't do this if we have paused the game
		if (IsGameInProgress() == true && IsMultiplayer() && World.g_World.GetGameSpeed() != (int)GameSpeed.NO_PROGRESSION)
		{
			// just push a new turn on to sync the timer (if there is anything out of sync, it will take effect on this tick)
			int turn = Game.g_game.GetCurrentTurn();
			// Each frame raises the turn by one and the fraction by deltaTime divided by the game
			// speed. With speed 10 the fraction grows by 1 over about ten seconds; at 60 frames
			// per second, a fraction of 0.5 becomes about 0.5017.
			turn++;
			float fraction = World.g_World.GetWeekFraction();
			fraction += Time.deltaTime / World.g_World.GetGameSpeed();
			int week = World.g_World.GetCurrentWeek();
			// SetTurn posts a message, so only the host's frames reach the peer; a guest's call
			// posts nothing, and its counter follows the host's messages.
			SetTurn(turn, week, fraction);
		}
	}

	// General helper functions
	public void DelayFunctionForSeconds(UnityEngine.Events.UnityAction function, float delay)
	{
		// Runs the callback after the delay as a coroutine on this object, which persists across
		// scenes, so the wait survives a scene load.
		StartCoroutine(DelayForSeconds(function, delay));
	}

	private IEnumerator DelayForSeconds(UnityEngine.Events.UnityAction function, float delay)
	{
		yield return new WaitForSeconds(delay);
		function();
	}

	public void DelayFunctionForFrames(UnityEngine.Events.UnityAction function, int frames)
	{
		StartCoroutine(DelayForFrames(function, frames));
	}
	
	private IEnumerator DelayForFrames(UnityEngine.Events.UnityAction function, int frames)
	{
		// Waits for the end of frame once per count, so 0 runs the callback at once inside
		// StartCoroutine and 2 runs it after two frame ends.
		for (int i = 0; i < frames; i++)
			yield return new WaitForEndOfFrame();
		function();
	}

	public void DelayFunctionUntil(UnityEngine.Events.UnityAction function, Func<bool> predicate)
	{
		StartCoroutine(DelayUntil(function, predicate));
	}

	private IEnumerator DelayUntil(UnityEngine.Events.UnityAction function, Func<bool> predicate)
	{
		// The predicate is checked each frame until it returns true; if it never does, the
		// callback never runs.
		yield return new WaitUntil(predicate);
		function();
	}
}
