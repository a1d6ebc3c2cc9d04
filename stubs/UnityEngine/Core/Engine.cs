// Stand-in for Unity's object world: the live objects, their lifecycle messages, Destroy and Invoke.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static bool s_BehavioursDirty;
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        sealed class InvokeEntry
        {
            internal MonoBehaviour target;
            internal string method;
            internal double time;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go))
            {
                s_Roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        // Active live objects, roots first then depth first.
        internal static IEnumerable<GameObject> ActiveObjects(bool rootsOnly)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (root.m_Destroyed || !root.m_ActiveSelf)
                {
                    continue;
                }
                if (rootsOnly)
                {
                    yield return root;
                    continue;
                }
                Stack<Transform> stack = new Stack<Transform>();
                stack.Push(root.m_Transform);
                while (stack.Count > 0)
                {
                    Transform t = stack.Pop();
                    yield return t.m_GameObject;
                    for (int i = t.m_Children.Count - 1; i >= 0; i--)
                    {
                        if (t.m_Children[i].m_GameObject.m_ActiveSelf)
                        {
                            stack.Push(t.m_Children[i]);
                        }
                    }
                }
            }
        }

        // Behaviours for one pass of messages, without the destroyed ones.
        internal static MonoBehaviour[] Snapshot()
        {
            if (s_BehavioursDirty)
            {
                s_Behaviours.RemoveAll(b => !b.m_Registered);
                s_BehavioursDirty = false;
            }
            return s_Behaviours.ToArray();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform))
            {
                return go.m_Transform;
            }
            if (type == typeof(RectTransform))
            {
                return MakeRectTransform(go);
            }
            if (type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add the abstract class " + type.Name);
                return null;
            }
            AddRequired(go, type);
            if (IsUiType(type))
            {
                MakeRectTransform(go);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_Live)
            {
                Register(c);
                if (go.IsLiveActive)
                {
                    Activate(c);
                }
            }
            return c;
        }

        // [RequireComponent(typeof(X))]: X is added first, as Unity does.
        static void AddRequired(GameObject go, Type type)
        {
            foreach (object a in type.GetCustomAttributes(true))
            {
                if (a.GetType().Name != "RequireComponent")
                {
                    continue;
                }
                foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type required = f.GetValue(a) as Type;
                    if (required != null && required != type && go.GetComponent(required) == null)
                    {
                        AddComponent(go, required);
                    }
                }
            }
        }

        // uGUI components live on a RectTransform.
        static bool IsUiType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                string ns = t.Namespace;
                // Any type in UnityEngine.EventSystems counts as UI here, so adding an EventSystem
                // or an input module also turns the object's Transform into a RectTransform. In
                // Unity, those components keep a plain Transform.
                if (ns == "UnityEngine.UI" || ns == "UnityEngine.EventSystems" || (t.Name == "Canvas" && ns == "UnityEngine"))
                {
                    return true;
                }
            }
            return false;
        }

        // Unity replaces the Transform by a RectTransform in place.
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform rt)
            {
                return rt;
            }
            rt = new RectTransform();
            rt.m_GameObject = go;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            go.m_Components[0] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.m_Registered)
                {
                    mb.m_Registered = true;
                    s_Behaviours.Add(mb);
                }
            }
            else
            {
                c.OnRegister();
            }
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Registered)
                {
                    mb.m_Registered = false;
                    s_BehavioursDirty = true;
                }
                Coroutines.Stop(mb, co => true);
            }
            else
            {
                c.OnUnregister();
            }
        }

        // Awake (once) and OnEnable of a component on an object that became active.
        internal static void Activate(Component c)
        {
            (c as Animator)?.ActiveChanged(true);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
            {
                return;
            }
            Messages m = Messages.Of(mb.GetType());
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, m.Awake);
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.IsLiveActive)
            {
                mb.m_OnEnableCalled = true;
                Messages.Call(mb, m.OnEnable);
            }
        }

        static void Deactivate(Component c)
        {
            (c as Animator)?.ActiveChanged(false);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Call(mb, Messages.Of(mb.GetType()).OnDisable);
            }
            Coroutines.Stop(mb, co => true);
        }

        // The object (and its children that are active themselves) became active or inactive in the world.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            List<GameObject> affected = new List<GameObject>();
            CollectActiveSelf(go.m_Transform, affected);
            foreach (GameObject g in affected)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (g.IsLiveActive != active || c.m_Destroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        Activate(c);
                    }
                    else
                    {
                        Deactivate(c);
                    }
                }
            }
        }

        static void CollectActiveSelf(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    CollectActiveSelf(child, into);
                }
            }
        }

        static void CollectAll(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                CollectAll(child, into);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_Registered || !mb.m_GameObject.IsLiveActive)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                Activate(mb);
            }
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Call(mb, Messages.Of(mb.GetType()).OnDisable);
            }
        }

        // Start before the first Update, for the behaviours that are active and enabled.
        internal static void RunStarts()
        {
            // Start calls for behaviours that appear during Start run in later passes. Behaviours
            // still unstarted after ten passes wait until the next call, so they also miss
            // RunMessage until then. Unity sets no such pass limit.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Snapshot())
                {
                    if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    any = true;
                    Messages.Call(mb, Messages.Of(mb.GetType()).Start);
                }
                if (!any)
                {
                    return;
                }
            }
        }

        internal static void RunMessage(Func<Messages, MethodInfo> which)
        {
            foreach (MonoBehaviour mb in Snapshot())
            {
                if (!mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo mi = which(Messages.Of(mb.GetType()));
                if (mi != null)
                {
                    Messages.Call(mb, mi);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.s_Time + time });
        }

        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0)
            {
                return;
            }
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (Time.s_Time < e.time - 1e-6)
                {
                    continue;
                }
                s_Invokes.Remove(e);
                if (e.target == null)
                {
                    continue;
                }
                MethodInfo mi = Messages.Find(e.target.GetType(), e.method, 0);
                if (mi == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.target, mi);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_TimedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
                return;
            }
            if (!obj.m_DestroyPending)
            {
                obj.m_DestroyPending = true;
                s_DestroyQueue.Add(obj);
            }
        }

        // End of frame: the Destroy calls of this frame and the timed ones that are due.
        internal static void RunDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.s_Time >= s_TimedDestroys[i].Value - 1e-6)
                {
                    ScheduleDestroy(s_TimedDestroys[i].Key, 0f);
                    s_TimedDestroys.RemoveAt(i);
                }
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    obj.m_DestroyPending = false;
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                // Objects that are neither a GameObject nor a Component are only marked destroyed
                // here, and they get no message. Unity sends OnDisable and OnDestroy to a
                // destroyed ScriptableObject.
                obj.m_Destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.IsLiveActive)
            {
                ActivationChanged(go, false);
            }
            List<GameObject> all = new List<GameObject>();
            CollectAll(go.m_Transform, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && g.m_Live)
                    {
                        mb.m_Awoken = false;
                        Messages.Call(mb, Messages.Of(mb.GetType()).OnDestroy);
                    }
                }
            }
            if (go.m_Destroyed)
            {
                return;
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            else
            {
                RemoveRoot(go);
            }
            all.Clear();
            CollectAll(go.m_Transform, all);
            foreach (GameObject g in all)
            {
                Forget(g);
            }
        }

        static void Forget(GameObject g)
        {
            if (g.m_Destroyed)
            {
                return;
            }
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components)
            {
                c.m_Destroyed = true;
                Unregister(c);
            }
            if (g.m_Transform.m_Parent == null)
            {
                RemoveRoot(g);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Messages.Call(mb, Messages.Of(mb.GetType()).OnDisable);
                }
                if (mb.m_Awoken && !mb.m_Destroyed)
                {
                    mb.m_Awoken = false;
                    Messages.Call(mb, Messages.Of(mb.GetType()).OnDestroy);
                }
            }
            if (c.m_Destroyed)
            {
                return;
            }
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
            Unregister(c);
        }

        // Scene change: every object not kept by DontDestroyOnLoad goes, with its messages.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_DontDestroy)
                {
                    DestroyNow(root);
                }
            }
        }

        internal static void SendQuit()
        {
            foreach (MonoBehaviour mb in Snapshot())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Messages.Call(mb, Messages.Of(mb.GetType()).OnApplicationQuit);
                }
            }
        }

    }
}
