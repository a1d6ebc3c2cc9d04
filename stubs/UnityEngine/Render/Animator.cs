// Stand-in for UnityEngine.Animator: it keeps its parameters by name and plays nothing.
using System.Collections.Generic;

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

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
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
}
