// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Wait;
        internal int m_YieldFrame;
        internal float m_WakeTime;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone = true;
        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Progress is only ever 0 or 1 here, and a new operation counts as done from the start;
        /// Unity reports values in between while an operation runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        /// <summary>
        /// Here the priority is only a stored value, whereas Unity uses it to order pending
        /// asynchronous operations.
        /// </summary>
        public int priority { get; set; }
    }

    internal static class Coroutines
    {
        enum Phase { Update, EndOfFrame }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed) return null;
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Root = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Running)
            {
                if (c.m_Owner != owner || c.m_Done) continue;
                if ((co != null && c == co) || (routine != null && c.m_Root == routine) || (methodName != null && c.m_MethodName == methodName))
                    c.m_Done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Running)
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        // Advances a coroutine until it waits on something (or ends).
        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            while (!c.m_Done)
            {
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; break; }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    c.m_Done = true;
                    break;
                }
                if (c.m_Done) break;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; break; }
                    continue;
                }
                object cur = top.Current;
                IEnumerator nested = cur as IEnumerator;
                if (nested != null && !(cur is Coroutine))
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                WaitForSeconds wfs = cur as WaitForSeconds;
                if (wfs != null) c.m_WakeTime = Time.time + wfs.m_Seconds;
                c.m_Wait = cur;
                c.m_YieldFrame = Time.frameCount;
                break;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_WakeTime;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            return Time.frameCount > c.m_YieldFrame;
        }

        static void Run(Phase phase)
        {
            Coroutine[] snapshot = s_Running.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (Ready(c, phase)) Step(c);
            }
            // A coroutine waiting on one that ended in this pass goes on in the same frame.
            bool more = phase == Phase.Update;
            for (int pass = 0; more && pass < 8; pass++)
            {
                more = false;
                foreach (Coroutine c in snapshot)
                {
                    Coroutine other = c.m_Wait as Coroutine;
                    if (c.m_Done || other == null || !other.m_Done) continue;
                    if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                    Step(c);
                    more = true;
                }
            }
            s_Running.RemoveAll(x => x.m_Done);
        }

        internal static void RunUpdate() { Run(Phase.Update); }
        internal static void RunEndOfFrame() { Run(Phase.EndOfFrame); }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            Entry e = new Entry();
            e.Owner = owner;
            e.Method = method;
            e.Time = UnityEngine.Time.time + Mathf.Max(0f, time);
            e.Repeat = repeat;
            s_Entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) e.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
                if (!e.Cancelled && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method)) return true;
            return false;
        }

        internal static void Run()
        {
            Entry[] snapshot = s_Entries.ToArray();
            float now = UnityEngine.Time.time;
            foreach (Entry e in snapshot)
            {
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (now < e.Time) continue;
                if (e.Repeat > 0f) e.Time += e.Repeat;
                else e.Cancelled = true;
                if (!e.Owner.m_GameObject.activeInHierarchy) continue;
                Messages.Call(e.Owner, e.Method);
            }
            s_Entries.RemoveAll(x => x.Cancelled);
        }
    }
}
