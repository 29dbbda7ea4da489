// Stand-in for Steamworks.NET's SteamNetworking (P2P packets): each packet is one file in the receiver's inbox,
// <dir>/inbox/<receiver id>/<time stamp>_<sender id>.pkt, read and deleted in name order. A packet sent to oneself
// goes to one's own inbox like any other. Packets from a user without a session stay unread and raise
// P2PSessionRequest_t until the session is accepted (sending to a user accepts it too).
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public static class SteamNetworking
    {
        private static readonly HashSet<ulong> s_sessions = new HashSet<ulong>();
        private static readonly HashSet<ulong> s_requested = new HashSet<ulong>();

        // The packet found by IsP2PPacketAvailable, handed out by the next ReadP2PPacket.
        private static string s_nextPath;
        private static byte[] s_nextData;
        private static ulong s_nextSender;

        private static string Inbox(ulong user)
        {
            return Store.Dir("inbox", user.ToString());
        }

        private static ulong SenderOf(string fileName)
        {
            ulong sender;
            string[] parts = Path.GetFileNameWithoutExtension(fileName).Split('_');
            return parts.Length == 2 && ulong.TryParse(parts[1], out sender) ? sender : 0;
        }

        public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType)
        {
            if (steamIDRemote.m_SteamID == 0 || cubData > pubData.Length)
            {
                return false;
            }
            byte[] data = new byte[cubData];
            System.Array.Copy(pubData, data, cubData);
            s_sessions.Add(steamIDRemote.m_SteamID);
            Store.WriteBytes(Path.Combine(Inbox(steamIDRemote.m_SteamID), Store.NextStamp() + "_" + Store.UserID + ".pkt"), data);
            return true;
        }

        /// <summary>Finds the oldest packet from oneself or a user with a session, and gives its size.</summary>
        public static bool IsP2PPacketAvailable(out uint pcubMsgSize)
        {
            pcubMsgSize = 0;
            if (s_nextPath == null)
            {
                string inbox = Inbox(Store.UserID);
                foreach (string name in Store.List(inbox, "*.pkt"))
                {
                    ulong sender = SenderOf(name);
                    if (sender == Store.UserID || s_sessions.Contains(sender))
                    {
                        s_nextPath = Path.Combine(inbox, name);
                        s_nextData = File.ReadAllBytes(s_nextPath);
                        s_nextSender = sender;
                        break;
                    }
                }
                if (s_nextPath == null)
                {
                    return false;
                }
            }
            pcubMsgSize = (uint)s_nextData.Length;
            return true;
        }

        /// <summary>Hands out the packet that IsP2PPacketAvailable found (as much as fits) and deletes it.</summary>
        public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote)
        {
            uint size;
            pcubMsgSize = 0;
            psteamIDRemote = CSteamID.Nil;
            if (!IsP2PPacketAvailable(out size))
            {
                return false;
            }
            pcubMsgSize = System.Math.Min(size, System.Math.Min(cubDest, (uint)pubDest.Length));
            System.Array.Copy(s_nextData, pubDest, pcubMsgSize);
            psteamIDRemote = new CSteamID(s_nextSender);
            File.Delete(s_nextPath);
            s_nextPath = null;
            s_nextData = null;
            return true;
        }

        public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
        {
            s_requested.Remove(steamIDRemote.m_SteamID);
            s_sessions.Add(steamIDRemote.m_SteamID);
            return true;
        }

        public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
        {
            s_requested.Remove(steamIDRemote.m_SteamID);
            return s_sessions.Remove(steamIDRemote.m_SteamID);
        }

        /// <summary>True while a session with the user is open.</summary>
        public static bool GetP2PSessionState(CSteamID steamIDRemote, out P2PSessionState_t pConnectionState)
        {
            pConnectionState = new P2PSessionState_t();
            return s_sessions.Contains(steamIDRemote.m_SteamID);
        }

        /// <summary>Raises one P2PSessionRequest_t per user whose packets wait in the inbox without a session.</summary>
        internal static void Poll()
        {
            foreach (string name in Store.List(Inbox(Store.UserID), "*.pkt"))
            {
                ulong sender = SenderOf(name);
                if (sender != 0 && sender != Store.UserID && !s_sessions.Contains(sender) && s_requested.Add(sender))
                {
                    Dispatch.Post(new P2PSessionRequest_t { m_steamIDRemote = new CSteamID(sender) });
                }
            }
        }
    }
}
