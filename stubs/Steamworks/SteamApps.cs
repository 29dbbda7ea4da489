// Stand-in for Steamworks.NET's SteamApps: nothing is bought here. There is no DLC, and no app counts as owned.
namespace Steamworks
{
    public static class SteamApps
    {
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
            return false;
        }
    }
}
