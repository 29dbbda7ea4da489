// Stand-in for Steamworks.NET's SteamMatchmaking: each lobby is a folder under <dir>/lobbies, seen by every copy of
// the game on this machine: "owner" (the owner's id), "meta" (type, max members, joinable), members/<id>, data/<key>.
// Only the owner writes owner, meta and data; each member adds and removes its own file.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
    public static class SteamMatchmaking
    {
        private static readonly List<ulong> s_joined = new List<ulong>();
        private static readonly List<CSteamID> s_lobbyList = new List<CSteamID>();

        private static string LobbyDir(CSteamID lobby)
        {
            return Path.Combine(Store.Dir("lobbies"), lobby.m_SteamID.ToString());
        }

        private static string Me()
        {
            return Store.UserID.ToString();
        }

        /// <summary>Every copy runs on this machine, so every lobby is within any distance: nothing to filter.</summary>
        public static void AddRequestLobbyListDistanceFilter(ELobbyDistanceFilter filter)
        {
        }

        /// <summary>Lists the public, joinable lobbies that have members and a free place.</summary>
        public static SteamAPICall_t RequestLobbyList()
        {
            s_lobbyList.Clear();
            string[] dirs = Directory.GetDirectories(Store.Dir("lobbies"));
            Array.Sort(dirs, StringComparer.Ordinal);
            foreach (string dir in dirs)
            {
                ulong id;
                if (!ulong.TryParse(Path.GetFileName(dir), out id))
                {
                    continue;
                }
                CSteamID lobby = new CSteamID(id);
                ELobbyType type;
                int max;
                bool joinable;
                ReadMeta(lobby, out type, out max, out joinable);
                int members = GetNumLobbyMembers(lobby);
                if (type == ELobbyType.k_ELobbyTypePublic && joinable && members > 0 && members < max)
                {
                    s_lobbyList.Add(lobby);
                }
            }
            return Dispatch.Result(new LobbyMatchList_t { m_nLobbiesMatching = (uint)s_lobbyList.Count });
        }

        public static CSteamID GetLobbyByIndex(int lobby)
        {
            return lobby >= 0 && lobby < s_lobbyList.Count ? s_lobbyList[lobby] : CSteamID.Nil;
        }

        /// <summary>Makes the lobby with the local user as owner and only member; the folder appears whole (built aside, then moved).</summary>
        public static SteamAPICall_t CreateLobby(ELobbyType lobbyType, int maxMembers)
        {
            ulong id = 0x0186000000000000UL | (BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0) & 0xFFFFFFFFFFFFUL);
            string building = Path.Combine(Store.Dir("lobbies"), "new." + id);
            Directory.CreateDirectory(Path.Combine(building, "members"));
            Directory.CreateDirectory(Path.Combine(building, "data"));
            File.WriteAllText(Path.Combine(building, "owner"), Me());
            File.WriteAllText(Path.Combine(building, "meta"), MetaText(lobbyType, maxMembers, true));
            File.WriteAllText(Path.Combine(building, "members", Me()), "");
            Directory.Move(building, LobbyDir(new CSteamID(id)));
            s_joined.Add(id);

            SteamAPICall_t call = Dispatch.Result(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = id });
            Dispatch.Post(new LobbyEnter_t { m_ulSteamIDLobby = id, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
            return call;
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            LobbyEnter_t enter = new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)Enter(steamIDLobby) };
            SteamAPICall_t call = Dispatch.Result(enter);
            Dispatch.Post(enter);
            return call;
        }

        private static EChatRoomEnterResponse Enter(CSteamID lobby)
        {
            int members = GetNumLobbyMembers(lobby);
            if (members == 0)
            {
                return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
            }
            string mine = Path.Combine(LobbyDir(lobby), "members", Me());
            if (!File.Exists(mine))
            {
                ELobbyType type;
                int max;
                bool joinable;
                ReadMeta(lobby, out type, out max, out joinable);
                if (!joinable)
                {
                    return EChatRoomEnterResponse.k_EChatRoomEnterResponseNotAllowed;
                }
                if (members >= max)
                {
                    return EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
                }
                try
                {
                    File.WriteAllText(mine, "");
                }
                catch (IOException)
                {
                    return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
                }
            }
            if (!s_joined.Contains(lobby.m_SteamID))
            {
                s_joined.Add(lobby.m_SteamID);
            }
            return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
        }

        /// <summary>Only the owner may set data; an empty value removes the key.</summary>
        public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
        {
            if (GetLobbyOwner(steamIDLobby).m_SteamID != Store.UserID)
            {
                return false;
            }
            Store.WriteText(Path.Combine(LobbyDir(steamIDLobby), "data", Uri.EscapeDataString(pchKey)), pchValue ?? "");
            return true;
        }

        /// <summary>The value, or "" when the key or the lobby does not exist.</summary>
        public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
        {
            return Store.ReadText(Path.Combine(LobbyDir(steamIDLobby), "data", Uri.EscapeDataString(pchKey))) ?? "";
        }

        public static bool SetLobbyType(CSteamID steamIDLobby, ELobbyType eLobbyType)
        {
            return WriteMeta(steamIDLobby, eLobbyType, null);
        }

        public static bool SetLobbyJoinable(CSteamID steamIDLobby, bool bLobbyJoinable)
        {
            return WriteMeta(steamIDLobby, null, bLobbyJoinable);
        }

        /// <summary>Removes the local member; an owner hands the lobby to a remaining member, and the last one out removes it.</summary>
        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            s_joined.Remove(steamIDLobby.m_SteamID);
            string dir = LobbyDir(steamIDLobby);
            bool wasOwner = GetLobbyOwner(steamIDLobby).m_SteamID == Store.UserID;
            try
            {
                File.Delete(Path.Combine(dir, "members", Me()));
                string[] rest = Store.List(Path.Combine(dir, "members"), "*");
                if (rest.Length == 0)
                {
                    Directory.Delete(dir, true);
                }
                else if (wasOwner)
                {
                    Store.WriteText(Path.Combine(dir, "owner"), rest[0]);
                }
            }
            catch (IOException)
            {
            }
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            ulong owner;
            return ulong.TryParse(Store.ReadText(Path.Combine(LobbyDir(steamIDLobby), "owner")), out owner) ? new CSteamID(owner) : CSteamID.Nil;
        }

        public static int GetNumLobbyMembers(CSteamID steamIDLobby)
        {
            return Store.List(Path.Combine(LobbyDir(steamIDLobby), "members"), "*").Length;
        }

        /// <summary>Leaves every lobby the local user is in (the client signs off).</summary>
        internal static void LeaveAll()
        {
            foreach (ulong lobby in s_joined.ToArray())
            {
                LeaveLobby(new CSteamID(lobby));
            }
        }

        private static string MetaText(ELobbyType type, int max, bool joinable)
        {
            return (int)type + " " + max + " " + (joinable ? 1 : 0);
        }

        private static void ReadMeta(CSteamID lobby, out ELobbyType type, out int max, out bool joinable)
        {
            string[] parts = (Store.ReadText(Path.Combine(LobbyDir(lobby), "meta")) ?? "3 0 0").Split(' ');
            type = (ELobbyType)int.Parse(parts[0]);
            max = int.Parse(parts[1]);
            joinable = parts[2] == "1";
        }

        /// <summary>Only the owner may change the type or whether the lobby can be joined; a null keeps what the meta file holds.</summary>
        private static bool WriteMeta(CSteamID lobby, ELobbyType? newType, bool? newJoinable)
        {
            if (GetLobbyOwner(lobby).m_SteamID != Store.UserID)
            {
                return false;
            }
            ELobbyType type;
            int max;
            bool joinable;
            ReadMeta(lobby, out type, out max, out joinable);
            Store.WriteText(Path.Combine(LobbyDir(lobby), "meta"), MetaText(newType ?? type, max, newJoinable ?? joinable));
            return true;
        }
    }
}
