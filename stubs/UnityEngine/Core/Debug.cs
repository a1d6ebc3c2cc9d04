// Stand-in for UnityEngine.Debug: messages to standard output and to Application.logMessageReceived; lines draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(LogType type, string message, Exception exception = null)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + message);
            if (Application.HasLogHandler)
            {
                Application.RaiseLog(message, exception != null ? exception.StackTrace ?? "" : Environment.StackTrace, type);
            }
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception);
            Console.WriteLine(exception.StackTrace);
        }

        /// <summary>
        /// This stub always checks the condition and logs a failed assertion. Unity compiles
        /// Debug.Assert calls only when UNITY_ASSERTIONS is defined, so release players skip them.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }
}
