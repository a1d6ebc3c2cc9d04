// The engine's frame loop, which Unity runs and here run/ and the tests call: frames, input (keys, mouse clicks, drags
// and position, typed text), scenes, folders.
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
        // Mouse presses to come: a click (by name) or a drag (by path, to a point across the object).
        static readonly Queue<(string target, bool drag, float to)> s_Presses = new Queue<(string, bool, float)>();
        static (string target, bool drag, float to) s_Press;
        static List<GameObject> s_Pressed;
        static string s_ClickedCaption;
        static string[] s_ToType;
        static Queue<string> s_Typed;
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

        // A mouse click, as NGUI sees it: the active objects of that name get OnPress(true) on the next frame, and
        // OnPress(false) and OnClick the frame after, when IMGUI buttons with that caption answer true.
        public static void Click(string text)
        {
            s_Presses.Enqueue((text, false, 0f));
        }

        // A mouse drag: the active object at that path ("a/b") is pressed on the next frame; the frame after, the pointer
        // is dragged across it to `to` (0 its left edge, 1 its right edge: OnDrag) and released (OnPress(false), no click).
        public static void Drag(string path, float to)
        {
            s_Presses.Enqueue((path, true, to));
        }

        // While a dragged object gets OnDrag: where the pointer is across it (0 its left edge, 1 its right edge).
        internal static float DragPoint
        {
            get { return s_Press.to; }
        }

        // The mouse moves to that screen position (pixels from the bottom left).
        public static void MoveMouse(Vector2 position)
        {
            Input.s_MousePosition = new Vector3(position.x, position.y, 0f);
        }

        // On the next frame, the IMGUI text fields drawn get these texts, one each in drawing order.
        public static void Type(string[] texts)
        {
            s_ToType = texts;
        }

        // The text a field drawn now gets: the next typed one, else its own.
        internal static string Typed(string text)
        {
            return s_InOnGUI && s_Typed != null && s_Typed.Count > 0 ? s_Typed.Dequeue() : text;
        }

        // NGUI's raycast reaches only objects whose collider is on; an object without one is reached by name.
        static bool Reachable(GameObject go)
        {
            if (go == null || !go.IsLiveActive)
            {
                return false;
            }
            Collider2D c2 = go.GetComponent<Collider2D>();
            Collider c3 = go.GetComponent<Collider>();
            return (c2 == null && c3 == null) || (c2 != null && c2.enabled) || (c3 != null && c3.enabled);
        }

        // The press of a click or drag on one frame, its release (and click) on the next.
        static void PointerStep()
        {
            s_ClickedCaption = null;
            if (s_Pressed != null)
            {
                foreach (GameObject go in s_Pressed)
                {
                    if (s_Press.drag)
                    {
                        go.SendMessage("OnDrag", Vector2.zero, SendMessageOptions.DontRequireReceiver);
                    }
                    go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    if (!s_Press.drag && Reachable(go))
                    {
                        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                }
                s_ClickedCaption = s_Press.drag ? null : s_Press.target;
                s_Pressed = null;
                return;
            }
            if (s_Presses.Count == 0)
            {
                return;
            }
            s_Press = s_Presses.Dequeue();
            if (s_Press.drag)
            {
                s_Pressed = new List<GameObject> { GameObject.Find(s_Press.target) };
                s_Pressed.RemoveAll(go => !Reachable(go));
            }
            else
            {
                s_Pressed = new List<GameObject>(Engine.ActiveObjects(false)).FindAll(go => go.name == s_Press.target && Reachable(go));
            }
            foreach (GameObject go in s_Pressed)
            {
                go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            }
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
            PointerStep();
            s_Typed = s_ToType != null ? new Queue<string>(s_ToType) : null;
            s_ToType = null;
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
