/*
 * Wraps a Unity singleton around NetWrapper to run a two-player peer-to-peer game over Steamworks
 * lobbies. It creates and joins lobbies, swaps setup, ready, kick and leave messages, and tracks
 * play time, stats and achievements. Each frame, Update pumps NetWrapper and drains incoming
 * packets into HandleMessage, which filters them by sender and routes them to the Handle methods.
 * Lobby results come back through LobbyListReturned, LobbyDataPrecached, LobbyCreatedImpl and
 * LobbyEnteredImpl. Chat, broadcasts, Leave and SendGenericData also send each packet to the local
 * player's own ID, so a player's own ready toggle, kick or leave is applied when that echo is read
 * back. The host, guest and lobby IDs and the ready flags are the shared state, and ClearGameData
 * resets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Steamworks;

public class MPAdapter : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from scratch on every LobbyDataPrecached call, with one SessionData per lobby index,
    /// and handed to the lobby selection window.
    /// </summary>
    private List<SessionData> availableLobbies = null;
    /// <summary>
    /// The single live instance, set in Awake; any later MPAdapter object is destroyed, so
    /// GetInstance always returns the first one created.
    /// </summary>
    private static MPAdapter s_MPAdapter = null;
    private int m_buildVersion;
    private bool m_bIsValid;
    private bool m_bIsGameCreated;
    private bool m_bIsHost;
    private bool m_bAchievementsEnabled;
    private bool m_bStatsReceived;
    private bool m_bIsRankedGame;
    private int m_ulDesiredHostParty;
    /// <summary>
    /// Indexed by achievement value; every reader and writer checks that the index is in 0 to 23
    /// before touching it. Awake replaces this array, and OnUserStatsReceived refills it from
    /// NetWrapper.
    /// </summary>
    private bool[] m_bIsAchievementUnlocked = new bool[24];
    private LobbyData m_lobbyData;
    /// <summary>
    /// Nil whenever no lobby is held; OnInvite polls this value to know when the previous lobby has
    /// been left.
    /// </summary>
    private CSteamID m_lobbyID;
    /// <summary>
    /// The host side sets this from the lobby owner when the lobby is created, and the guest side
    /// sets it on entering a lobby. JoinGame also reads it as the lobby to join.
    /// </summary>
    private CSteamID m_hostID;
    /// <summary>
    /// On the host this holds the joined guest, decoded from the join message; on the guest it
    /// holds the guest's own user ID. Either way, IsIDKnown treats the local player's echoed
    /// packets as known.
    /// </summary>
    private CSteamID m_guestID;
    private CSteamID m_userID;
    /// <summary>
    /// Both ready flags are toggled, not set, by HandlePlayerReady, so each ready message flips
    /// readiness on both machines.
    /// </summary>
    private bool m_selfReady;
    private bool m_otherReady;
    private uint m_appID;
    /// <summary>
    /// Achievements requested while the adapter is not valid or achievements are disabled wait here
    /// until PopQueuedAchievements retries them.
    /// </summary>
    private List<Achievements.Enum> m_achievementQueue;
    /// <summary>
    /// Holds only the seconds below one minute; whole minutes and hours move into the two counters
    /// below.
    /// </summary>
    private float m_fTotalInGameSeconds;
    private int m_ulMinsInGame;
    private int m_ulHoursInGame;
    public int m_iNumLobbies = 0;
    /// <summary>
    /// Set by OnInvite and cleared in LobbyEnteredImpl once the invited lobby's session data has
    /// been applied to the setup screen.
    /// </summary>
    private bool m_joiningFromInvite = false;


    public static MPAdapter GetInstance()
    {
        return s_MPAdapter;
    }

    public void Awake()
    {
        // A second instance, for example from a scene that also contains this object, is
        // destroyed, so the first instance and its state survive scene loads.
        if (s_MPAdapter)
        {
            Destroy(gameObject);
            return;
        }

        m_bIsValid = false;
        m_buildVersion = 0;
        m_bIsGameCreated = false;
        m_bIsHost = false;
        m_bAchievementsEnabled = true;
        m_bStatsReceived = false;
        m_bIsRankedGame = false;

        m_selfReady = false;
        m_otherReady = false;

        m_fTotalInGameSeconds = 0.0f;
        m_ulMinsInGame = 0;
        m_ulHoursInGame = 0;

        m_lobbyID = CSteamID.Nil;
        m_hostID = CSteamID.Nil;
        m_guestID = CSteamID.Nil;
        m_userID = CSteamID.Nil;

        m_appID = 0;
        m_achievementQueue = new List<Achievements.Enum>();
        m_bIsAchievementUnlocked = new bool[24];
        m_lobbyData = new LobbyData();

        s_MPAdapter = this;
        m_iNumLobbies = 0;
        m_joiningFromInvite = false;

        // Kept across scene loads because the lobby and peer-to-peer state must outlive the setup,
        // map and title scenes.
        DontDestroyOnLoad(gameObject);
        // Sets m_bIsValid and m_userID from NetWrapper. If this fails, Update skips all networking
        // and most calls below return defaults.
        Initialize();
    }

    void OnApplicationQuit()
    {
        // Leaves any lobby and shuts NetWrapper down before the process exits.
        Shutdown();
    }

    public bool IsValid()
    {
        return m_bIsValid;
    }

    public bool IsGameStarted()
    {
        return false;
    }

    public bool IsGameComplete()
    {
        return false;
    }

    public bool IsGameCreated()
    {
        return m_bIsGameCreated;
    }

    public bool IsHost()
    {
        return m_bIsHost;
    }

    public string GetPlayerName()
    {
        return NetWrapper.GetInstance().GetPersonaName();
    }

    public string GetOtherName()
    {
        // Looks up whichever peer GetOtherID picks for this role: the guest when hosting, the host
        // otherwise.
        return NetWrapper.GetInstance().GetFriendPersonaName(GetOtherID());
    }

    public string GetUserName()
    {
        return "";
    }

    public void SetHostID(CSteamID hostID)
    {
        m_hostID = hostID;
    }

    public CSteamID GetPlayerID()
    {       
        return m_userID;
    }

    public bool IsIDKnown(CSteamID netID)
    {
        // A peer is known only if it matches the stored host or guest. With both IDs Nil, every
        // sender is unknown, and HandleMessage drops everything except a join notice.
        return netID != CSteamID.Nil && (netID == m_hostID || netID == m_guestID);
    }

    public bool IsMultiplayer()
    {
        // True whenever a host ID is stored, including while a guest is still joining.
        return m_hostID != CSteamID.Nil;
    }

    public void SetLocalPlayerNetID(CSteamID userID)
    {
        m_userID = userID;        
    }

    public void SetLobbyID(CSteamID netIDLobby)
    {
        m_lobbyID = netIDLobby;
        // Keeps the lobby metadata helper pointed at the same lobby, so PushSessionData posts to
        // the current lobby.
        m_lobbyData.SetLobbyID(netIDLobby);
    }

    public CSteamID GetLobbyID()
    {
        return m_lobbyID;
    }

    public void PushSessionData(SessionData sessionData)
    {
        m_lobbyData.PostSessionData(sessionData);
    }

	public bool JoinGame( bool bRanked )
	{
        m_bIsRankedGame = bRanked;
        // Passes m_hostID to JoinLobby. OnInvite stores the invited lobby's ID there through
        // SetHostID before calling this, and LobbyEnteredImpl then replaces it with the real lobby
        // owner. The call only starts the join and returns true at once.
        NetWrapper.GetInstance().JoinLobby( m_hostID );
		return true;
	}

    public void QuitGame()
    {
        // Ends the peer-to-peer session with whichever player is the peer for this role, then
        // drops all lobby state.
        if (m_bIsHost)
        {
            NetWrapper.GetInstance().CloseP2PSessionWithUser(m_guestID);
        }
        else
        {
            NetWrapper.GetInstance().CloseP2PSessionWithUser(m_hostID);
        }

        ClearGameData();
        Game.g_game.SetGameInProgress(false);
    }

    public void ClearOpponentGameData()
    {
        // Only the guest side is reset, so a host keeps its lobby and can accept a new guest.
        NetWrapper.GetInstance().CloseP2PSessionWithUser(m_guestID);

        m_guestID = CSteamID.Nil;
        m_otherReady = false;

    }

    public void ClearGameData()
    {        
        // The lobby is left before its ID is cleared, because LeaveLobby needs the ID. m_userID is
        // kept, since it belongs to the local account rather than the game.
        NetWrapper.GetInstance().LeaveLobby(m_lobbyID);
        m_bIsGameCreated = false;
        m_bIsHost = false;
        m_selfReady = false;
        m_otherReady = false;
        m_lobbyID = CSteamID.Nil;
        m_hostID = CSteamID.Nil;
        m_guestID = CSteamID.Nil;

        // Removes the guest candidate data kept by DataManager along with the lobby state.
        DataManager.RemoveGuestCandidates();
    }

    public bool CreateGame(bool bRanked)
    {
        // Only starts lobby creation. The created flag, host role and host ID are set later in
        // LobbyCreatedImpl when the result arrives. Returns false without a request when
        // NetWrapper failed to initialize.
        if (m_bIsValid)
        {
            m_bIsRankedGame = bRanked;
            // The lobby takes two players: one host and one guest.
            int maxPlayers = 2;
            NetWrapper.GetInstance().CreateLobby(maxPlayers, bRanked);
            
            return true;
        }
        return false;
    }

    public bool RetrieveStoredUserCreds()
    {
        return false;
    }

    public void SendChatMsg( char[] msg, int length)
    {        
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        // The chat text is encoded, stamped with the local sender and sent to both the peer and
        // the local player, so the local echo goes through the same receive path.
        MessageTranscoder.EncodeChat(ref messageBlockHolder, msg, length);

        CSteamID other = GetOtherID();
        CSteamID self = GetPlayerID();
        messageBlockHolder.sender = self;
        NetWrapper.GetInstance().SendP2PPacket( other, messageBlockHolder.messageBlock, messageBlockHolder.messageLength );
        NetWrapper.GetInstance().SendP2PPacket(self, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }


    public CSteamID GetOtherID()
    {
        if (m_bIsHost)
        {
            return m_guestID;
        }
        return m_hostID;
    }

    /*
        //	Desc:	Game Lobby Chat
    */
    public void SendLobbyChatMsg(char[] msg, int length)
    {
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        // Same path as SendChatMsg, but encoded as a lobby chat message so the receiver routes it
        // to HandleLobbyChat.
        MessageTranscoder.EncodeLobbyChat(ref messageBlockHolder, msg, length);

        CSteamID other = GetOtherID();
        CSteamID self = GetPlayerID();
        messageBlockHolder.sender = self;
        NetWrapper.GetInstance().SendP2PPacket(other, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
        NetWrapper.GetInstance().SendP2PPacket(self, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    /// <summary>
    /// Sends a message that carries only its type to both players. The local copy is what applies
    /// the effect on this machine, as with the ready toggle and the host's own kick handling.
    /// </summary>
    public void BroadcastSimpleMessage(MultiplayerMsgIDs messageID)
    {
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, messageID);

        CSteamID other = GetOtherID();
        CSteamID self = GetPlayerID();
        messageBlockHolder.sender = self;
        NetWrapper.GetInstance().SendP2PPacket(self, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
        NetWrapper.GetInstance().SendP2PPacket(other, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void SendPlayerReady()
    {
        BroadcastSimpleMessage(MultiplayerMsgIDs.MP_MSG_PLAYER_READY);
    }

    public void SendStartGame()
    {
        BroadcastSimpleMessage(MultiplayerMsgIDs.MP_MSG_START_GAME);
    }

    public void Invite()
    {
        NetWrapper.GetInstance().Invite();
    }
    public void OnInvite(CSteamID lobbyID)
    {
        //load up game setup screen
        m_joiningFromInvite = true;

        // Leave only sends a left message. The lobby ID is cleared later, when this player's own
        // echo reaches OnPlayerLeft and QuitGame calls ClearGameData.
        if (GetLobbyID().IsValid())
            Leave(false);

        // Resets setup data before the join, so the values received from the new host are not
        // mixed with earlier settings.
        Game.g_setupData = new GameSetupData();

        // The join waits until this player's own copy of the leave has quit the lobby it held.
        Game.g_game.DelayFunctionUntil(() => { SetHostID(lobbyID); JoinGame(false); }, () => !GetLobbyID().IsValid());

        // The setup scene is loaded only when it is not already open, so a player already on the
        // setup screen keeps that scene and its windows.
        if (!Helpers.IsSceneLoaded("NewGameScene"))
        {
            SceneManager.LoadScene("NewGameScene");
        }
    }



    public void Kick()
    {
        // Broadcast to both players. On the host, its own echo resets the guest slot; on the
        // guest, the same message ends the session.
        BroadcastSimpleMessage(MultiplayerMsgIDs.MP_MSG_PLAYER_KICKED);
    }

    public void Leave( bool bWasKicked )
    {
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        // The message carries the left type followed by the kicked flag, which HandlePlayerLeft
        // reads back in that order.
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_PLAYER_LEFT);
        
        bool wasKicked = bWasKicked;
        MessageTranscoder.EncodeBool(ref messageBlockHolder, wasKicked);

        CSteamID other = GetOtherID();
        CSteamID self = GetPlayerID();
        messageBlockHolder.sender = self;
        NetWrapper.GetInstance().SendP2PPacket(self, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
        NetWrapper.GetInstance().SendP2PPacket(other, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void OnPlayerLeft( CSteamID playerID, bool bWasKicked )
    {
        // Ignores leave messages from players other than the stored host and guest, such as late
        // packets after ClearGameData has reset the IDs.
        if (!IsIDKnown(playerID))
        {
            return;
        }

        // The leaver is either the peer or the local player, whose own echoed leave arrives here.
        // Only a host whose guest left keeps the lobby.
        if (IsHost())
        {
            if (playerID == GetOtherID())
            {

                // The guest dropped out: report the opponent's disconnect, free the guest slot and
                // reopen the lobby if its window is showing.
                Game.g_game.OnDisconnect((int)Player.PlayerID.HUMAN_OPPONENT, (int)EventLogger.LOG.OPPONENT_QUIT);
                ClearOpponentGameData();
                if (LobbyWnd.IsVisible())
                {
                    ShowLobby();
                }
            }
            else
            {
                // The host's own leave: hide the lobby so nobody joins it, then quit.
                HideLobby();
                Game.g_game.OnDisconnect(World.g_World.GetCurrentPlayerID(), (int)EventLogger.LOG.OPPONENT_QUIT);
                QuitGame();
            }
        }
        else
        {
            // On the guest side, either case, the host leaving or the guest's own echo, ends the
            // session.
            if (playerID == GetOtherID())
            {
                Game.g_game.OnDisconnect((int)Player.PlayerID.PLAYER, (int)EventLogger.LOG.OPPONENT_QUIT);
                QuitGame();
            }
            else
            {
                Game.g_game.OnDisconnect(World.g_World.GetCurrentPlayerID(), (int)EventLogger.LOG.OPPONENT_QUIT);
                QuitGame();
            }
        }        
    }

    public CSteamID GetLobbyByIndex(int i)
    {
        return NetWrapper.GetInstance().GetLobbyByIndex(i);
    }

    public void ShowLobby()
    {
        NetWrapper netWrapper = NetWrapper.GetInstance();
        // Makes the lobby public and joinable again, so it appears in other players' lobby lists.
        netWrapper.SetLobbyType(m_lobbyID, LobbyType.Enum.Public);
        netWrapper.SetLobbyJoinable(m_lobbyID, true);        
    }

    public void HideLobby()
    {
        NetWrapper netWrapper = NetWrapper.GetInstance();
        // Makes the lobby invisible and closed to joins, for example once a guest has joined.
        netWrapper.SetLobbyType(m_lobbyID, LobbyType.Enum.Invisible);
        netWrapper.SetLobbyJoinable(m_lobbyID, false);
    }

    public void UpdateServerList()
    {        
        NetWrapper.GetInstance().RequestLobbyList();        
    }

    /// <summary>
    /// Starts the second step of the lobby search. The failure flag is not checked, and the count
    /// is passed on to precache each lobby's data.
    /// </summary>
    public void LobbyListReturned(uint numLobbiesMatching, bool failure)
    {
        NetWrapper.GetInstance().PrecacheLobbyData(numLobbiesMatching);        
    }


    public void LobbyDataPrecached(uint numLobbiesMatching)
    {
        // Each lobby index from 0 to the count minus 1 is read back through NetWrapper and turned
        // into a SessionData from the lobby's metadata. A count of 0 leaves an empty list.
        m_iNumLobbies = (int)numLobbiesMatching;
        availableLobbies = new List<SessionData>();

        for (int lobby = 0; lobby < m_iNumLobbies; lobby++)
        {
            CSteamID lobbyID = GetInstance().GetLobbyByIndex(lobby);
            LobbyData lobbyData = new LobbyData(lobbyID);
            SessionData sessionData = new SessionData();
            lobbyData.PatchSessionData(ref sessionData);
            availableLobbies.Add(sessionData);
        }
        // The list is pushed to the selection window only while it is visible; otherwise it is
        // just stored.
        if (LobbySelectionWnd.IsVisible())
        {
            LobbySelectionWnd.g_lobbySelectionWnd.PopulateLobbies(availableLobbies);            
        }
    }

    public bool SendGenericData(byte[] pbyData, int ulChannel = 0, bool bEcho=false)
    {        
        // Sends to the local player and to the peer, skipping whichever ID is Nil. The result is
        // true in every case.
        CSteamID myID = GetPlayerID();
        if( myID != CSteamID.Nil )
        {            
            NetWrapper.GetInstance().SendP2PPacket(myID, pbyData, (uint)(pbyData.Length));
        }

        CSteamID otherID = GetOtherID();
        if (otherID != CSteamID.Nil)
        {            
            NetWrapper.GetInstance().SendP2PPacket(otherID, pbyData, (uint)(pbyData.Length));
        }
        return true;
    }

    public void SetName(string name)
    {
    }

    public void SetGameVersion(string gameVersion)
    {
    }

    //Auto accept p2p connections
    public void OnP2PSessionRequest(CSteamID remoteID)
    {
        // Accepts every incoming session request; HandleMessage filters unknown senders
        // afterwards.
        NetWrapper.GetInstance().AcceptP2PSessionWithUser(remoteID);
    }

    public bool Initialize()
    {
        CSteamID netID = CSteamID.Nil;
        bool hasAdditionalMods = true;
        // NetWrapper fills in the valid flag, app ID and local user ID through the ref arguments.
        NetWrapper.GetInstance().Initialize(ref m_bIsValid, ref m_appID, ref netID, ref hasAdditionalMods);
        m_userID = netID;

        return m_bIsValid;
    }

    public uint GetAppID()
    {
        return m_appID;
    }

    public void Shutdown()
    {
        // Runs its steps only while NetWrapper is not already shut down. It sends a leave, drops
        // lobby state, then shuts NetWrapper down and clears m_bIsValid through the ref argument.
        if (!NetWrapper.GetInstance().IsShutdown())
        {
            Leave(false);
            QuitGame();
            NetWrapper.GetInstance().Shutdown( ref m_bIsValid );
        }
    }

    public void Update()
    {
        float elapsedTime = Time.deltaTime;

        // The order matters: NetWrapper is pumped first, so packets and callbacks received this
        // frame are handled in the same frame.
        if (m_bIsValid)
        {
            NetTimeslice();
            RecvGameplayData(elapsedTime);
            UpdateTimeInGame(elapsedTime);
        }
    }

    public void NetTimeslice()
    {
        NetWrapper.GetInstance().NetTimeslice();
    }

    //set other player's game setup info
    public void SendNewGameData()
    {        
        // Only the host sends this, after a guest joins, and only to the guest ID. It carries the
        // whole game setup structure.
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_NEW_GAME_DATA);
        MessageTranscoder.EncodeNewGameSetupStruct(ref messageBlockHolder, Game.g_setupData);
        //send setup struct to guest
        NetWrapper.GetInstance().SendP2PPacket(m_guestID, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void SendCandidateInfo()
    {
        // Slot 0 is the host's player settings. The receiver shows them as host info in
        // HandleNewGamePlayerData.
        Game.g_game.SendCandidate(0);

        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_NEW_GAME_PLAYER_DATA);
        
        int playerID = 0;
        MessageTranscoder.EncodeInt(ref messageBlockHolder, playerID);
        MessageTranscoder.EncodePlayerSettingsStruct(ref messageBlockHolder, Game.g_setupData.playerSettings[playerID]);

        NetWrapper.GetInstance().SendP2PPacket(GetOtherID(), messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void SendOpponentInfo()
    {
        // Same as SendCandidateInfo but for slot 1, which the receiver shows as guest info.
        Game.g_game.SendCandidate(1);

        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_NEW_GAME_PLAYER_DATA);
        
        int playerID = 1;
        MessageTranscoder.EncodeInt(ref messageBlockHolder, playerID);
        MessageTranscoder.EncodePlayerSettingsStruct(ref messageBlockHolder, Game.g_setupData.playerSettings[playerID]);

        NetWrapper.GetInstance().SendP2PPacket(GetOtherID(), messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void SendTachyonID()
    {
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_TACHYON_ID);
                
        NetWrapper.GetInstance().SendP2PPacket(GetOtherID(), messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void HandleJoinedGame(MessageBlockHolder messageBlockHolder)
    {        
        // Runs on the host only. HandleMessage has already checked that it is hosting and has no
        // guest. The guest ID comes from the message, so later packets from that guest pass
        // IsIDKnown.
        MessageTranscoder.DecodeNotifyHostOfJoin(messageBlockHolder, ref m_guestID);
        Game.g_game.OnConnection();
        // The setup data is sent before the host's player settings, and the lobby is then hidden
        // so no second guest can join.
        SendNewGameData();
        SendCandidateInfo();        
        HideLobby();
    }

    public void HandleLobbyChat(MessageBlockHolder messageBlockHolder)
    {
        char[] msg = new char[0];
        int length = 0;
        MessageTranscoder.DecodeLobbyChat(messageBlockHolder, ref msg, length);
    }

    public void HandleChat(MessageBlockHolder messageBlockHolder)
    {
        char[] msg = new char[0];
        int length = 0;
        MessageTranscoder.DecodeLobbyChat(messageBlockHolder, ref msg, length);
    }

    public void HandleNewGameData(MessageBlockHolder messageBlockHolder)
    {
        GameSetupData newGameData = new GameSetupData();
        MessageTranscoder.DecodeNewGameSetupStruct(messageBlockHolder, ref newGameData);

        // Keeps the local player settings, because the host sends those separately, and takes
        // every other field from the host.
        PlayerSettings[] tempSettings = Game.g_setupData.playerSettings;
        Game.g_setupData = newGameData;
        Game.g_setupData.playerSettings = tempSettings;

        if (LobbyWnd.g_lobbyWnd)
        {
            LobbyWnd.g_lobbyWnd.FillOutWorldSettings(Game.g_setupData);            
        }     
        

    }

    public void HandleNewGamePlayerData(MessageBlockHolder messageBlockHolder)
    {
        int whichPlayer = 0;
        MessageTranscoder.DecodeInt(messageBlockHolder, ref whichPlayer);

        PlayerSettings[] playerSettings = Game.g_setupData.playerSettings;
        // Drops the message when the decoded index is outside the settings array. For example, an
        // index of 2 with two slots is ignored.
        if (playerSettings == null || whichPlayer < 0 || whichPlayer >= playerSettings.Length)
        {
            return;
        }

        MessageTranscoder.DecodePlayerSettingsStruct(messageBlockHolder, ref Game.g_setupData.playerSettings[whichPlayer]);

        if (LobbyWnd.g_lobbyWnd)
        {
            if (whichPlayer == 0)
            {                
                LobbyWnd.g_lobbyWnd.FillOutHostInfo(Game.g_setupData.playerSettings[whichPlayer]);
            }
            else
            {                
                LobbyWnd.g_lobbyWnd.FillOutGuestInfo(Game.g_setupData.playerSettings[whichPlayer]);
            }
        }
    }

    public void HandlePlayerReady(MessageBlockHolder messageBlockHolder)
    {
        // The sender decides which flag flips. A player's own echoed ready message toggles
        // m_selfReady, and the peer's toggles m_otherReady.
        CSteamID playerID = messageBlockHolder.sender;
        if (playerID == GetPlayerID())
        {
            m_selfReady = !m_selfReady;
        }
        else if (playerID == GetOtherID())
        {
            m_otherReady = !m_otherReady;
        }
        if (LobbyWnd.g_lobbyWnd != null)
        {
            LobbyWnd.g_lobbyWnd.UpdateReadyStatus();
        }

    }

    public void HandleStartGame(MessageBlockHolder messageBlockHolder)
    {
        
        // The scene loads at the end of the frame, so StartGame is held back until the map object
        // exists.
        SceneManager.LoadScene("MapScene");
        
        Game.g_game.DelayFunctionUntil(Game.g_game.StartGame, () => CMap.g_CMap != null);
    }

    public bool IsHostReady()
    {
        if (IsHost())
        {
            // The host's readiness is the local flag when hosting and the peer's flag when joined.
            // IsGuestReady mirrors this.
            return m_selfReady;
        }
        else
        {
            return m_otherReady;
        }

    }

    public bool IsGuestReady()
    {
        if (IsHost())
        {
            return m_otherReady;
        }
        else
        {
            return m_selfReady;
        }
    }

    public bool IsSelfReady()
    {
        return m_selfReady;
    }

    public bool IsOtherReady()
    {
        return m_otherReady;
    }

    public bool IsOtherConnected()
    {
        if (IsHost())
        {
            return m_guestID != CSteamID.Nil;
        }
        return m_hostID != CSteamID.Nil;
    }

    public bool IsGuestConnected()
    {
        return m_guestID != CSteamID.Nil;
    }

    public bool IsHostConnected()
    {
        return m_hostID != CSteamID.Nil;
    }

    public bool BothPlayersReady()
    {
        return m_selfReady && m_otherReady;
    }

    public void HandlePlayerKicked(MessageBlockHolder messageBlockHolder)
    {        
        // On the host this runs from its own echoed kick: it clears the guest's settings slot and
        // display, frees the guest slot and reopens the lobby.
        if (IsHost())
        {

            Game.g_setupData.playerSettings[(int)Player.PlayerID.HUMAN_OPPONENT] = new PlayerSettings();
            if (LobbyWnd.IsVisible())
            {
                LobbyWnd.g_lobbyWnd.FillOutGuestInfo(Game.g_setupData.playerSettings[(int)Player.PlayerID.HUMAN_OPPONENT]);                
            }

            ClearOpponentGameData();
            ShowLobby();
        }
        else
        {
            // On the guest: leave the lobby, log the kick, tell the player, and drop all session
            // state.
            NetWrapper.GetInstance().LeaveLobby(m_lobbyID);
            Game.g_game.OnDisconnect( World.g_World.GetCurrentPlayerID(), (int)EventLogger.LOG.YOU_GOT_KICKED);
            PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo()
            {
                title = Localization.GetString("GameSetupWnd", "Sorry"),
                message = Localization.GetString("GameSetupWnd", "PlayerKicked")
            });
            QuitGame();

            // Switches the setup screen back to lobby selection only when the lobby window was
            // showing.
            if(LobbyWnd.IsVisible() && NewGameScreenController.g_newGameSetup!=null)
                NewGameScreenController.g_newGameSetup.ChangeSelectionModeToLobbySelection();
        }
    }

    public void HandlePlayerLeft(MessageBlockHolder messageBlockHolder)
    {
        bool wasKicked = false;
        MessageTranscoder.DecodeBool(messageBlockHolder, ref wasKicked);
        OnPlayerLeft(messageBlockHolder.sender, wasKicked);
    }
    

    public void HandleMessage(MessageBlockHolder messageBlockHolder)
    {
        MultiplayerMsgIDs messageType = MessageTranscoder.GetMessageType(messageBlockHolder);

        // Packets pass only from the stored host or guest, including the player's own echoes. The
        // one exception is the join notice, which a new guest sends before its ID is known.
        bool isMsgFromOpponent = false;
        if (IsIDKnown(messageBlockHolder.sender))
        {
            isMsgFromOpponent = true;
        }

        if (!isMsgFromOpponent && messageType != MultiplayerMsgIDs.MP_MSG_JOINED_GAME_DATA)
        {
            return;
        }

        // A join notice is taken only by a host with no guest, so a second join attempt or a join
        // notice reaching a guest is ignored.
        if (messageType == MultiplayerMsgIDs.MP_MSG_JOINED_GAME_DATA && (!IsHost() || IsGuestConnected()))
        {
            return;
        }

        switch (messageType)
        {
            case MultiplayerMsgIDs.MP_MSG_JOINED_GAME_DATA:
                {
                    HandleJoinedGame(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_LOBBY_CHAT_MSG:
                {
                    HandleLobbyChat(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_GAME_CHAT:
                {
                    HandleChat(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_NEW_GAME_DATA:
                {
                    HandleNewGameData(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_NEW_GAME_PLAYER_DATA:
                {
                    HandleNewGamePlayerData(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_PLAYER_READY:
                {
                    HandlePlayerReady(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_START_GAME:
                {
                    HandleStartGame(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_PLAYER_KICKED:
                {
                    HandlePlayerKicked(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_PLAYER_LEFT:
                {
                    HandlePlayerLeft(messageBlockHolder);
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_PLAYER_QUIT:
                {
                    break;
                }
            case MultiplayerMsgIDs.MP_MSG_TACHYON_ID:
                {                    
                    break;
                }
        }
        
        // Message types at or above the attack value are also passed to the game as gameplay
        // messages, after the switch.
        if(messageType >= MultiplayerMsgIDs.MP_MSG_ATTACK_AD)
        { 
            Game.g_game.OnGameMessage(PMMessages.PM_MSG_START, messageBlockHolder.messageBlock);
        }
    }
   
    public void RecvGameplayData( float elapsedTime )
	{
        uint packetSize = 0;
        NetWrapper netWrapper = NetWrapper.GetInstance();
        // Reads every queued packet this frame, each into a buffer sized to that packet, until
        // none remain or a start message has been handled.
        while (netWrapper.IsP2PPacketAvailable(ref packetSize))
        {
            MessageBlockHolder messageBlockHolder = new MessageBlockHolder(packetSize);
            if (netWrapper.ReadP2PPacket(ref messageBlockHolder.messageBlock, packetSize, ref messageBlockHolder.messageLength, ref messageBlockHolder.sender))
            {                
                HandleMessage(messageBlockHolder);
                // What follows the start needs the map scene, which loads at the end of this frame.
                messageBlockHolder.messagePos = 0;
                if (MessageTranscoder.GetMessageType(messageBlockHolder) == MultiplayerMsgIDs.MP_MSG_START_GAME)
                    break;
            }
        }
    }

    public void RequestEncryptedAppTicket()
    {
        if (m_bIsValid)
        {
            NetWrapper.GetInstance().RequestEncryptedAppTicket();
        }
    }

    public void OnRequestEncryptedAppTicketSuccess()
    {
    }

    public void OnRequestEncryptedAppTicketFailure()
    {
    }


    /// <summary>
    /// When not valid, the ticket length is set to 0 and false is returned, so callers never read
    /// an unset length.
    /// </summary>
    private bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
    {
        if (m_bIsValid)
        {            
            return NetWrapper.GetInstance().GetEncryptedAppTicket(pTicket, cbMaxTicket, out pcbTicket);
        }
        else
        {
            pcbTicket = 0;
            return false;
        }
    }

    public ulong GetNetID_uint64()
    {
        if (m_bIsValid)
        {
            return NetWrapper.GetInstance().GetNetID_uint64();
        }
        else
        {
            return 0;
        }
    }

    public void UpdateTimeInGame(float fElapsedSeconds)
    {
        // Example: 59.5 stored seconds plus 0.7 gives 60.2. The stored seconds become (int)60.2 %
        // 60 = 0, and one minute is added; if that brings the minutes from 59 to 60, hours go up
        // by 1 and minutes reset to 0.
        float fNewTotalSeconds = m_fTotalInGameSeconds + fElapsedSeconds;
        if (fNewTotalSeconds >= 60.0f)
        {
            m_fTotalInGameSeconds = (int)fNewTotalSeconds % 60;
            int ulTotalMins = m_ulMinsInGame + (int)(fNewTotalSeconds / 60.0f);
            if (ulTotalMins >= 60)
            {
                m_ulHoursInGame += ulTotalMins / 60;
                m_ulMinsInGame = ulTotalMins % 60;
                // The hour stat is written only when a whole hour rolls over, while the minute
                // stat is written every minute.
                if (m_bStatsReceived)
                {
                    SetStat(NetStats.Enum.HOURS_PLAYED, m_ulHoursInGame);
                }
            }
            else
            {
                m_ulMinsInGame = ulTotalMins;
            }

            if (m_bStatsReceived)
            {
                SetStat(NetStats.Enum.MINS_PLAYED, m_ulMinsInGame);
            }
        }
        else
        {
            m_fTotalInGameSeconds = fNewTotalSeconds;
        }


        // Checked every frame once stats are loaded. Repeat calls are cheap because
        // UnlockAchievement skips achievements already marked unlocked.
        if (m_bStatsReceived)
        {
            if (m_ulHoursInGame >= 20)
            {
                UnlockAchievement(Achievements.Enum.PLAY_20_HOURS);
            }
            if (m_ulHoursInGame >= 10)
            {
                UnlockAchievement(Achievements.Enum.PLAY_10_HOURS);
            }
            if (m_ulHoursInGame >= 5)
            {
                UnlockAchievement(Achievements.Enum.PLAY_5_HOURS);
            }
        }
    }
    public void GetTimeInGame(ref int ulHours_out, ref int ulMins_out)
    {
        ulHours_out = m_ulHoursInGame;
        ulMins_out = m_ulMinsInGame;
    }

    // Accomplishments!
    public void UnlockAchievement( Achievements.Enum eAchievement )
    {
        // Values outside 0 to 23 are ignored, so the unlocked array is never indexed out of range.
        if (eAchievement >= 0 && (int)eAchievement < 24)
        {
            if (m_bIsValid && m_bAchievementsEnabled)
            {
                // Each achievement is sent to NetWrapper once; later requests only see the local
                // flag.
                if (!m_bIsAchievementUnlocked[(int)eAchievement])
                {
                    m_bIsAchievementUnlocked[(int)eAchievement] = true;
                    NetWrapper.GetInstance().UnlockAchievement(eAchievement);
                }
            }
            else
            {
                // The same achievement can be queued more than once; repeats are skipped when the
                // queue is drained, because the first unlock sets the flag.
                m_achievementQueue.Add(eAchievement);
            }
        }
    }

    public bool IsAchievementUnlocked(Achievements.Enum eAchievement)
    {
        return (eAchievement >= 0) && ((int)eAchievement < 24) && (m_bIsAchievementUnlocked[(int)eAchievement]);
    }

    public void ClearAchievement(Achievements.Enum eAchievement)
    {
        if (eAchievement >= 0 && (int)eAchievement < 24)
        {
            m_bIsAchievementUnlocked[(int)eAchievement] = false;
            NetWrapper.GetInstance().ClearAchievement(eAchievement);
        }
    }

    public void ClearAllAchievements()
    {
        for (int i = 0; i < 24; ++i)
        {
            m_bIsAchievementUnlocked[i] = false;
        }
        NetWrapper.GetInstance().ClearAllAchievements();        
    }

    public void SetAchievementsEnabled(bool bEnabled)
    {
        m_bAchievementsEnabled = bEnabled;
        // Turning achievements back on retries everything queued while they were off.
        if (m_bAchievementsEnabled)
        {
            PopQueuedAchievements();
        }
    }

    public void PopQueuedAchievements()
    {
        // The queue is copied and cleared before the loop, because UnlockAchievement adds to
        // m_achievementQueue again when the adapter is still not valid; adding to the list being
        // enumerated would throw.
        List<Achievements.Enum> pending = new List<Achievements.Enum>(m_achievementQueue);
        m_achievementQueue.Clear();
        foreach (Achievements.Enum eAchievement in pending)
        {
            UnlockAchievement(eAchievement);
        }
    }

    #region Statistics

    public void OnUserStatsReceived()
    {
        // The flag must be set before the reads below, because GetStat returns 0 unless stats have
        // been received.
        m_bStatsReceived = true;
        m_ulHoursInGame = MPAdapter.GetInstance().GetStat(NetStats.Enum.HOURS_PLAYED);
        m_ulMinsInGame = MPAdapter.GetInstance().GetStat(NetStats.Enum.MINS_PLAYED);
        // Seconds restart at 0, because the stored stats hold only whole hours and minutes.
        m_fTotalInGameSeconds = 0.0f;

        for (int i = 0; i < 24; ++i)
        {
            m_bIsAchievementUnlocked[i] = NetWrapper.GetInstance().IsAchievementUnlocked((Achievements.Enum)i);                
        }
    }

    public int GetStat(NetStats.Enum eStatID)
    {
        // Returns 0 when NetWrapper is not valid or stats have not arrived yet, so callers cannot
        // tell that case from a real 0.
        if (m_bIsValid && m_bStatsReceived)
        {
            return NetWrapper.GetInstance().GetStat(eStatID);
        }
        return 0;
    }

    public void SetStat(NetStats.Enum eStatID, int nNewValue)
    {
        if (m_bIsValid && m_bStatsReceived)
            NetWrapper.GetInstance().SetStat(eStatID, nNewValue);
    }

    public void IncrementStat(NetStats.Enum eStatID, int iAmount)
    {
        if (m_bIsValid && m_bStatsReceived)
        {
            int newVal = NetWrapper.GetInstance().IncrementStat(eStatID, iAmount);
            // The incremented value decides the unlocks. For example, wins reaching 12 request
            // WIN_5 and WIN_10, and every later call at 12 or more requests them again.
            if (eStatID == NetStats.Enum.ATTACKADS)
            {
                if (newVal >= 100)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.ATTACKOPPONENT_100_TIMES);
                }
            }
            else if (eStatID == NetStats.Enum.WINS)
            {
                if (newVal >= 5)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.WIN_5);
                }
                if (newVal >= 10)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.WIN_10);
                }
                if (newVal >= 20)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.WIN_20);
                }
            }
            else if (eStatID == NetStats.Enum.HOURS_PLAYED)
            {
                if (newVal >= 5)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.PLAY_5_HOURS);
                }
                if (newVal >= 10)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.PLAY_10_HOURS);
                }
                if (newVal >= 20)
                {
                    NetWrapper.GetInstance().UnlockAchievement(Achievements.Enum.PLAY_20_HOURS);
                }
            }
        }
    }

    #endregion

    public void OpenUrl( string pchURL)
    {
        // Opens the overlay web page only when NetWrapper initialized.
        if (m_bIsValid)
        {
            NetWrapper.GetInstance().ActivateGameOverlayToWebPage(pchURL);
        }
    }

    //steam server time
    public int GetServerTimeYear()
    {
        // These server date getters return 0 when NetWrapper is not valid.
        if (m_bIsValid)
            return NetWrapper.GetInstance().GetServerTimeYear();
        return 0;
    }

    public int GetServerTimeMonth()
    {
        if (m_bIsValid)
            return NetWrapper.GetInstance().GetServerTimeMonth();
        return 0;
    }

    public int GetServerTimeDay()
    {
        if (m_bIsValid)
            return NetWrapper.GetInstance().GetServerTimeDay();
        return 0;
    }
    public void SetBuildVersion( int verID )
    {
        m_buildVersion = verID;
    }

    public int GetBuildVersion()
    {        
        return 0;
    }


    public string GetStatStringFromStatID(int ulStatID)
    {
        return "A string?";
    }


    public void LobbyCreatedImpl(CSteamID netIDLobby, bool success)
    {
        // A failed creation changes nothing, and the player stays out of a lobby.
        if (success)
        {
            m_bIsGameCreated = true;
            m_bIsHost = true;
            Game.g_game.SetGameMode((int)Game.MODE.MULTIPLAYER_HOST);
            SetLobbyID(netIDLobby);
            //set host id
            m_hostID = NetWrapper.GetInstance().GetLobbyOwner(m_lobbyID);
            bool isRanked = m_bIsRankedGame;            


            LobbyWnd.g_lobbyWnd.Initialize();
            LobbyWnd.g_lobbyWnd.FillOutData(Game.g_setupData);
            // Posts the current setup as lobby metadata, which LobbyDataPrecached reads back on
            // other players' lobby lists.
            m_lobbyData.PostSessionData(new SessionData(Game.g_setupData));
        }
    }

    public void NotifyHostOfJoin()
    {
        MessageBlockHolder messageBlockHolder = new MessageBlockHolder();
        MessageTranscoder.EncodeNotifyHostOfJoin(ref messageBlockHolder);

        // Sent only to the host. Its ID is not yet known there as a guest, which is why
        // HandleMessage lets this message type through.
        NetWrapper.GetInstance().SendP2PPacket(m_hostID, messageBlockHolder.messageBlock, messageBlockHolder.messageLength);
    }

    public void LobbyEnteredImpl( CSteamID netIDLobby, bool failure )
    {
        if (!failure)
        {
            SetLobbyID(netIDLobby);
            //set host id
            m_bIsHost = false;
            // The host ID is replaced with the actual lobby owner; for an invite it held the lobby
            // ID until now.
            m_hostID = NetWrapper.GetInstance().GetLobbyOwner(m_lobbyID);
            // The guest records its own ID as the guest, so IsGuestReady, IsIDKnown and the echo
            // checks treat the local player as the guest.
            m_guestID = m_userID;            
            NotifyHostOfJoin();
            Game.g_game.OnConnection();
            if (m_joiningFromInvite)
            {
                LobbyData lobbyData = new LobbyData(m_lobbyID);
                SessionData sessionData = new SessionData();
                lobbyData.PatchSessionData(ref sessionData);
                // When joining from an invite, the invited lobby's metadata is read and its party
                // value applied to the setup screen before the common join handling.
                NewGameScreenController.g_newGameSetup.OnClickJoinGame(sessionData.iParty);
                m_joiningFromInvite = false;
            }
            NewGameScreenController.g_newGameSetup.OnJoinGame();
        }

        if (failure)
        {

            PopupManager.UnhidePopup_MessageBox(new MessageBox.MessageBoxInfo()
            {
                title = Localization.GetString("Errors", "Error"),
                message = Localization.GetString("Errors", "MultiplayerNoResponse"),
                isYesNo = false,
                callback = (bool isYes) =>
                {
                    // When the popup closes, the stored host ID is cleared, the lobby is left and
                    // the title scene is loaded.
                    SetHostID(CSteamID.Nil);
                    NetWrapper.GetInstance().LeaveLobby(netIDLobby);
                    SceneManager.LoadScene("TitleScene");
                }
            });

        }


    }


}
