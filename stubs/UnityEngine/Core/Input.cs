// Stand-in for UnityEngine.Input: keys pressed by the host (Host.PressKey), the mouse where the host put it
// (Host.MoveMouse, in screen pixels from the bottom left); no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_Pending = new List<KeyCode>();
        static readonly List<KeyCode> s_ReleaseNext = new List<KeyCode>();
        internal static Vector3 s_MousePosition;

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return s_Down.Count > 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static Vector2 mouseScrollDelta
        {
            get { return Vector2.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }

        internal static void Press(KeyCode key)
        {
            s_Pending.Add(key);
        }

        // Frame start: last frame's keys come up (unless pressed again), the pressed ones go down and are held for this frame.
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            List<KeyCode> stillHeld = new List<KeyCode>();
            foreach (KeyCode k in s_ReleaseNext)
            {
                // Pressed again on the next frame: stays held (no up, no new down).
                if (s_Pending.Remove(k))
                {
                    stillHeld.Add(k);
                    continue;
                }
                s_Held.Remove(k);
                s_Up.Add(k);
            }
            s_ReleaseNext.Clear();
            s_ReleaseNext.AddRange(stillHeld);
            foreach (KeyCode k in s_Pending)
            {
                s_Down.Add(k);
                s_Held.Add(k);
                s_ReleaseNext.Add(k);
            }
            s_Pending.Clear();
        }

    }
}
