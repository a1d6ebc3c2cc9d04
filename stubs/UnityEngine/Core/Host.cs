// The engine's frame loop, which Unity runs and here run/ and the tests call: frames, input, clicks, scenes, folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        internal static bool s_QuitRequested;
        static bool s_QuitSent;
        internal static bool s_InOnGUI;
        static readonly Queue<string> s_Clicks = new Queue<string>();
        static string s_ClickedCaption;
        static string s_PersistentDataPath;
        static string s_DataPath;

        public static bool QuitRequested
        {
            get { return s_QuitRequested; }
        }

        // The caption clicked in this frame (or null).
        public static string ClickedCaption
        {
            get { return s_ClickedCaption; }
        }

        // The live root objects (the scene's and the DontDestroyOnLoad ones).
        public static IEnumerable<GameObject> Roots
        {
            get { return Engine.s_Roots.FindAll(go => !go.m_Destroyed); }
        }

        public static string PersistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Environment.GetEnvironmentVariable("LORVETRO_PERSISTENT");
                    if (string.IsNullOrEmpty(s_PersistentDataPath))
                    {
                        s_PersistentDataPath = Path.Combine(ProjectRoot(), "persistent");
                    }
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    s_DataPath = Environment.GetEnvironmentVariable("LORVETRO_DATA");
                    if (string.IsNullOrEmpty(s_DataPath))
                    {
                        s_DataPath = Path.Combine(ProjectRoot(), "data");
                    }
                }
                return s_DataPath;
            }
            set { s_DataPath = value; }
        }

        // The folder holding LORVETRO.csproj, above the running program (or above the current folder).
        static string ProjectRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "LORVETRO.csproj")))
                    {
                        return dir.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        public static void RegisterScene(string sceneName, Action createRoots)
        {
            SceneManagement.SceneManager.Register(sceneName, createRoots);
        }

        // Down on the next frame, held that frame, up the frame after.
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        // On the next frame: IMGUI buttons with that caption answer true, and the active objects of that name get OnClick.
        public static void Click(string text)
        {
            s_Clicks.Enqueue(text);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !s_QuitRequested; i++)
            {
                Step();
            }
        }

        // True if Application.Quit was called.
        public static bool RunUntilQuit(int maxFrames)
        {
            for (int i = 0; i < maxFrames && !s_QuitRequested; i++)
            {
                Step();
            }
            return s_QuitRequested;
        }

        // One frame, in Unity's order.
        public static void Step()
        {
            SceneManagement.SceneManager.ProcessLoads();
            Time.s_FrameCount++;
            Input.BeginFrame();
            s_ClickedCaption = s_Clicks.Count > 0 ? s_Clicks.Dequeue() : null;
            if (s_ClickedCaption != null)
            {
                foreach (GameObject go in new List<GameObject>(Engine.ActiveObjects(false)))
                {
                    if (go.name == s_ClickedCaption && go.IsLiveActive)
                    {
                        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            Engine.RunStarts();
            if (Time.s_TimeScale > 0f)
            {
                Engine.RunMessage(m => m.FixedUpdate);
                Physics2D.Simulate();
                Coroutines.Resume(Coroutines.Wait.FixedUpdate);
            }
            Engine.RunMessage(m => m.Update);
            Coroutines.Resume(Coroutines.Wait.NextFrame);
            Animator.Tick(Time.deltaTime);
            Engine.RunInvokes();
            Engine.RunMessage(m => m.LateUpdate);
            s_InOnGUI = true;
            Engine.RunMessage(m => m.OnGUI);
            s_InOnGUI = false;
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            Engine.RunDestroys();
            SceneManagement.SceneManager.ProcessLoads();
            if (s_QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                Engine.SendQuit();
            }
            Time.Advance();
        }
    }
}
