/*
 * Implements NetWrapper using Steamworks. One persistent instance, registered with NetWrapper in
 * Awake, handles startup, P2P packets, lobbies, stats, achievements, the overlay, server time and
 * DLC checks. Asynchronous requests (lobby create, join and list, and the app ticket) are bound to
 * CallResult fields. These results and the Callback handlers fire only when NetTimeslice runs
 * RunCallbacks, and their handlers pass results on to MPAdapter. Most methods first check
 * SteamManager.Initialized and return false, 0, Nil or "" if it is not set. Closing a P2P session
 * is delayed by a coroutine, and sessions still waiting in that list are closed by Shutdown.
 */
using UnityEngine;
using System.Collections.Generic;

// Any steam-specific implementation should be in the SteamWrapper
// Make sure you use the proper defines for STEAM only code
public class SteamWrapper : NetWrapper
{
    /// <summary>
    /// Set at the end of the first Awake; any later instance destroys its own GameObject in its
    /// Awake.
    /// </summary>
    private static SteamWrapper s_Instance;

    /// <summary>
    /// Each CallResult holds one pending call handle at a time; Set binds the handle to the handler
    /// that receives its result.
    /// </summary>
    private Steamworks.CallResult<Steamworks.LobbyCreated_t>					m_SteamCallResultLobbyCreated;
    private Steamworks.CallResult<Steamworks.LobbyEnter_t>						m_SteamCallResultLobbyEntered;
    private Steamworks.CallResult<Steamworks.LobbyMatchList_t>					m_SteamCallResultLobbyList;
    private Steamworks.CallResult<Steamworks.EncryptedAppTicketResponse_t>		m_SteamCallResultEncryptedAppTicket;

    /// <summary>
    /// The Callback objects are created in Awake and kept in fields, so their handlers stay
    /// registered for the life of this object.
    /// </summary>
    private Steamworks.Callback<Steamworks.P2PSessionRequest_t>					m_callbackSessionRequest;
    private Steamworks.Callback<Steamworks.P2PSessionConnectFail_t>				m_callbackSessionFail;
    private Steamworks.Callback<Steamworks.GameLobbyJoinRequested_t>			m_callbackGameLobbyJoinRequested;
	private Steamworks.Callback<Steamworks.UserStatsReceived_t>					m_callbackUserStatsReceived;
	private Steamworks.Callback<Steamworks.UserStatsStored_t>					m_callbackUserStatsStored;
	private Steamworks.Callback<Steamworks.LobbyInvite_t>						m_callbackLobbyInvite;

	/// <summary>
	/// Filled once in Initialize with the local user's medium avatar as RGBA bytes; they stay null
	/// and 0 if Initialize does not succeed.
	/// </summary>
	private byte[] m_avatarDestBuffer;
	private uint   m_avatarDestBufferSize;
	private uint   m_avatarHeight;
	private uint   m_avatarWidth;

    // only close one connection per frame, in case we throw off the collection being iterated
    // this is a list because the frame we call close session we can sometimes still get p2p page callbacks
    // and we don't want to recreate a session because of that
    private List<Steamworks.CSteamID> connectionsToClose;

    public void Awake()
    {
        // UnityEngine.Object converts to bool, so this is true while an earlier instance exists
        // and has not been destroyed.
        if (s_Instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        m_SteamCallResultLobbyCreated = new Steamworks.CallResult<Steamworks.LobbyCreated_t>();
        m_SteamCallResultLobbyEntered = new Steamworks.CallResult<Steamworks.LobbyEnter_t>();
        m_SteamCallResultLobbyList = new Steamworks.CallResult<Steamworks.LobbyMatchList_t>();
        m_SteamCallResultEncryptedAppTicket = new Steamworks.CallResult<Steamworks.EncryptedAppTicketResponse_t>();

        m_callbackSessionRequest = new Steamworks.Callback<Steamworks.P2PSessionRequest_t>(OnP2PSessionRequest);
        m_callbackSessionFail = new Steamworks.Callback<Steamworks.P2PSessionConnectFail_t>(OnP2PSessionConnectFail);
        m_callbackGameLobbyJoinRequested = new Steamworks.Callback<Steamworks.GameLobbyJoinRequested_t>(OnGameLobbyJoinRequested);
		m_callbackUserStatsReceived = new Steamworks.Callback<Steamworks.UserStatsReceived_t>(OnUserStatsReceived);
		m_callbackUserStatsStored = new Steamworks.Callback<Steamworks.UserStatsStored_t>(OnUserStatsStored);
        m_callbackLobbyInvite = new Steamworks.Callback<Steamworks.LobbyInvite_t>(OnGameLobbyInvite);

		m_avatarDestBufferSize = 0;
		m_avatarHeight = 0;
		m_avatarWidth = 0;
		m_avatarDestBuffer = null;

        connectionsToClose = new List<Steamworks.CSteamID>();

        s_Instance = this;
        NetWrapper.SetInstance(this);
        // The object is kept across scene loads, so the callbacks and the pending close list last
        // for the whole run.
        DontDestroyOnLoad(gameObject);
    }

    public override bool IsShutdown()
    {
        return Steamworks.SteamAPI.IsShutdown;
    }

    public override bool IsInitialized()
    {
        return SteamManager.Initialized;
    }

    public override void Initialize(
        ref bool isValid,
        ref uint appID,
        ref Steamworks.CSteamID userID,
        ref bool isInitialized)
    {
        // The && stops AuthenticateOwner from running if SteamAPI.Init fails. Any value after this
        // point is written only when both succeed.
        isValid = Steamworks.SteamAPI.Init() && AuthenticateOwner();

        if (isValid)
        {
            appID = (uint)Steamworks.SteamUtils.GetAppID();

            userID = Steamworks.SteamUser.GetSteamID();

            Steamworks.SteamUtils.SetOverlayNotificationPosition(Steamworks.ENotificationPosition.k_EPositionTopLeft);

			// The stats request is answered later through OnUserStatsReceived once NetTimeslice
			// pumps callbacks.
			Steamworks.SteamUserStats.RequestCurrentStats();

			// The avatar is an image handle, which GetImageSize and GetImageRGBA use to get its
			// size and pixels.
			int Friendavatar = Steamworks.SteamFriends.GetMediumFriendAvatar(userID);

			uint tempWidth;
			uint tempHeight;

			Steamworks.SteamUtils.GetImageSize(Friendavatar, out tempWidth, out tempHeight);
			m_avatarWidth  = tempWidth;
			m_avatarHeight = tempHeight;
			
			// Four bytes per RGBA pixel, times 2: a 64 x 64 avatar gives 64 * 64 * 4 * 2 = 32768
			// bytes.
			m_avatarDestBufferSize = m_avatarHeight * m_avatarWidth * 4 * 2;
			m_avatarDestBuffer = new byte[m_avatarDestBufferSize];

			Steamworks.SteamUtils.GetImageRGBA(Friendavatar, m_avatarDestBuffer, (int)m_avatarDestBufferSize);

            isInitialized = true;
        }
    }

	/// <summary>
	/// Returns the stored array reference, not a copy, so the caller sees the same buffer this
	/// object holds.
	/// </summary>
	public override void GetAvatarInfo(out byte[] avatarBuffer_out, out uint avatarHeight_out, out uint avatarWidth_out)
	{
		avatarBuffer_out	= m_avatarDestBuffer;
		avatarHeight_out	= m_avatarHeight;
		avatarWidth_out		= m_avatarWidth;
	}

	public void OnUserStatsReceived( Steamworks.UserStatsReceived_t callback )
	{
		// Stats callbacks can arrive for other game IDs, so MPAdapter is told only when the ID
		// matches this app and the result is OK.
		if ( (ulong)new Steamworks.CGameID(Steamworks.SteamUtils.GetAppID()).m_GameID == callback.m_nGameID )
		{
			if ( Steamworks.EResult.k_EResultOK == callback.m_eResult )
			{
				MPAdapter.GetInstance().OnUserStatsReceived();
			}
		}
	}

    public override void Shutdown(
        ref bool isValid)
    {
        // Does nothing unless the caller's flag is true, and sets it to false at the end, so a
        // second call is ignored.
        if (isValid)
        {
            // Sessions still waiting for their delayed close are closed now, because the coroutine
            // may never run after shutdown.
            foreach (var conn in connectionsToClose)
            {
                Steamworks.SteamNetworking.CloseP2PSessionWithUser(conn);
            }

            if (Steamworks.SteamAPI.IsSteamRunning())
            {
                Steamworks.SteamAPI.Shutdown();
            }

            isValid = false;
        }
    }

    public override bool AuthenticateOwner()
    {
        bool retVal = true;

        // The result depends only on SteamManager.Initialized.
        if (!SteamManager.Initialized)
        {
            return false;
        }

        return retVal;
    }

    public override void NetTimeslice()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
            
        // Must be called regularly, for example each frame. Without it no CallResult or Callback
        // handler in this class runs.
        if (Steamworks.SteamAPI.IsSteamRunning())
        {
            Steamworks.SteamAPI.RunCallbacks();
        }
    }

    public override bool IsLoggedOn()
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        return Steamworks.SteamUser.BLoggedOn();
    }

    public override bool IsP2PPacketAvailable(ref uint msgSize)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // When false, msgSize may not be set, so callers should read it only after a true result.
        return Steamworks.SteamAPI.IsSteamRunning()
            && Steamworks.DllCheck.Test() && Steamworks.SteamNetworking.IsP2PPacketAvailable(out msgSize);
    }

    public override bool ReadP2PPacket(
        ref byte[] packet,
        uint msgSize,
        ref uint bytesRead,
        ref Steamworks.CSteamID netIDRemote)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // The packet array must hold at least msgSize bytes; the sender's ID is returned through
        // netIDRemote.
        return Steamworks.SteamAPI.IsSteamRunning()
            && Steamworks.DllCheck.Test()
            && Steamworks.SteamNetworking.ReadP2PPacket(packet,
                msgSize, out bytesRead, out netIDRemote);
    }

    public override bool SendP2PPacket(
        Steamworks.CSteamID netIDRemote,
        byte[] packet,
        uint msgSize)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // The limit is 1024 * 1024 = 1048576 bytes, checked against both the stated size and the
        // array length. A 2000000-byte message is refused with an error log, and if the two sizes
        // also differ, that is logged first.
        if (msgSize > (1024 * 1024) || packet.Length > (1024 * 1024))
        {
            if (msgSize != packet.Length)
            {
                Debug.LogError("Packet size mismatch. The message is " + msgSize + " bytes and the packet is " + packet.Length + " bytes.");
            }

            Debug.LogError("Packet too large, maximum packet size is 1 MB and this packet is " + msgSize + " bytes.");
            return false;
        }

        // A Nil target returns false before anything is sent. Packets go reliably, so they arrive
        // in order.
        return netIDRemote != Steamworks.CSteamID.Nil
            && Steamworks.DllCheck.Test()
            && Steamworks.SteamNetworking.SendP2PPacket(netIDRemote, packet,
                msgSize, Steamworks.EP2PSend.k_EP2PSendReliable);
    }

    public override void RequestLobbyList()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Lobby list filters apply to the next RequestLobbyList call, so the worldwide distance
        // filter must be added first.
        Steamworks.SteamMatchmaking.AddRequestLobbyListDistanceFilter(Steamworks.ELobbyDistanceFilter.k_ELobbyDistanceFilterWorldwide);

        // The number of lobbies found reaches MPAdapter through OnLobbyListReturned; only then are
        // GetLobbyByIndex indexes valid.
        m_SteamCallResultLobbyList.Set(
            Steamworks.SteamMatchmaking.RequestLobbyList(),
            OnLobbyListReturned);
    }

    public override Steamworks.CSteamID GetLobbyByIndex(int index)
    {
        if (!SteamManager.Initialized)
        {
            return Steamworks.CSteamID.Nil;
        }

        return Steamworks.SteamMatchmaking.GetLobbyByIndex(index);
    }

    public override void CreateLobby(
        int maxHumanPlayers,
        bool bRanked)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // While an earlier create request is still pending, a new call is ignored and gets no
        // callback of its own.
        if (!m_SteamCallResultLobbyCreated.IsActive())
        {
            // Ranked games create a private lobby and unranked games a public one, with the same
            // player limit.
            if (bRanked)
            {
                m_SteamCallResultLobbyCreated.Set(
                    Steamworks.SteamMatchmaking.CreateLobby(
                        Steamworks.ELobbyType.k_ELobbyTypePrivate,
                        maxHumanPlayers),
                    OnLobbyCreated);
            }
            else
            {
                m_SteamCallResultLobbyCreated.Set(
                    Steamworks.SteamMatchmaking.CreateLobby(
                        Steamworks.ELobbyType.k_ELobbyTypePublic,
                        maxHumanPlayers),
                    OnLobbyCreated);
            }
        }
    }

    public override void JoinLobby(
        Steamworks.CSteamID lobbyID)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Setting a new handle replaces any join still pending on this CallResult.
        m_SteamCallResultLobbyEntered.Set(
            Steamworks.SteamMatchmaking.JoinLobby(lobbyID),
            OnLobbyEntered);
    }

    public override void AcceptP2PSessionWithUser(
        Steamworks.CSteamID netID)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.SteamNetworking.AcceptP2PSessionWithUser(netID);
    }

    public override void PrecacheLobbyData(uint numLobbiesMatching)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // No lobby data is fetched here; the match count is only passed on to MPAdapter.
        MPAdapter.GetInstance().LobbyDataPrecached(numLobbiesMatching);
    }

    public override void SetLobbyData(
        Steamworks.CSteamID lobbyID,
        string key,
        string value)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.SteamMatchmaking.SetLobbyData(lobbyID, key, value);
    }

    public override string GetLobbyData(
        Steamworks.CSteamID lobbyID,
        string key)
    {
        if (!SteamManager.Initialized)
        {
            return "";
        }

        return Steamworks.SteamMatchmaking.GetLobbyData(lobbyID, key);
    }

    public override void SetLobbyType(
        Steamworks.CSteamID lobbyID,
        LobbyType.Enum lobbyType)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // The direct cast requires LobbyType.Enum values to match ELobbyType value for value.
        Steamworks.SteamMatchmaking.SetLobbyType(
            lobbyID,
            (Steamworks.ELobbyType)lobbyType);
    }

    public override void SetLobbyJoinable(
        Steamworks.CSteamID lobbyID,
        bool joinable)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.SteamMatchmaking.SetLobbyJoinable(
            lobbyID,
            joinable);
    }

    public override void CloseP2PSessionWithUser(
        Steamworks.CSteamID otherPlayer)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.P2PSessionState_t P2PSessionState;

        Steamworks.SteamNetworking.GetP2PSessionState(otherPlayer, out P2PSessionState);

        // don't close the session when the persona
        // details window closes it's own session
        connectionsToClose.Add(otherPlayer);

        // The close runs 0.1 seconds later in a coroutine rather than now.
        StartCoroutine(DelayCloseP2PSession(otherPlayer, 0.1f));
    }

    /// <summary>
    /// The ID is removed from the list before the close, so Shutdown cannot close it a second time.
    /// If the same ID was queued twice, each coroutine removes one entry.
    /// </summary>
    public System.Collections.IEnumerator DelayCloseP2PSession(Steamworks.CSteamID other, float time)
    {
        yield return new WaitForSeconds(time);

        // set this now that we've closed it manually
        connectionsToClose.Remove(other);
        Steamworks.SteamNetworking.CloseP2PSessionWithUser(other);
    }

    public override void LeaveLobby(Steamworks.CSteamID lobbyID)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.SteamMatchmaking.LeaveLobby(lobbyID);
    }

    public override Steamworks.CSteamID GetLobbyOwner(
        Steamworks.CSteamID lobbyID)
    {
        if (!SteamManager.Initialized)
        {
            return Steamworks.CSteamID.Nil;
        }

        return Steamworks.SteamMatchmaking.GetLobbyOwner(lobbyID);
    }

    public override void Invite()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Opens the overlay invite dialog for the lobby ID held by MPAdapter.
        Steamworks.SteamFriends.ActivateGameOverlayInviteDialog(MPAdapter.GetInstance().GetLobbyID());
    }

    // =====================================================================
    //
    // Callbacks
    //
    // =====================================================================

    private void OnLobbyCreated(Steamworks.LobbyCreated_t pCallback, bool failure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Success needs both no I/O failure and an OK result; a failed I/O with an OK result still
        // counts as failure.
        bool success = !failure;
        success &= (pCallback.m_eResult == Steamworks.EResult.k_EResultOK);

        MPAdapter.GetInstance().LobbyCreatedImpl(new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby), success);
    }

    private void OnLobbyEntered(Steamworks.LobbyEnter_t pCallback, bool failure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Any response other than success marks the entry as failed.
        failure = failure || (pCallback.m_EChatRoomEnterResponse != (uint)Steamworks.EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess);

        // Failure means a 2nd user tried to join your lobby simultaneously. What to do? Uhh...
        failure = failure || Steamworks.SteamMatchmaking.GetNumLobbyMembers(new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby)) != 2;
        
        MPAdapter.GetInstance().LobbyEnteredImpl(new Steamworks.CSteamID(pCallback.m_ulSteamIDLobby), failure);
    }

    private void OnLobbyListReturned(Steamworks.LobbyMatchList_t pCallback, bool failure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // don't check failure as it seems to always return true when the lobby we are trying to join is full
        uint count = pCallback.m_nLobbiesMatching;

        // The count and the failure flag are passed on unchanged, and MPAdapter decides what to do
        // with them.
        MPAdapter.GetInstance().LobbyListReturned(count, failure);
    }

    public void OnP2PSessionRequest(Steamworks.P2PSessionRequest_t m_callbackSessionRequest)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        MPAdapter.GetInstance().OnP2PSessionRequest(m_callbackSessionRequest.m_steamIDRemote);
    }

    private void OnP2PSessionConnectFail(Steamworks.P2PSessionConnectFail_t m_callbackSessionFail)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // A failed P2P connection is treated as that player leaving, with false passed as the
        // second argument.
        MPAdapter.GetInstance().OnPlayerLeft(m_callbackSessionFail.m_steamIDRemote, false);
    }

    private void OnGameLobbyInvite(Steamworks.LobbyInvite_t m_callbackLobbyInvite)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // The invite is dropped, not queued, while MapScene is loaded or another popup is open.
        if (Helpers.IsSceneLoaded("MapScene"))
        {
            // we don't want them to be able to join a person in game from the overlay
            return;
        }

        if (PopupManager.IsShowingAPopup())
        {
            return;
        }

        MessageBox.MessageBoxInfo Info = new MessageBox.MessageBoxInfo();
        Info.title = Localization.GetString("LobbyWnd", "InvitedToLobbyTitle");

        // The lobby ID is captured by the lambda below, so a Yes answer joins the lobby from this
        // invite even if more invites arrive later.
        Steamworks.CSteamID lobbyID = new Steamworks.CSteamID(m_callbackLobbyInvite.m_ulSteamIDLobby);
        Steamworks.CSteamID give_up = new Steamworks.CSteamID(m_callbackLobbyInvite.m_ulSteamIDUser);

        string hostName = GetFriendPersonaName(give_up);
        // The "Host" tag in the localized text is replaced with the inviting user's persona name.
        List< TextTagReplacement > replacements = new List< TextTagReplacement > { new TextTagReplacement() { qualifier = -1, replacement = hostName, tag = "Host" } };

        Info.message = TextTagReplacer.ReplaceTags(Localization.GetString("LobbyWnd", "InvitedToLobby"), replacements);

        Info.isYesNo = true;
        Info.callback = (bool wasYes) =>
            {
                if (wasYes)
                {
                    MPAdapter.GetInstance().OnInvite(lobbyID);
                }
            };

        PopupManager.UnhidePopup_MessageBox(Info);
    }

    private void OnGameLobbyJoinRequested(Steamworks.GameLobbyJoinRequested_t m_callbackGameLobbyJoinRequested)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Unlike OnGameLobbyInvite, this acts during MapScene too: there the user must confirm
        // through the leave-game message, and elsewhere the join starts at once.
        if (Helpers.IsSceneLoaded("MapScene"))
        {
            MessageBox.MessageBoxInfo Info = new MessageBox.MessageBoxInfo();
            Info.title = Localization.GetString("LobbyWnd", "InvitedToLobbyTitle");

            Steamworks.CSteamID lobbyID = new Steamworks.CSteamID(m_callbackGameLobbyJoinRequested.m_steamIDLobby.m_SteamID);
            Steamworks.CSteamID give_up = new Steamworks.CSteamID(m_callbackGameLobbyJoinRequested.m_steamIDFriend.m_SteamID);

            string hostName = GetFriendPersonaName(give_up);
            List<TextTagReplacement> replacements = new List<TextTagReplacement> { new TextTagReplacement() { qualifier = -1, replacement = hostName, tag = "Host" } };

            Info.message = TextTagReplacer.ReplaceTags(Localization.GetString("LobbyWnd", "InvitedToLobbyLeaveGame"), replacements);

            Info.isYesNo = true;
            Info.callback = (bool wasYes) =>
            {
                if (wasYes)
                {
                    MPAdapter.GetInstance().OnInvite( lobbyID );
                }
            };

            PopupManager.UnhidePopup_MessageBox(Info);
        }
        else
        {
            MPAdapter.GetInstance().OnInvite(m_callbackGameLobbyJoinRequested.m_steamIDLobby);
        }
    }

    public override void RequestEncryptedAppTicket()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        Steamworks.SteamAPICall_t handle;

        // The four bytes of this int are sent as the ticket's data; sizeof(uint) is 4, so the
        // length matches.
        byte[] m_rgubEncryptedAppTicket = System.BitConverter.GetBytes(21572);

        handle = Steamworks.SteamUser.RequestEncryptedAppTicket(m_rgubEncryptedAppTicket, (int)sizeof(uint));
        // Success or failure is reported to MPAdapter by OnRequestEncryptedAppTicket after a later
        // RunCallbacks.
        m_SteamCallResultEncryptedAppTicket.Set(handle, OnRequestEncryptedAppTicket);
    }
    
    void OnRequestEncryptedAppTicket(Steamworks.EncryptedAppTicketResponse_t pEncryptedAppTicketResponse, bool bIOFailure)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // Success needs both no I/O failure and an OK result; anything else goes to the failure
        // handler.
        if (!bIOFailure && pEncryptedAppTicketResponse.m_eResult == Steamworks.EResult.k_EResultOK)
        {
            MPAdapter.GetInstance().OnRequestEncryptedAppTicketSuccess();
        }
        else
        {
            MPAdapter.GetInstance().OnRequestEncryptedAppTicketFailure();
        }
    }

    /// <summary>
    /// Meant to be called after the success callback; returns false and a length of 0 when
    /// SteamManager is not initialized.
    /// </summary>
    public override bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
    {
        if (!SteamManager.Initialized)
        {
            pcbTicket = 0;
            return false;
        }

        return Steamworks.SteamUser.GetEncryptedAppTicket(pTicket, cbMaxTicket, out pcbTicket);
    }

	public override int GetStat( NetStats.Enum eStatID )
	{
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        int stat = 0;

		if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return 0;

		// Stat names come from NetStats.GetStatName, so each enum value maps to one named stat.
		Steamworks.SteamUserStats.GetStat( NetStats.GetStatName( eStatID ), out stat );
		
		return stat;
	}

	public override void SetStat( NetStats.Enum eStatID, int nNewValue )
	{
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return;

        Steamworks.SteamUserStats.SetStat( NetStats.GetStatName( eStatID ), nNewValue );
		// Stats are stored right after every change, so each SetStat also means one StoreStats
		// call.
		Steamworks.SteamUserStats.StoreStats();
	}

	public override int IncrementStat( NetStats.Enum eStatID, int iAmount )
	{
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return 0;

		// Reads, adds and writes: a stat of 5 with an amount of 3 is set to 8, and 8 is returned.
		// A negative amount lowers the stat.
		int nNewValue = GetStat( eStatID );
		
		nNewValue += iAmount;
		
		SetStat( eStatID, nNewValue );
		
		return nNewValue;
	}
	
	void OnUserStatsStored( Steamworks.UserStatsStored_t callback )
	{
        if (!SteamManager.Initialized)
        {
            return;
        }
	}

	public override void UnlockAchievement( Achievements.Enum eAchievementID )
	{
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return;
		
		Steamworks.SteamUserStats.SetAchievement( Achievements.GetAchievementName( eAchievementID ) );
		// Storing right away keeps the unlock from depending on a later StoreStats call.
		Steamworks.SteamUserStats.StoreStats();
	}


	public override void ClearAchievement( Achievements.Enum eAchievementID )
	{
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return;
		
		Steamworks.SteamUserStats.ClearAchievement( Achievements.GetAchievementName( eAchievementID ) );
		Steamworks.SteamUserStats.StoreStats();
	}

	public override void ClearAllAchievements()
	{
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
			return;
		
		// Clears every index from 0 up to NUM_ACHIEVEMENTS - 1, then stores once for all of them.
		for ( int kI = 0; kI < (int)Achievements.Enum.NUM_ACHIEVEMENTS; ++kI )
		{
			Steamworks.SteamUserStats.ClearAchievement( Achievements.GetAchievementName( (Achievements.Enum)kI ) );
		}

		Steamworks.SteamUserStats.StoreStats();
	}

	public override bool IsAchievementUnlocked( Achievements.Enum eAchievementID )
	{
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // IDs below 0 or at NUM_ACHIEVEMENTS and above return false without calling Steamworks.
        if (Steamworks.SteamAPI.IsSteamRunning() && (int)eAchievementID >= 0 && (int)eAchievementID < (int)Achievements.Enum.NUM_ACHIEVEMENTS)
		{
			bool bAchieved = false;
			
			// Just call Steamworks API to see if we got the achievement
			Steamworks.SteamUserStats.GetAchievement( Achievements.GetAchievementName( eAchievementID ), out bAchieved );
			return bAchieved;
		}
		
		return false;
	}

    public override ulong GetNetID_uint64()
    {
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        // The full 64-bit Steam ID is returned; 0 means SteamManager is not initialized.
        return Steamworks.SteamUser.GetSteamID().m_SteamID;
    }

    public override string GetPersonaName()
    {
        if (!SteamManager.Initialized)
        {
            return "";
        }

        return Steamworks.SteamFriends.GetPersonaName();
    }

    public override string GetFriendPersonaName(Steamworks.CSteamID netID)
    {
        if (!SteamManager.Initialized)
        {
            return "";
        }

        return Steamworks.SteamFriends.GetFriendPersonaName(netID);
    }

	public override bool ActivateGameOverlayToWebPage( string pchURL )
	{
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // Returns false without opening anything when Steam is not running or the overlay is off,
        // so callers can use another way to show the page.
        if ( Steamworks.SteamAPI.IsSteamRunning() && Steamworks.SteamUtils.IsOverlayEnabled() == true )
		{
			Steamworks.SteamFriends.ActivateGameOverlayToWebPage( pchURL );
			return true;
		}
		else
		{
			return false;
		}
	}
	  
    // All of the following are copied from the example game and the documentation
    // The documentation says GetServerRealTime can return seconds since 1969 or seconds since 1970
    // This code assumes seconds since 1969
    // See: http://partner.steamgames.com/forums/showthread.php?p=5829069#post5829069

    public override int GetServerTimeYear()
    {
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
            return 0;

        uint uTime = Steamworks.SteamUtils.GetServerRealTime();
        System.DateTime dt = new System.DateTime();
        dt = dt.AddSeconds(uTime);

        // The seconds are added to 1 January of year 1, so a server time of 0 leaves year 1 and
        // returns 1970, and each full year of seconds adds one.
        return dt.Year + 1969;
    }

    public override int GetServerTimeMonth()
    {
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
            return 0;

        uint uTime = Steamworks.SteamUtils.GetServerRealTime();
        System.DateTime dt = new System.DateTime();
        dt = dt.AddSeconds(uTime);

        // Month and day come from the same date built from year 1, in the same way as the year.
        return dt.Month;
    }


    public override int GetServerTimeDay()
    {
        if (!SteamManager.Initialized)
        {
            return 0;
        }

        if (Steamworks.SteamAPI.IsSteamRunning() == false)
            return 0;

        uint uTime = Steamworks.SteamUtils.GetServerRealTime();
        System.DateTime dt = new System.DateTime();
        dt = dt.AddSeconds(uTime);

        return dt.Day;
    }

    public override bool HasUnpurchasedDLC()
    {
        if (!SteamManager.Initialized)
        {
            return false; 
        }

        bool bHasDLC = false;

        // With no DLC the loop does not run and the result is false.
        int iCount = Steamworks.SteamApps.GetDLCCount(), i;
        Steamworks.AppId_t DLCAppID;
        bool isAvailable;
        string tempString;

        for ( i = 0; i < iCount; i++ )
        {
            // 256 is the size allowed for the DLC name string, which is not used here.
            Steamworks.SteamApps.BGetDLCDataByIndex( i, out DLCAppID, out isAvailable, out tempString, 256 );

            // Stops at the first DLC that is available but not owned.
            if ( !Steamworks.SteamApps.BIsSubscribedApp( DLCAppID ) && isAvailable )
            {
                bHasDLC = true;
                break;
            }
        }

        return bHasDLC;
    }

    public override bool HasPurchasedDLC(uint appIDIn)
    {
        if (!SteamManager.Initialized)
        {
            return false;
        }

        // Casts the raw app ID to AppId_t and asks whether the user owns it.
        return Steamworks.SteamApps.BIsSubscribedApp((Steamworks.AppId_t)appIDIn);
    }
}
