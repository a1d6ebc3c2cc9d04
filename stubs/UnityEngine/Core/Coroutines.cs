// Stand-in for Unity's coroutines: Coroutine, the yield instructions and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Coroutines.Wait m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitTime;
        internal AsyncOperation m_WaitOp;
        internal List<Coroutine> m_Waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Seconds;
        float m_Until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            m_Seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0f)
                {
                    m_Until = Time.realtimeSinceStartup + m_Seconds;
                }
                // The wait ends once real time is within 1e-5 seconds of the target. Unity's
                // WaitForSecondsRealtime has no such tolerance and keeps waiting until the target
                // time is reached.
                if (Time.realtimeSinceStartup < m_Until - 1e-5f)
                {
                    return true;
                }
                m_Until = -1f;
                return false;
            }
        }
    }

    // The scheduler: each running coroutine waits for one thing; Host resumes them in its phases.
    internal static class Coroutines
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Child,
            Async
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly List<Coroutine> s_Buffer = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.m_GameObject.IsLiveActive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            if (owner.m_Coroutines == null)
            {
                owner.m_Coroutines = new List<Coroutine>();
            }
            owner.m_Coroutines.Add(co);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            if (owner.m_Coroutines == null)
            {
                return;
            }
            foreach (Coroutine co in owner.m_Coroutines.ToArray())
            {
                if (match(co))
                {
                    Kill(co);
                }
            }
        }

        static void Kill(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = Wait.None;
            co.m_Owner.m_Coroutines.Remove(co);
            s_Running.Remove(co);
        }

        static void Finish(Coroutine co)
        {
            Kill(co);
            if (co.m_Waiters == null)
            {
                return;
            }
            foreach (Coroutine waiter in co.m_Waiters)
            {
                if (!waiter.m_Done && waiter.m_Wait == Wait.Child)
                {
                    waiter.m_Wait = Wait.None;
                    Advance(waiter);
                }
            }
        }

        // Runs the coroutine until its next yield that waits.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (!co.m_Done)
                    {
                        Kill(co);
                    }
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds ws)
                {
                    co.m_Wait = Wait.Seconds;
                    co.m_WaitFrame = Time.s_FrameCount;
                    co.m_WaitTime = Time.s_Time + ws.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = Wait.EndOfFrame;
                    return;
                }
                if (y is WaitForFixedUpdate)
                {
                    co.m_Wait = Wait.FixedUpdate;
                    return;
                }
                if (y is Coroutine child)
                {
                    if (child.m_Done)
                    {
                        continue;
                    }
                    if (child.m_Waiters == null)
                    {
                        child.m_Waiters = new List<Coroutine>();
                    }
                    child.m_Waiters.Add(co);
                    co.m_Wait = Wait.Child;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone)
                    {
                        continue;
                    }
                    co.m_Wait = Wait.Async;
                    co.m_WaitOp = op;
                    return;
                }
                co.m_Wait = Wait.NextFrame;
                co.m_WaitFrame = Time.s_FrameCount;
                return;
            }
        }

        // Resumes the coroutines that were waiting for this phase when it began.
        internal static void Resume(Wait kind)
        {
            s_Buffer.Clear();
            foreach (Coroutine co in s_Running)
            {
                if (Ready(co, kind))
                {
                    s_Buffer.Add(co);
                }
            }
            if (s_Buffer.Count == 0)
            {
                return;
            }
            Coroutine[] ready = s_Buffer.ToArray();
            foreach (Coroutine co in ready)
            {
                if (!co.m_Done && Ready(co, kind))
                {
                    co.m_Wait = Wait.None;
                    co.m_WaitOp = null;
                    Advance(co);
                }
            }
        }

        static bool Ready(Coroutine co, Wait kind)
        {
            switch (co.m_Wait)
            {
                case Wait.NextFrame:
                    return kind == Wait.NextFrame && co.m_WaitFrame < Time.s_FrameCount;
                case Wait.Seconds:
                    return kind == Wait.NextFrame && co.m_WaitFrame < Time.s_FrameCount && Time.s_Time >= co.m_WaitTime - 1e-6;
                case Wait.Async:
                    return kind == Wait.NextFrame && co.m_WaitOp.isDone;
                default:
                    return co.m_Wait == kind;
            }
        }

    }
}
