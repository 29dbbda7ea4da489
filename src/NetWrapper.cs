/*
 * Declares the identifiers and the abstract interface that the game's online layer is built on.
 * Two enums, for achievements and for user statistics, each come with a switch that turns a value
 * into the string key used when the value is reported. A third enum lists the lobby visibility
 * modes. NetWrapper is an abstract Unity component that declares peer-to-peer packets, lobbies,
 * encrypted app tickets, stats, achievements, persona and avatar data, server date and DLC checks
 * against Steamworks IDs. A subclass registers itself once through SetInstance, and any other
 * script reaches that object through GetInstance.
 */
using UnityEngine;
using Steamworks;

/// <summary>
/// The enum sits inside a class, so its values are written as Achievements.Enum.X, and the class
/// also holds the matching name lookup.
/// </summary>
public class Achievements
{
    public enum Enum
    {
        // Campaign achievements
        REPUBLICAN_VICTORY,
        DEMOCRATIC_VICTORY,
        CUSTOMCANDIDATE_VICTORY,
        CUSTOM_CANDIDATE,
        UPGRADEBUILDINGTOMAX,
        SINGLE_FUNDRAISER_400k,
        ATTACKOPPONENT,
        CLEANSWEEP,
        WINBUTLOSEPOPULARVOTE,
        TAKEOPPONENTHOMESTATE,
        PLAYRANDOMGAME,
        ELECTION_DAY_WIN,
        HIRE_ALL_OPERATIVES,

        // Multiplayer achievements
        STARTMPGAME,
        WIN1MPGAME,
        ATTACKOPPONENT_100_TIMES,
        WIN_5,
        WIN_10,
        WIN_20,
        PLAY_5_HOURS,
        PLAY_10_HOURS,
        PLAY_20_HOURS,
        WIN_CAMPAIGN_AS_REPUBLICAN,
        WIN_CAMPAIGN_AS_DEMOCRAT,

        /// <summary>
        /// EnumSize follows the last real achievement, so its value equals their count, 24 (13
        /// campaign plus 11 multiplayer), and NUM_ACHIEVEMENTS is an alias for it. New entries must
        /// go above it, or the count and any loop bounded by it will be off.
        /// </summary>
        EnumSize,
        NUM_ACHIEVEMENTS = EnumSize
    };

    /// <summary>
    /// Turns an achievement value into its fixed string key through one case per value. Several
    /// keys differ from the enum names, for example SINGLE_FUNDRAISER_400k gives
    /// "400kInSingleFundraiser" and ATTACKOPPONENT_100_TIMES gives "100AttackAds", so a new
    /// achievement needs its own case here as well as in the enum.
    /// </summary>
    public static string GetAchievementName(Achievements.Enum eAchievementId)
    {
        switch (eAchievementId)
        {
        case Achievements.Enum.REPUBLICAN_VICTORY:
            {
                return "RepubVictory";
            }
        case Achievements.Enum.DEMOCRATIC_VICTORY:
            {
                return "DemoVictory";
            }
        case Achievements.Enum.CUSTOMCANDIDATE_VICTORY:
            {
                return "CustomCandidateVictory";
            }
        case Achievements.Enum.CUSTOM_CANDIDATE:
            {
                return "CustomCandidate";
            }
        case Achievements.Enum.UPGRADEBUILDINGTOMAX:
            {
                return "UpgradeBuildingToMax";
            }
        case Achievements.Enum.SINGLE_FUNDRAISER_400k:
            {
                return "400kInSingleFundraiser";    
            }
        case Achievements.Enum.ATTACKOPPONENT:
            {
                return "AttackOpponent";
            }
        case Achievements.Enum.CLEANSWEEP:
            {
                return "CleanSweep";
            }
        case Achievements.Enum.WINBUTLOSEPOPULARVOTE:
            {
                return "WinButLosePopVote";
            }
        case Achievements.Enum.TAKEOPPONENTHOMESTATE:
            {
                return "TakeOpponentsHomeState";
            }
        case Achievements.Enum.PLAYRANDOMGAME:
            {
                return "RandomGame";
            }
        case Achievements.Enum.ELECTION_DAY_WIN:
            {
                return "Nov8Win";
            }
        case Achievements.Enum.HIRE_ALL_OPERATIVES:
            {
                return "HireAllOperatives";
            }
        case Achievements.Enum.STARTMPGAME:
            {
                return "StartMPGame";
            }
        case Achievements.Enum.WIN1MPGAME:
            {
                return "Win1MPGame";
            }
        case Achievements.Enum.ATTACKOPPONENT_100_TIMES:
            {
                return "100AttackAds";
            }
        case Achievements.Enum.WIN_5:
            {
                return "Win5";
            }
        case Achievements.Enum.WIN_10:
            {
                return "Win10";
            }
        case Achievements.Enum.WIN_20:
            {
                return "Win20";
            }
        case Achievements.Enum.PLAY_5_HOURS:
            {
                return "Play5";
            }
        case Achievements.Enum.PLAY_10_HOURS:
            {
                return "Play10";
            }
        case Achievements.Enum.PLAY_20_HOURS:
            {
                return "Play20";
            }
        case Achievements.Enum.WIN_CAMPAIGN_AS_REPUBLICAN:
            {
                return "WinCampaignAsRepublican";
            }
        case Achievements.Enum.WIN_CAMPAIGN_AS_DEMOCRAT:
            {
                return "WinCampaignAsDemocrat";
            }
        default:
            // This branch covers EnumSize, NUM_ACHIEVEMENTS and any integer cast outside the
            // declared range, which yield an empty string rather than an exception.
            return "";
        }
    }
};

/// <summary>
/// Consumed by NetWrapper.SetLobbyType, and the values are written as LobbyType.Enum.Public and so
/// on.
/// </summary>
public class LobbyType
{
    public enum Enum
    {
        Private,
        FriendsOnly,
        Public,
        Invisible
    };
};

/// <summary>
/// Stat identifiers in three groups: lifetime, employee and ad counts. EnumSize comes after the 17
/// real stats, so it equals their count.
/// </summary>
public class NetStats
{
    public enum Enum
    {
        // Lifetime Statistics
        MINS_PLAYED,
        HOURS_PLAYED,
        WINS,
        LOSSES,

        // Employee stats
        FIXERS,
        CONSULTANTS,
        SPINDOCTORS,
        SMEARMERCHANTS,
        WEBMASTERS,
        INTIMIDATORS,
        SPEECHWRITERS,
        FASHIONCONSULTANTS,
        PRCONSULTANTS,

        // Ad stats
        ATTACKADS,
        NEWSPAPER_ADS,
        RADIO_ADS,
        TV_ADS,

        EnumSize
    }

    /// <summary>
    /// Most keys repeat the enum name exactly, but ATTACKADS maps to "ATTACK_ADS", so the key
    /// cannot be built with ToString(). EnumSize and out-of-range values fall to the default and
    /// return an empty string.
    /// </summary>
    public static string GetStatName(NetStats.Enum eStatID)
    {
        switch (eStatID)
        {
        case NetStats.Enum.MINS_PLAYED:
            return "MINS_PLAYED";
        case NetStats.Enum.HOURS_PLAYED:
            return "HOURS_PLAYED";
        case NetStats.Enum.WINS:
            return "WINS";
        case NetStats.Enum.LOSSES:
            return "LOSSES";
        case NetStats.Enum.FIXERS:
            return "FIXERS";
        case NetStats.Enum.CONSULTANTS:
            return "CONSULTANTS";
        case NetStats.Enum.SPINDOCTORS:
            return "SPINDOCTORS";
        case NetStats.Enum.SMEARMERCHANTS:
            return "SMEARMERCHANTS";
        case NetStats.Enum.WEBMASTERS:
            return "WEBMASTERS";
        case NetStats.Enum.INTIMIDATORS:
            return "INTIMIDATORS";
        case NetStats.Enum.SPEECHWRITERS:
            return "SPEECHWRITERS";
        case NetStats.Enum.FASHIONCONSULTANTS:
            return "FASHIONCONSULTANTS";
        case NetStats.Enum.PRCONSULTANTS:
            return "PRCONSULTANTS";
        case NetStats.Enum.ATTACKADS:
            return "ATTACK_ADS";
        case NetStats.Enum.NEWSPAPER_ADS:
            return "NEWSPAPER_ADS";
        case NetStats.Enum.RADIO_ADS:
            return "RADIO_ADS";
        case NetStats.Enum.TV_ADS:
            return "TV_ADS";
        default:
            return "";
        }
    }
};

/// <summary>
/// Abstract MonoBehaviour, so a concrete subclass must implement every member below and be attached
/// to a GameObject. The protected constructor keeps other code from creating one directly.
/// </summary>
public abstract class NetWrapper : MonoBehaviour
{
    protected NetWrapper() { }

    // Instance either null or initialized to something
    protected static NetWrapper s_NetWrapperInstance;

    /// <summary>
    /// Reports its results through ref parameters rather than a return value: whether the wrapper
    /// is usable, the app ID, the local user's ID and the initialized flag.
    /// </summary>
    public abstract void Initialize(ref bool isValid, ref uint appID, ref CSteamID userID, ref bool isInitialized);
    public abstract void Shutdown(ref bool isValid);

    public abstract bool IsInitialized();
    public abstract bool IsShutdown();

    public abstract bool AuthenticateOwner();

    public abstract void NetTimeslice();

    public abstract bool IsLoggedOn();

    /// <summary>
    /// Works with ReadP2PPacket: the size reported here is what a caller passes as msgSize when
    /// reading. Because the buffer is passed by ref, the implementation may hand back a different
    /// array.
    /// </summary>
    public abstract bool IsP2PPacketAvailable(ref uint msgSize);
    public abstract bool ReadP2PPacket(ref byte[] packet, uint msgSize, ref uint bytesRead, ref CSteamID netIDRemote);
    /// <summary>
    /// msgSize gives how many bytes of packet to send, so the array may be larger than the message.
    /// </summary>
    public abstract bool SendP2PPacket(CSteamID netIDRemote, byte[] packet, uint msgSize);

    // Lobby interface
    public abstract void RequestLobbyList();

    public abstract CSteamID GetLobbyByIndex(int i);
    public abstract void CreateLobby(int maxHumanPlayers, bool bRanked);
    public abstract void JoinLobby(CSteamID lobbyID);
    public abstract void AcceptP2PSessionWithUser(CSteamID netID);
    public abstract void SetLobbyData(CSteamID lobbyID, string key, string value);
    public abstract void PrecacheLobbyData(uint numLobbiesMatching);
    public abstract string GetLobbyData(CSteamID lobbyID, string key);
    public abstract void SetLobbyType(CSteamID lobbyID, LobbyType.Enum lobbyType);
    public abstract void SetLobbyJoinable(CSteamID lobbyID, bool joinable);
    public abstract void CloseP2PSessionWithUser(CSteamID otherPlayer);
    public abstract void LeaveLobby(CSteamID lobbyID);
    public abstract CSteamID GetLobbyOwner(CSteamID lobbyID);
    public abstract void Invite();

    // Authentication
    public abstract void RequestEncryptedAppTicket();
    /// <summary>
    /// The caller supplies a buffer and its capacity in cbMaxTicket, and the number of bytes
    /// written comes back through pcbTicket.
    /// </summary>
    public abstract bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket);

    // User stats
    public abstract int GetStat(NetStats.Enum eStatID);
    public abstract void SetStat(NetStats.Enum eStatID, int nNewValue);
    public abstract int IncrementStat(NetStats.Enum eStatID, int iAmount);

    public abstract void UnlockAchievement(Achievements.Enum eAchievementID);

    public abstract void ClearAchievement(Achievements.Enum eAchievementID);

    public abstract void ClearAllAchievements();
    public abstract bool IsAchievementUnlocked(Achievements.Enum eAchievementID);

    // Utility
    public abstract ulong GetNetID_uint64();

    public abstract string GetPersonaName();
    public abstract string GetFriendPersonaName(CSteamID netID);

    /// <summary>
    /// All three results come back as out parameters: the pixel buffer plus its height and width.
    /// </summary>
    public abstract void GetAvatarInfo(out byte[] avatarBuffer_out, out uint avatarHeight_out, out uint avatarWidth_out);

    public abstract bool ActivateGameOverlayToWebPage(string pchURL);

    /// <summary>
    /// The server date is split across three calls, one each for year, month and day.
    /// </summary>
    public abstract int GetServerTimeYear();
    public abstract int GetServerTimeMonth();
    public abstract int GetServerTimeDay();

    /// <summary>
    /// HasUnpurchasedDLC takes no argument, while HasPurchasedDLC checks the one app ID passed in.
    /// </summary>
    public abstract bool HasUnpurchasedDLC();
    public abstract bool HasPurchasedDLC(uint appIDIn);

    // See if we already have a netWrapper instance from another script
    public static NetWrapper GetInstance()
    {
        return s_NetWrapperInstance;
    }

    /// <summary>
    /// Overwrites any wrapper already stored without a check. Being protected, it can only be
    /// called from NetWrapper subclasses.
    /// </summary>
    protected static void SetInstance(NetWrapper netWrapperIn)
    {
        s_NetWrapperInstance = netWrapperIn;
    }
};
