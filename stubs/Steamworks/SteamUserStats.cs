// Stand-in for Steamworks.NET: the app id, user stats and achievements, kept in memory for the process; requests and stores answer through callbacks; the store overlay shows nothing.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUtils
    {
        /// <summary>Steam's public test app id, standing for the game's own.</summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(480u);
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> _stats = new Dictionary<string, int>();
        private static readonly Dictionary<string, bool> _achievements = new Dictionary<string, bool>();

        private static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool StoreStats()
        {
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>A stat never set reads as 0, as a stat the app defines does before its first store.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            _stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            _stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            _achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            _achievements[pchName] = true;
            return true;
        }
    }

    public static class SteamFriends
    {
        /// <summary>There is no overlay here: nothing is shown.</summary>
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
        }
    }
}
