// Stand-in for Steamworks.NET: the value types, enums and callback structs that the game uses.
using System;

namespace Steamworks
{
    [Serializable]
    public struct CSteamID
    {
        public static readonly CSteamID Nil = new CSteamID();

        public ulong m_SteamID;

        public CSteamID(ulong steamID) { m_SteamID = steamID; }

        /// <summary>
        /// Only a nonzero test; Steamworks.NET also checks the account type, universe and instance
        /// packed into the id.
        /// </summary>
        public bool IsValid() { return m_SteamID != 0; }

        public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
        public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
        public override bool Equals(object other) { return other is CSteamID && ((CSteamID)other).m_SteamID == m_SteamID; }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public static explicit operator uint(AppId_t id) { return id.m_AppId; }
        public static explicit operator AppId_t(uint id) { return new AppId_t { m_AppId = id }; }
    }

    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t appID) { m_GameID = appID.m_AppId; }
    }

    /// <summary>Handle of an asynchronous call; its result comes to a CallResult at SteamAPI.RunCallbacks.</summary>
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }

    // 0 is no result, so a default (empty) struct never reads as OK.
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
    }

    public enum EP2PSend
    {
        k_EP2PSendReliable,
    }

    // The game casts its LobbyType.Enum (Private, FriendsOnly, Public, Invisible) to this type, so the order is kept.
    public enum ELobbyType
    {
        k_ELobbyTypePrivate = 0,
        k_ELobbyTypeFriendsOnly = 1,
        k_ELobbyTypePublic = 2,
        k_ELobbyTypeInvisible = 3,
    }

    public enum ELobbyDistanceFilter
    {
        k_ELobbyDistanceFilterWorldwide,
    }

    public enum ENotificationPosition
    {
        k_EPositionTopLeft,
    }

    public enum EChatRoomEnterResponse
    {
        k_EChatRoomEnterResponseSuccess = 1,
        k_EChatRoomEnterResponseDoesntExist,
        k_EChatRoomEnterResponseNotAllowed,
        k_EChatRoomEnterResponseFull,
    }

    // Call results
    public struct LobbyCreated_t
    {
        public EResult m_eResult;
        public ulong m_ulSteamIDLobby;
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_EChatRoomEnterResponse;
    }

    public struct LobbyMatchList_t
    {
        public uint m_nLobbiesMatching;
    }

    public struct EncryptedAppTicketResponse_t
    {
        public EResult m_eResult;
    }

    // Callbacks
    public struct P2PSessionRequest_t
    {
        public CSteamID m_steamIDRemote;
    }

    public struct P2PSessionConnectFail_t
    {
        public CSteamID m_steamIDRemote;
    }

    public struct GameLobbyJoinRequested_t
    {
        public CSteamID m_steamIDLobby;
        public CSteamID m_steamIDFriend;
    }

    public struct LobbyInvite_t
    {
        public ulong m_ulSteamIDUser;
        public ulong m_ulSteamIDLobby;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    /// <summary>
    /// Empty in this stub; the Steamworks.NET struct carries the game id and a result.
    /// </summary>
    public struct UserStatsStored_t
    {
    }

    /// <summary>
    /// Empty in this stub; the Steamworks.NET struct reports whether the connection is active,
    /// connecting or relayed and what is queued.
    /// </summary>
    public struct P2PSessionState_t
    {
    }
}
