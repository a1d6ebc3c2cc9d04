// Stand-in for Unity's script messages: methods found by name on the script's class chain, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds a script's message methods by reflection, caching them per type in Of and per name and
    /// parameter count in Find, and invokes them for the frame loop, StartCoroutine by name and
    /// SendMessage, where an exception thrown inside the called method is logged and does not
    /// escape.
    /// </summary>
    internal sealed class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_ByName = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object[] s_NoArgs = new object[0];

        internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy,
            OnApplicationQuit, OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D;

        internal static Messages Of(Type type)
        {
            Messages m;
            if (!s_Cache.TryGetValue(type, out m))
            {
                m = new Messages();
                m.Awake = Find(type, "Awake", 0);
                m.Start = Find(type, "Start", 0);
                m.Update = Find(type, "Update", 0);
                m.FixedUpdate = Find(type, "FixedUpdate", 0);
                m.LateUpdate = Find(type, "LateUpdate", 0);
                m.OnGUI = Find(type, "OnGUI", 0);
                m.OnEnable = Find(type, "OnEnable", 0);
                m.OnDisable = Find(type, "OnDisable", 0);
                m.OnDestroy = Find(type, "OnDestroy", 0);
                m.OnApplicationQuit = Find(type, "OnApplicationQuit", 0);
                m.OnTriggerEnter2D = Find(type, "OnTriggerEnter2D", 1);
                m.OnTriggerStay2D = Find(type, "OnTriggerStay2D", 1);
                m.OnTriggerExit2D = Find(type, "OnTriggerExit2D", 1);
                s_Cache[type] = m;
            }
            return m;
        }

        // The most derived method of that name with that many parameters (-1: 0 or 1), public or not.
        internal static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo found;
            if (s_ByName.TryGetValue((type, name, args), out found))
            {
                return found;
            }
            // The walk stops below MonoBehaviour, so only script classes are searched. A miss is
            // cached as null as well, so the reflection runs once for each key.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = mi.GetParameters().Length;
                    if (n == args || (args == -1 && n <= 1))
                    {
                        found = mi;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_ByName[(type, name, args)] = found;
            return found;
        }

        // Calls a message; an exception is logged as Unity does; a returned IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour target, MethodInfo method, object arg = null)
        {
            if (method == null)
            {
                return;
            }
            object result;
            try
            {
                result = method.Invoke(target, method.GetParameters().Length == 0 ? s_NoArgs : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (result is IEnumerator routine && method.ReturnType != typeof(void))
            {
                target.StartCoroutine(routine);
            }
        }

        // StartCoroutine(string[, value]): calls the method and returns what it returns.
        internal static object CallByName(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo mi = Find(target.GetType(), methodName, value == null ? -1 : 1);
            if (mi == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            try
            {
                return mi.Invoke(target, mi.GetParameters().Length == 0 ? s_NoArgs : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.IsLiveActive)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    MethodInfo mi = Find(mb.GetType(), methodName, value == null ? -1 : 1);
                    if (mi == null)
                    {
                        continue;
                    }
                    received = true;
                    try
                    {
                        mi.Invoke(mb, mi.GetParameters().Length == 0 ? s_NoArgs : new object[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
