/*
 * Sends low-level log calls straight to Unity's Debug log; the LoggerFile category is accepted but
 * not used.
 */
using LORVETRO;
using UnityEngine;

namespace Stars
{
    // 模型等底层代码的日志；LoggerFile 为日志分类，全部输出到 Unity 日志
    public static class STLog
    {
        public static void LogMsg(string msg, LoggerFile file)
        {
            Debug.Log(msg);
        }

        public static void LogError(string msg, LoggerFile file)
        {
            Debug.LogError(msg);
        }
    }
}
