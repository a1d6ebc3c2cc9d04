/*
 * Forwards error and exception log messages to a remote log store as HTTP GET requests. Awake
 * subscribes HandleLog to Application.logMessageReceived, and OnDisable removes it. HandleLog
 * filters messages, builds an escaped query from device info, the message and the package name,
 * then starts SendData as a coroutine. LogInfo and LogDebug print through Debug, so an error
 * logged through them raises a log message that can also reach HandleLog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace LORVETRO
{
    public class LogOutService : Stars.SingletonMonoBehaviour<LogOutService>
    {
        protected string project = "YOUR_LOG_PROJECT";
        protected string logstore = "YOUR_LOGSTORE";
        protected string serviceAddr = "cn-shanghai.log.aliyuncs.com";
        /// <summary>
        /// Holds only the most recently sent stack trace, which HandleLog uses to skip repeats.
        /// </summary>
        private string lastStack = "";

        #region
        private void PartialAwake()
        {
            project = "YOUR_LOG_PROJECT";
            logstore = "YOUR_LOGSTORE";
            serviceAddr = "cn-shanghai.log.aliyuncs.com";
        }
        #endregion
        protected override void Awake()
        {
            base.Awake();
			#region
			PartialAwake();
			#endregion
            Application.logMessageReceived += HandleLog;
        }
        public void OnDisable()
        {
            Application.logMessageReceived -= HandleLog;
        }
		

        public void HandleLog(string logString, string stackTrace, LogType type)
        {
            // 是否发送LogOut日志，常用于debug模式时的开关
            if (!FTConfig.setupConfig.allowSendLog)
            {
                return;
            }

            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                    break;
                default:
                    return;
            }
            if (string.IsNullOrEmpty(stackTrace))
            {
                return;
            }

            // A trace is skipped when it appears inside the last one sent, so one error repeated
            // back to back is sent once, while traces A, B, A are all three sent.
            if (lastStack.Contains(stackTrace))
            {
                return;
            }

            lastStack = stackTrace;
            var url = "";
            url += $"GPU_Name_={UnityWebRequest.EscapeURL(SystemInfo.graphicsDeviceName)}";
            url += $"&GPU_Memory={UnityWebRequest.EscapeURL($"{SystemInfo.graphicsMemorySize}M")}";
            url += $"&CPU_Count={UnityWebRequest.EscapeURL($"{SystemInfo.processorCount}")}";
            url += $"&Device_Name={UnityWebRequest.EscapeURL(SystemInfo.deviceName)}";
            url += $"&Device_Type={UnityWebRequest.EscapeURL($"{SystemInfo.deviceType}")}";
            url += $"&Device_OS={UnityWebRequest.EscapeURL(SystemInfo.operatingSystem)}";
            url += $"&Device_Memory={UnityWebRequest.EscapeURL($"{SystemInfo.systemMemorySize}M")}";
            url += $"&A_StackTrace={UnityWebRequest.EscapeURL(stackTrace)}";
            url += $"&A_Message={UnityWebRequest.EscapeURL(logString)}";
            url += $"&A_Package={UnityWebRequest.EscapeURL(FTConfig.setupConfig.packageName)}";

            // Builds the track endpoint from the project, service address and log store, appending
            // the escaped fields after the API version parameter.
            url = $"https://{this.project}.{this.serviceAddr}/logstores/{this.logstore}/track?APIVersion=0.6.0&{url}";
            StartCoroutine(SendData(url));
        }

        /// <summary>
        /// Waits for the request to complete; the response is not read.
        /// </summary>
        public IEnumerator SendData(string url)
        {
            var request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
        }

        public void LogInfo(string info, LogType logType = LogType.Log)
        {
            StartCoroutine(IELog(info, logType));
        }

        public void LogDebug(string info)
        {
            if (FTConfig.logDebug)
            {
                StartCoroutine(IELog(info, LogType.Log));
            }
        }

        /// <summary>
        /// Finishes in its first step, so StartCoroutine prints synchronously. Assert and Exception
        /// types print nothing.
        /// </summary>
        IEnumerator IELog(string info, LogType logType)
        {
            switch (logType)
            {
                case LogType.Log:
                    Debug.Log(info);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(info);
                    break;
                case LogType.Error:
                    Debug.LogError(info);
                    break;
            }
            yield break;
        }
    }
}
