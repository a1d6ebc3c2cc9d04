// Stand-in for NGUI's EventDelegate: a callback, or a method of a MonoBehaviour called by name with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // A value handed to the method's parameter of the same position.
    [Serializable]
    public class Parameter
    {
        /// <summary>
        /// NGUI's Parameter can also name a field or property of obj whose value is passed. This
        /// stub has no such name, so Execute always passes the object itself, or a default when it
        /// is null.
        /// </summary>
        public UnityEngine.Object obj;
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;

    Callback mCachedCallback;
    MethodInfo mMethod;
    bool mCached;

    // For the prefab descriptions (Unity's serializer makes it so).
    EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCachedCallback = call;
        mCached = true;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public Parameter[] parameters
    {
        get
        {
            if (!mCached)
            {
                Cache();
            }
            return mParameters;
        }
    }

    void Cache()
    {
        mCached = true;
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return;
        }
        mMethod = FindMethod(mTarget.GetType(), mMethodName);
        if (mMethod == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return;
        }
        int count = mMethod.GetParameters().Length;
        if (mParameters == null || mParameters.Length != count)
        {
            mParameters = new Parameter[count];
            for (int i = 0; i < count; i++)
            {
                mParameters[i] = new Parameter();
            }
        }
    }

    // The most derived instance method of that name (an override or a hiding method wins over the base one).
    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name)
                {
                    return m;
                }
            }
        }
        return null;
    }

    public bool Execute()
    {
        if (!mCached)
        {
            Cache();
        }
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mMethod == null || mTarget == null)
        {
            return false;
        }
        ParameterInfo[] infos = mMethod.GetParameters();
        object[] args = null;
        if (infos.Length > 0)
        {
            args = new object[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                UnityEngine.Object o = mParameters[i].obj;
                if (o != null)
                {
                    args[i] = o;
                }
                else if (infos[i].HasDefaultValue)
                {
                    args[i] = infos[i].DefaultValue;
                }
                else if (infos[i].ParameterType.IsValueType)
                {
                    args[i] = Activator.CreateInstance(infos[i].ParameterType);
                }
            }
        }
        try
        {
            mMethod.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    bool SameAs(EventDelegate other)
    {
        if (mCachedCallback != null || other.mCachedCallback != null)
        {
            return mCachedCallback == other.mCachedCallback;
        }
        return mTarget == other.mTarget && mMethodName == other.mMethodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A copy: a callback may change the list.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, new EventDelegate(callback));
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.SameAs(ev))
            {
                return del;
            }
        }
        list.Add(ev);
        return ev;
    }

    /// <summary>
    /// NGUI's Set does nothing on a null list and returns the new delegate. This one returns
    /// nothing, and list.Clear throws on a null list.
    /// </summary>
    internal static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }
}
