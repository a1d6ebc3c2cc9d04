// Bugly 是外部的崩溃上报服务：这里只是不发送任何数据的替身，只输出一行日志
using LORVETRO;
using UnityEngine;

namespace Stars
{
    /// <summary>
    /// Settings handed to initBugly; only the platform and version are read there.
    /// </summary>
    public class CrashInitInfo
    {
        public CrashReportPlatform _crashReportPlatform;
        public bool _debug;
        public string _ver;
        public string _appId_Android;
        public string _appId_IOS;
    }

    public static class FTCrashReport
    {
        /// <summary>
        /// Writes a single log line naming the platform and version; no data is sent anywhere.
        /// </summary>
        public static void initBugly(CrashInitInfo info)
        {
            Debug.Log("崩溃上报 " + info._crashReportPlatform + " 版本 " + info._ver + "：未接入上报服务，不发送数据");
        }
    }
}
