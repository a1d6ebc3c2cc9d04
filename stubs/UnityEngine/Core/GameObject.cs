// Stand-in for UnityEngine.GameObject: components, activation, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_DontDestroy;
        internal bool m_Live;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name, false);
            Engine.AddRoot(this);
        }

        // For clones and prefab placeholders: not yet in the world.
        internal GameObject(string name, bool asset)
        {
            Init(name, asset);
        }

        void Init(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            m_Live = !asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored as the layer in this stub, unlike Unity, which accepts only layers
            // 0 to 31 and reports an error for any other value.
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is kept as the tag in this stub, unlike Unity, which throws when the tag
            // is not defined in the project's tag list.
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Active and in the world (not a prefab asset).
        internal bool IsLiveActive
        {
            get { return m_Live && !m_Destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = IsLiveActive;
            m_ActiveSelf = value;
            bool now = IsLiveActive;
            if (was != now)
            {
                Engine.ActivationChanged(this, now);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            List<Component> list = m_Components;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            List<Component> list = m_Components;
            for (int i = 0; i < list.Count; i++)
            {
                if (type.IsInstanceOfType(list[i]))
                {
                    return list[i];
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            AddComponentsOf(this, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return FindInChildren<T>(this, includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                T c = go.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        static void AddComponentsOf<T>(GameObject go, List<T> found)
        {
            List<Component> list = go.m_Components;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is T t)
                {
                    found.Add(t);
                }
            }
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return default(T);
            }
            T c = go.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                c = FindInChildren<T>(children[i].m_GameObject, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            AddComponentsOf(go, found);
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                CollectInChildren(children[i].m_GameObject, includeInactive, found);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messages.SendMessage(this, methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.SendMessage(this, methodName, null, options);
        }

        // Finds an active object by name, or by a path "a/b" ("/a/b" starts at a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name[0] == '/';
            if (fromRoot)
            {
                name = name.Substring(1);
            }
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            string rest = slash < 0 ? null : name.Substring(slash + 1);
            foreach (GameObject go in Engine.ActiveObjects(fromRoot))
            {
                if (go.name != first)
                {
                    continue;
                }
                if (rest == null)
                {
                    return go;
                }
                Transform t = go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws for an undefined tag.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.ActiveObjects(false))
            {
                if (go.m_Tag == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
