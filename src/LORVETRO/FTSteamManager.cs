/*
 * Bridges the game to Steam with static helpers that share no state. The current Steam game
 * language becomes an ELanguageName and is sent as a LANGUAGE_SET notification. An achievement is
 * set and stored. When Steam Cloud is enabled, the save folder beside the data path and a
 * persistent write folder are handed to FTConfig.SyncCloudSave.
 */
using Steamworks;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class FTSteamManager
    {
        public static void SynchronizeSystemLanguage()
        {
            string lanCode = SteamApps.GetCurrentGameLanguage();
            if (string.IsNullOrEmpty(lanCode))
            {
                Debug.Log("同步系统语言未执行，未能获取到Steam默认语言标识！");
                return;
            }
            // Any code other than the four checked below, such as "german", keeps this default of
            // 英语.
            ELanguageName language = ELanguageName.英语;
            // Normalised first, so a code like " SChinese " still matches "schinese".
            lanCode = lanCode.ToLower().Trim();
            if (lanCode == "english") 
            {
                language = ELanguageName.英语;
            }
            else if (lanCode == "japanese") 
            {
                language = ELanguageName.日语;
            }
            else if (lanCode == "schinese")
            {
                language = ELanguageName.简体中文;
            }
            else if (lanCode == "tchinese")
            {
                language = ELanguageName.繁体中文;
            }
            Game.Get().SendNotification("LANGUAGE_SET", language);
            Debug.Log("同步Steam默认语言：" + language);
        }

        public static void UnlockAchievement(string name)
        {
            // The && short-circuits, so SetAchievement is tried only after RequestCurrentStats
            // succeeds, and StoreStats runs only when both return true.
            if(SteamUserStats.RequestCurrentStats() && SteamUserStats.SetAchievement(name))
            {
                SteamUserStats.StoreStats();
                Debug.Log("已解锁Steam成就：" + name);
            }
            else
            {
                Debug.Log("解锁Steam成就失败：" + name);
            }
        }

        public static void CopyCloudSave(ref SystemSave systemSave, ref ManualSave manualSave)
        {
            // Cloud must be on for both the account and the app; either one off skips the sync.
            if (!SteamRemoteStorage.IsCloudEnabledForAccount() || !SteamRemoteStorage.IsCloudEnabledForApp())
            {
                Debug.Log("云存档同步未执行，玩家已关闭云存档！");
                return;
            }

            string fromPath = Application.dataPath + "/../SaveDir/";
            string toPath = STUtils.getPersistentPathWrite("SaveDir/");
            // The saves are passed by ref, so SyncCloudSave can reassign the caller's own
            // variables.
            FTConfig.SyncCloudSave(ref systemSave, ref manualSave, fromPath, toPath);
        }
    }
}
