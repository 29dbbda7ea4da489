// Stand-in for Steamworks.NET's SteamFriends: persona names come from <dir>/users/<id> (each copy writes its own at
// SteamAPI.Init); the "overlay" invite dialog invites every other user known there, as files in
// <dir>/invites/<id>/, which arrive as LobbyInvite_t. There is no overlay, so no web page opens and no avatar is set.
using System.IO;

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Store.Name;
        }

        /// <summary>The user's name, or "" for a user never seen on this machine.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return Store.ReadText(Path.Combine(Store.Dir("users"), steamIDFriend.m_SteamID.ToString())) ?? "";
        }

        /// <summary>0: the user has no avatar.</summary>
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend)
        {
            return 0;
        }

        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            foreach (string user in Store.List(Store.Dir("users"), "*"))
            {
                ulong id;
                if (ulong.TryParse(user, out id) && id != Store.UserID)
                {
                    Store.WriteText(Path.Combine(Store.Dir("invites", user), Store.NextStamp() + "_" + Store.UserID + ".inv"), steamIDLobby.m_SteamID.ToString());
                }
            }
        }

        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
        }

        /// <summary>Turns the invites waiting for the local user into LobbyInvite_t callbacks.</summary>
        internal static void Poll()
        {
            string dir = Store.Dir("invites", Store.UserID.ToString());
            foreach (string name in Store.List(dir, "*.inv"))
            {
                string path = Path.Combine(dir, name);
                ulong lobby, inviter;
                string[] parts = Path.GetFileNameWithoutExtension(name).Split('_');
                if (ulong.TryParse(Store.ReadText(path), out lobby) && parts.Length == 2 && ulong.TryParse(parts[1], out inviter))
                {
                    Dispatch.Post(new LobbyInvite_t { m_ulSteamIDUser = inviter, m_ulSteamIDLobby = lobby });
                }
                File.Delete(path);
            }
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return new CSteamID(Store.UserID);
        }

        public static bool BLoggedOn()
        {
            return SteamAPI.IsSteamRunning();
        }

        /// <summary>Encrypted app tickets are refused: the call result answers a failure.</summary>
        public static SteamAPICall_t RequestEncryptedAppTicket(byte[] pDataToInclude, int cbDataToInclude)
        {
            return Dispatch.Result(new EncryptedAppTicketResponse_t { m_eResult = EResult.k_EResultFail });
        }

        public static bool GetEncryptedAppTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            pcbTicket = 0;
            return false;
        }
    }

    public static class SteamUtils
    {
        /// <summary>The app id of this stand-in (Steam's own test app id); the game only passes it back.</summary>
        internal const uint AppID = 480;

        public static AppId_t GetAppID()
        {
            return (AppId_t)AppID;
        }

        public static void SetOverlayNotificationPosition(ENotificationPosition eNotificationPosition)
        {
        }

        /// <summary>There are no images (avatars): false, 0 by 0.</summary>
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = 0;
            pnHeight = 0;
            return false;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            return false;
        }

        public static bool IsOverlayEnabled()
        {
            return false;
        }

        /// <summary>Seconds since 1970-01-01 UTC, from this machine's clock.</summary>
        public static uint GetServerRealTime()
        {
            return (uint)((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).Ticks / System.TimeSpan.TicksPerSecond);
        }
    }
}
