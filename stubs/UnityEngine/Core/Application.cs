// Stand-in for UnityEngine.Application: data folders, the log event and Quit.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get { return Host.PersistentDataPath; }
        }

        // The project's data/ folder.
        public static string streamingAssetsPath
        {
            get { return Host.DataPath; }
        }

        // The player's <Game>_Data folder: a folder inside persistentDataPath, so "dataPath/../X" stays in it.
        public static string dataPath
        {
            get { return Path.Combine(Host.PersistentDataPath, "Data").Replace('\\', '/'); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying
        {
            // Always true, as in a built player; in Unity's editor it is false outside Play mode.
            get { return true; }
        }

        public static void Quit()
        {
            // Only sets Host's flag; Unity's Quit closes the player and is ignored in the editor.
            Host.s_QuitRequested = true;
        }

        internal static bool HasLogHandler
        {
            get { return logMessageReceived != null; }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("[Exception] in logMessageReceived: " + e);
            }
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
