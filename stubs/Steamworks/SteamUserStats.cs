// Stand-in for Steamworks.NET's SteamUserStats: the local user's stats and achievements, kept in <dir>/stats/<id>,
// one "stat <name> <value>" or "achievement <name>" a line. RequestCurrentStats loads them (UserStatsReceived_t follows),
// the setters change them in memory, StoreStats writes the file (UserStatsStored_t follows).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();
        private static readonly HashSet<string> s_achievements = new HashSet<string>();
        private static bool s_loaded;

        private static string FilePath()
        {
            return Path.Combine(Store.Dir("stats"), Store.UserID.ToString());
        }

        /// <summary>
        /// Steam fetches the stats from its servers and answers later; this stub reads the local
        /// file at once and posts UserStatsReceived_t straight away, always with OK.
        /// </summary>
        public static bool RequestCurrentStats()
        {
            s_stats.Clear();
            s_achievements.Clear();
            foreach (string line in (Store.ReadText(FilePath()) ?? "").Split('\n'))
            {
                string[] parts = line.Split(' ');
                int value;
                if (parts.Length == 3 && parts[0] == "stat" && int.TryParse(parts[2], out value))
                {
                    s_stats[parts[1]] = value;
                }
                else if (parts.Length == 2 && parts[0] == "achievement")
                {
                    s_achievements.Add(parts[1]);
                }
            }
            s_loaded = true;
            Dispatch.Post(new UserStatsReceived_t { m_nGameID = new CGameID(SteamUtils.GetAppID()).m_GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>False until the stats are loaded; a stat never set reads 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            if (!s_loaded)
            {
                return false;
            }
            // Any name is accepted, and one never set reads 0 with true, whereas Steam returns
            // false for a stat the app does not define.
            s_stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (s_loaded)
            {
                s_stats[pchName] = nData;
            }
            return s_loaded;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_loaded && s_achievements.Contains(pchName);
            return s_loaded;
        }

        public static bool SetAchievement(string pchName)
        {
            if (s_loaded)
            {
                s_achievements.Add(pchName);
            }
            return s_loaded;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (s_loaded)
            {
                s_achievements.Remove(pchName);
            }
            return s_loaded;
        }

        public static bool StoreStats()
        {
            if (!s_loaded)
            {
                return false;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, int> stat in s_stats)
            {
                text.Append("stat ").Append(stat.Key).Append(' ').Append(stat.Value).Append('\n');
            }
            foreach (string achievement in s_achievements)
            {
                text.Append("achievement ").Append(achievement).Append('\n');
            }
            Store.WriteText(FilePath(), text.ToString());
            Dispatch.Post(new UserStatsStored_t());
            return true;
        }
    }
}
