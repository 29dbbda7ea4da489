// Stand-in for Steamworks.NET's SteamApps: nothing is bought here. There is no DLC, and no app counts as owned
// unless a test's own call to TestSetSubscribed says so.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamApps
    {
        private static readonly HashSet<uint> s_subscribed = new HashSet<uint>();

        public static int GetDLCCount()
        {
            return 0;
        }

        public static bool BGetDLCDataByIndex(int iDLC, out AppId_t pAppID, out bool pbAvailable, out string pchName, int cchNameBufferSize)
        {
            pAppID = (AppId_t)0;
            pbAvailable = false;
            pchName = "";
            return false;
        }

        public static bool BIsSubscribedApp(AppId_t appID)
        {
            return s_subscribed.Contains(appID.m_AppId);
        }

        /// <summary>For tests only: marks an app as owned or not.</summary>
        public static void TestSetSubscribed(AppId_t appID, bool subscribed)
        {
            if (subscribed)
            {
                s_subscribed.Add(appID.m_AppId);
            }
            else
            {
                s_subscribed.Remove(appID.m_AppId);
            }
        }
    }
}
