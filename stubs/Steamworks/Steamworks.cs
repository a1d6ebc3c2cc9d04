// Stand-in for Steamworks.NET (SteamApps, SteamUserStats, SteamRemoteStorage, SteamUtils): it answers as on a machine where Steam is not running.
namespace Steamworks
{
    /// <summary>
    /// Steamworks.NET throws while Steam is not initialized; these stubs return fixed values
    /// instead.
    /// </summary>
    public static class SteamApps
    {
        // No Steam client: no language is known.
        public static string GetCurrentGameLanguage()
        {
            return "";
        }
    }

    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            return false;
        }

        // Achievements are kept nowhere.
        public static bool SetAchievement(string pchName)
        {
            return false;
        }

        public static bool StoreStats()
        {
            return false;
        }
    }

    public static class SteamRemoteStorage
    {
        public static bool IsCloudEnabledForAccount()
        {
            return false;
        }

        public static bool IsCloudEnabledForApp()
        {
            return false;
        }
    }

    public static class SteamUtils
    {
        public static bool IsSteamRunningOnSteamDeck()
        {
            return false;
        }
    }
}
