// Stand-in for UnityEngine.Animation, AnimationState and AnimationCurve (legacy animation): values only, nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
    }

    public sealed class Animation : Behaviour
    {
        public bool playAutomatically { get; set; } = true;
        public AnimationCullingType cullingType { get; set; }

        // the clips that Play started and Stop has not stopped
        private HashSet<string> m_Playing = new HashSet<string>();

        /// <summary>
        /// Any name is recorded and true is returned, and IsPlaying stays true until Stop. In
        /// Unity, Play returns false for an unknown clip, stops the other clips in its layer, and a
        /// clip that does not loop stops playing at its end.
        /// </summary>
        public bool Play(string animation)
        {
            m_Playing.Add(animation);
            return true;
        }

        public void Stop()
        {
            m_Playing.Clear();
        }

        public void Stop(string name)
        {
            m_Playing.Remove(name);
        }

        public bool IsPlaying(string name)
        {
            return m_Playing.Contains(name);
        }
    }

    public sealed class AnimationState
    {
        private List<Transform> m_Mixing = new List<Transform>();

        public void AddMixingTransform(Transform mix, bool recursive)
        {
            m_Mixing.Add(mix);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Evaluate interpolates linearly between the keys and holds the end values
    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f;
                    return a.value + (b.value - a.value) * t;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
