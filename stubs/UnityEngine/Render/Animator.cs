// Stand-in for UnityEngine.Animator: it keeps its parameters by name and plays nothing but the animation events
// that a prefab description gives for a value of an int parameter (the clip's length and its events), or for its
// default state (a clip with no parameter, played each time its object becomes active). As in Unity, an animator
// whose object becomes inactive forgets its parameters and its clip.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }

    public class Animator : Behaviour
    {
        // parameters are not copied by Instantiate: a copy starts with its own empty tables
        [System.NonSerialized]
        private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        [System.NonSerialized]
        private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        // the clips by parameter value, from the prefab description (shared by copies)
        public List<AnimatorClipEvents> clips;
        [NonSerialized]
        private AnimatorClipEvents m_Clip;
        [NonSerialized]
        private float m_ClipTime;
        static readonly List<Animator> s_Playing = new List<Animator>();

        public void SetInteger(string name, int value)
        {
            int old;
            bool changed = !m_Ints.TryGetValue(name, out old) || old != value;
            m_Ints[name] = value;
            if (changed && clips != null)
            {
                AnimatorClipEvents clip = clips.Find(c => c.parameter == name && c.value == value);
                if (clip != null || (m_Clip != null && m_Clip.parameter == name))
                {
                    Play(clip);
                }
            }
        }

        void Play(AnimatorClipEvents clip)
        {
            m_Clip = clip;
            m_ClipTime = -1f;
            if (clip != null && !s_Playing.Contains(this))
            {
                s_Playing.Add(this);
            }
        }

        // The object became active (the default state plays) or inactive (parameters and clip are dropped).
        internal void ActiveChanged(bool active)
        {
            if (active)
            {
                AnimatorClipEvents clip = clips?.Find(c => string.IsNullOrEmpty(c.parameter));
                if (clip != null)
                {
                    Play(clip);
                }
                return;
            }
            m_Ints.Clear();
            m_Bools.Clear();
            m_Clip = null;
        }

        // Each frame: the playing clips advance by deltaTime * speed and send the events they pass.
        internal static void Tick(float deltaTime)
        {
            foreach (Animator a in s_Playing.ToArray())
            {
                if (a == null || a.m_Clip == null)
                {
                    s_Playing.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                AnimatorClipEvents clip = a.m_Clip;
                float from = a.m_ClipTime;
                float to = from < 0f ? 0f : from + deltaTime * a.speed;
                if (to == from)
                {
                    continue;
                }
                a.m_ClipTime = to;
                foreach (AnimationEvent e in clip.events)
                {
                    if (e.time > from && e.time <= to && a.m_Clip == clip)
                    {
                        a.Fire(e);
                    }
                }
                if (a.m_Clip == clip && to >= clip.length)
                {
                    if (clip.loop && clip.length > 0f)
                    {
                        a.m_ClipTime = -1f;
                    }
                    else
                    {
                        a.m_Clip = null;
                    }
                }
            }
        }

        // As Unity: the function on the scripts of the animator's object, given the parameter its type asks for.
        void Fire(AnimationEvent e)
        {
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo mi = Messages.Find(mb.GetType(), e.functionName, -1);
                if (mi == null)
                {
                    continue;
                }
                object arg = null;
                ParameterInfo[] ps = mi.GetParameters();
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    arg = t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(string) ? e.stringParameter : (object)e;
                }
                Messages.Call(mb, mi, arg);
            }
        }

        public int GetInteger(string name)
        {
            m_Ints.TryGetValue(name, out int value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        // a trigger is a bool that stays set until a transition would use it
        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
        }
    }

    // One clip of the description: played while the int parameter has this value; its events in seconds.
    [Serializable]
    public class AnimatorClipEvents
    {
        public string parameter;
        public int value;
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }
}
